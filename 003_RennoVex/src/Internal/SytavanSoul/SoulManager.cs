/*
 * Owns the robot's soul and routes reads, writes and upgrades through swappable handlers, either
 * the firmware set or the software set. The read/write handler's ReadSoul event feeds
 * OnSoulResponseReceived, which stores the soul, copies its four flag banks and raises SoulRead. A
 * separate web reader and writer fetch and push the soul over the network. Setting a flag-bank
 * property saves all four banks through ReadWriteHandler, so a handler must be injected first.
 * Robot responses are also watched: commands rejected for a wrong password are queued, a new
 * password is requested, and the commands are resent.
 */
using RennoVex;
using RennoVex.Internal;
using RennoVex.Internal.Persistence;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Internal.SytavanSoul.Firmware;
using RennoVex.Internal.SytavanSoul.Software;
using RennoVex.Internal.Virtuoso;
using RennoVex.Utils;
using System;
using System.Collections.Generic;


namespace RennoVex.Internal.SytavanSoul {
	public class SoulManager : ISoulManager {

		/// <summary>
		/// Byte positions of the packed values inside bank 4, passed to BitUtils.SetByteAtIndex.
		/// InitBank4Values reads the same values back from elements 7 and 6 of the converted array.
		/// </summary>
		public enum Bank4ValueIndex : int {
			SupplyDropToken,
			LevelRewardUnlocked
		}
		
		public delegate void SoulReadDelegate(Robot robot, Soul soul);
		public delegate void TrickConsumerDelegate(byte id, int quantityRemaining, int quantityConsumed);

		private SoulFetchedFromWebDelegate _soulFetchedInvoker;
		private SoulReadDelegate _soulReadInvoker;

		private Sytavan _sytavan;
		private Soul m_soul;

		private ISoulPersistence persistentStore;

		/// <summary>
		/// Cached copies of the two bank-4 values. The property setters and InitBank4Values keep
		/// them in step with SuperSecretFlagsBank4.
		/// </summary>
		private byte m_supplyDropTokens;
		private byte m_levelRewardUnlocked;


		#region characteristics
		private ulong m_superSecretFlagsBank1;
		private ulong m_superSecretFlagsBank2;
		private ulong m_superSecretFlagsBank3;
		private ulong m_superSecretFlagsBank4;
		#endregion

		private IReadWriteHandler m_readWriteHandler;

		#region soullistener

		private SoulWebReader _soulWebReader;
		private SoulWebWriter _soulWebWriter;

		#endregion

		/// <summary>
		/// Holds commands rejected for a wrong password until a new password arrives; they are then
		/// patched and resent.
		/// </summary>
		private List<DeviceMessage> queuedPasswordCommands = new List<DeviceMessage>();

		public SoulManager(Sytavan sytavan)
		{

			_sytavan = sytavan;
			
			// Subscribed for the manager's lifetime, so a password failure on any command reaches
			// HandleRobotReceivedResponse.
			_sytavan.RobotReceivedResponse += HandleRobotReceivedResponse;
			
			_soulWebReader = SoulWebReader.Create(sytavan);
			_soulWebWriter = SoulWebWriter.Create(sytavan);

		}

		public event SoulFetchedFromWebDelegate SoulFetchedFromWeb
		{
			add { _soulFetchedInvoker += value; }
			remove { _soulFetchedInvoker -= value; }
		}

		public event SoulReadDelegate SoulRead
		{
			add { _soulReadInvoker += value; }
			remove { _soulReadInvoker -= value; }
		}

		#region Public Properties
		public ISoulPersistence PersistentStore
		{
			get;
			set;
		}

		public ILevelingHandler LevelHandler
		{
			get;
			set;
		}

		public IBoostMonitor BoostHandler
		{
			get;
			set;
		}

		public IConsumableUser ConsumableHandler
		{
			get;
			set;
		}

		public IShieldHandler ShieldHandler
		{
			get;
			set;
		}

		public byte SupplyDropTokens
		{
			get { return m_supplyDropTokens; }
			set 
			{ 
				// Only a real change rewrites bank 4, which in turn triggers a save. Assigning the
				// current value does nothing.
				if(m_supplyDropTokens != value) {
					m_supplyDropTokens = value;
					SuperSecretFlagsBank4 = BitUtils.SetByteAtIndex(SuperSecretFlagsBank4, m_supplyDropTokens, (int)SoulManager.Bank4ValueIndex.SupplyDropToken);
				}
			}
		}

		public byte LevelRewardUnlocked
		{
			get { return m_levelRewardUnlocked; }
			set 
			{ 
				if(m_levelRewardUnlocked != value) {
					m_levelRewardUnlocked = value;
					SuperSecretFlagsBank4 = BitUtils.SetByteAtIndex(SuperSecretFlagsBank4, m_levelRewardUnlocked, (int)SoulManager.Bank4ValueIndex.LevelRewardUnlocked);
				}
			}
		}

		public ulong SuperSecretFlagsBank1
		{
			get { return m_superSecretFlagsBank1; }
			set { 
				// With no robot the assignment is dropped entirely: it is neither stored nor
				// saved.
				if( _sytavan!=null ){ 
					m_superSecretFlagsBank1 = value;
					SaveSuperSecretFlags();
				}
			}
		}

		public ulong SuperSecretFlagsBank2
		{
			get { return m_superSecretFlagsBank2; }
			set { 
				if( _sytavan!=null ){ 
					m_superSecretFlagsBank2 = value;
					SaveSuperSecretFlags();
				}
			}
		}

		public ulong SuperSecretFlagsBank3
		{
			get { return m_superSecretFlagsBank3; }
			set { 
				if( _sytavan!=null ){ 
					m_superSecretFlagsBank3 = value;
					SaveSuperSecretFlags();
				}
			}
		}

		public ulong SuperSecretFlagsBank4 
		{
			get { return m_superSecretFlagsBank4; }
			set { 
				if( _sytavan!=null ){ 
					m_superSecretFlagsBank4 = value;
					SaveSuperSecretFlags();
				}
			}
		}

		/// <summary>
		/// All four banks are sent together, in order 1 to 4, so a change to one bank still writes
		/// the whole set.
		/// </summary>
		private void SaveSuperSecretFlags(){
			
			ulong[] superSecretBanks = new ulong[] { 
				SuperSecretFlagsBank1, 
				SuperSecretFlagsBank2, 
				SuperSecretFlagsBank3, 
				SuperSecretFlagsBank4
			};
			
			ReadWriteHandler.SaveSuperSecretFlags(superSecretBanks);
		}

		private void InitBank4Values()
		{
			// Both values come from the 8-byte form of bank 4, taking its last two elements.
			byte[] rawBank4Bytes = BitUtils.ConvertToByteArray(SuperSecretFlagsBank4, 8);
			
			m_supplyDropTokens = 		rawBank4Bytes[7]; 
			m_levelRewardUnlocked = 	rawBank4Bytes[6]; 
		}

		#endregion

		#region Internal Properties

		public IReadWriteHandler ReadWriteHandler
		{
			get { return m_readWriteHandler; }
			set 
			{
				// Unsubscribing the previous handler keeps a swap from leaving two handlers
				// feeding OnSoulResponseReceived.
				if( m_readWriteHandler != null  ){
					m_readWriteHandler.ReadSoul -= OnSoulResponseReceived;
				}

				m_readWriteHandler = value; 

				m_readWriteHandler.ReadSoul += OnSoulResponseReceived;

			}
		}

		internal Soul Soul
		{
			get { return m_soul; }
			set
			{
				// Assigning the backing fields instead of the bank properties means loading a soul
				// does not trigger a save back to the robot.
				m_soul = value;

				m_superSecretFlagsBank1 = m_soul.SuperSecretBitMask1;
				m_superSecretFlagsBank2 = m_soul.SuperSecretBitMask2;
				m_superSecretFlagsBank3 = m_soul.SuperSecretBitMask3;
				m_superSecretFlagsBank4 = m_soul.SuperSecretBitMask4;
				InitBank4Values();
			}
			
		}

		internal uint SoulPassword{
			get;
			set;
		}


		#endregion
		
		#region Firmware Handler Methods

		/// <summary>
		/// Shield injection reads m_soul.ShieldBankLevel, so a soul must already be loaded before
		/// this runs.
		/// </summary>
		internal void InjectAllFirmwareHandlers()
		{
			InjectFirmwareLevelingHandler();
			InjectFirmwareReadWriteHandler();
			InjectFirmwareConsumablesHandler();
			InjectFirmwareShieldHandler();
			InjectFirmwareBoostHandler();
		}
		
		internal void InjectFirmwareLevelingHandler(){
			FwLevelingHandler levHandler = new FwLevelingHandler(_sytavan);
			DLog.Warn("------------- Leveling " + SoulPassword);
			LevelHandler = levHandler;
		}
		
		internal void InjectFirmwareReadWriteHandler(){
			FwReadWriteHandler rwHandler = new FwReadWriteHandler(_sytavan);
			DLog.Warn("------------- SoulPassword " + SoulPassword);
			ReadWriteHandler = rwHandler;
		}
		
		
		internal void InjectFirmwareConsumablesHandler(){
			FwConsumablesHandler cHandler = new FwConsumablesHandler(_sytavan);
			DLog.Warn("------------- Consumables " + SoulPassword);
			ConsumableHandler = cHandler;
		}
		
		internal void InjectFirmwareShieldHandler(){
			FwShieldHandler shHandler = new FwShieldHandler(_sytavan);
			shHandler.SetStartingShieldLevel(m_soul.ShieldBankLevel);
			DLog.Warn("------------- Shields " + SoulPassword);
			ShieldHandler = shHandler;
		}
		
		internal void InjectFirmwareBoostHandler(){
			FwBoostHandler fwBoostHandler = new FwBoostHandler(_sytavan);
			BoostHandler = fwBoostHandler;
		}

		#endregion
		
		#region Software Handler Methods
		
		/// <summary>
		/// Here the read/write handler goes first. The software shield handler is built without a
		/// starting level, so no soul is needed beforehand.
		/// </summary>
		internal void InjectAllSoftwareHandlers()
		{
			InjectSoftwareReadWriteHandler();
			InjectSoftwareLevelingHandler();
			InjectSoftwareShieldHandler();
			InjectSoftwareConsumableHandler();
			InjectSoftwareBoostHandler();
		}
		
		internal void InjectSoftwareLevelingHandler(){
			var swLH = new RennoVex.Internal.SytavanSoul.Software.SWLevelingHandler(_sytavan);
			LevelHandler = swLH;
		}
		
		internal void InjectSoftwareReadWriteHandler(){
			var swRWH = new SwReadWriteHandler(_sytavan);
			ReadWriteHandler = swRWH;
		}
		
		internal void InjectSoftwareShieldHandler(){
			var swShH = new SwShieldHandler(_sytavan);
			ShieldHandler = swShH;
		}
		
		internal void InjectSoftwareConsumableHandler(){
			var swCH = new SWConsumableHandler(_sytavan);
			ConsumableHandler = swCH;
		}
		
		internal void InjectSoftwareBoostHandler(){
			var swBH = new SWBoostHandler(_sytavan);
			BoostHandler = swBH;
		}

		#endregion


		#region Soul

		/// <summary>
		/// SaveSoul and RequestSoul go through the current read/write handler and do nothing when
		/// none is set. WriteSoul and ReadSoul go to the web writer and reader instead.
		/// </summary>
		public void SaveSoul()
		{
			if (m_readWriteHandler != null)
			{
				m_readWriteHandler.Write(m_soul);
			}
		}

		public void RequestSoul()
		{
			if (m_readWriteHandler != null)
			{
				m_readWriteHandler.Read();
			}
		}

		public void WriteSoul()
		{
			_soulWebWriter.WriteSoul();
		}

		public void ReadSoul()
		{
			// The subscription lasts for a single fetch: HandleSoulFetchedFromWeb removes it after
			// forwarding the result.
			_soulWebReader.SoulFetchedFromWeb += HandleSoulFetchedFromWeb;
			_soulWebReader.ReadSoul();
		}

		public void ResetSoul()
		{
			ReadWriteHandler.ResetSoul();
		}

		public void OnSoulResponseReceived(Robot robot, Soul soul)
		{
			DLog.Verbose("Soul Manager is Updating Soul");

			// Going through the Soul setter refreshes the flag banks and bank-4 values before
			// SoulRead listeners run.
			Soul = soul;

			if (_soulReadInvoker != null)
			{
				_soulReadInvoker(robot, soul);
			}
		}

		private void HandleSoulFetchedFromWeb(Robot robot, Soul soul)
		{
			if (_soulFetchedInvoker != null)
			{
				_soulFetchedInvoker(robot, soul);
			}

			_soulWebReader.SoulFetchedFromWeb -= HandleSoulFetchedFromWeb;
		}

		#endregion

		#region ISoulManager implementation
		
		public SoulModifiers SoulModifiers {
			get {
				return m_soul.ModifierValues;
			}
			set {
				DLog.Warn(string.Format( "Updating Soul Modifiers from v{0} to v{1}", 
				                               m_soul.ModifierValues.Version,
				                               value.Version ) );

				DLog.Log("PREV     : " + m_soul.ToString());

				// Only a strictly higher version replaces the modifiers and writes them to the
				// robot. For example, a current v3 accepts v4 but logs and ignores another v3.
				if( value.Version > m_soul.ModifierValues.Version ){
					m_soul.ModifierValues = value;
					DLog.Log("UPDATED  : " + m_soul.ToString());
					ReadWriteHandler.WriteModifiers(m_soul);
				}
				else {
					DLog.Warn("Must increment Version from v" + m_soul.ModifierValues.Version);
				}
			}
		}

		public SoulConsumable Consumable(SoulConsumable.ConsumableType type)
		{
			// The enum value is used directly as the array index, so the enum order must match the
			// soul's consumable layout.
			return m_soul.Consumables[(int)type];
		}

		public SoulConsumable ConsumableById(int id)
		{
			// Valid ids are 0 through 7; anything else returns null instead of throwing.
			if(id >= 0 && id < 8){
				return m_soul.Consumables[id];
			}
			return null;
		}

		/// <summary>
		/// Cores maps to the Shield property, which holds the _cores attribute. Any other type
		/// yields null.
		/// </summary>
		public ISoulAttribute AttributeForType(SoulAttributeType type)
		{
			switch(type)
			{
			case SoulAttributeType.Boost:
				return m_soul.ModifierValues.Boost;
			case SoulAttributeType.Brightness:
				return m_soul.ModifierValues.Brightness;
			case SoulAttributeType.Cores:
				return m_soul.ModifierValues.Shield;
			case SoulAttributeType.Speed:
				return m_soul.ModifierValues.Speed;
			default:
				return null;
			}
		}

		#endregion

		void HandleRobotReceivedResponse (Robot robot, Responses.Response response)
		{
			// A seed response carries the new password. On success it is stored and the queued
			// commands are resent; on failure another request goes out.
			if (response is Responses.GetSeedResponse)
			{
				if (response.IsOK)
				{
					SoulPassword = ((Responses.GetSeedResponse)response).Password;
					DLog.Verbose("Password reset successful. sending previously failed commands now.");
					SendScheduledPasswordCommands();
				}
				else
				{
					RenegotiatePassword();
				}
			}
			else if (response.ResponseCode == Responses.ResponseCode.IncorrectPassword)
			{
				ScheduleCommandAfterPasswordReset(response);

				DLog.Verbose("Response came back with bad password: " + response);

				// Only the first queued failure starts renegotiation. Later failures join the
				// queue and are resent when that same request succeeds.
				if(queuedPasswordCommands.Count == 1)
				{
					RenegotiatePassword();
				}
			}
		}

		public void RenegotiatePassword()
		{
			DLog.Verbose("Renegotiating password now");

			var cmdId = new DeviceCommandId(0x02, 0x4E);
			// Sent with an empty payload and no completion callback, so the outcome is seen only
			// through HandleRobotReceivedResponse.
			var dm = new DeviceMessage(cmdId, new byte[0]);
			
			_sytavan.WriteMessage(dm, null);
		}

		private void ScheduleCommandAfterPasswordReset(Responses.Response response)
		{
			queuedPasswordCommands.Add(response.Command);
		}

		private void SendScheduledPasswordCommands()
		{
			if (_sytavan == null)
			{
				queuedPasswordCommands.Clear();
				return;
			}

			// The 4-byte password overwrites the first four data bytes of each queued command. For
			// a password converted to bytes b0 to b3, Data[0] to Data[3] become b0 to b3 and the
			// rest of the payload is unchanged.
			byte[] passwordBytes = BitUtils.ConvertToByteArray(this.SoulPassword, 4);

			foreach (var queuedCommand in queuedPasswordCommands)
			{
				for (int i = 0; i < passwordBytes.Length; i++)
				{
					queuedCommand.Data[i] = passwordBytes[i];
				}

				_sytavan.WriteMessage(queuedCommand, null);
			}
			// Emptying the queue means the next wrong-password response counts as the first again
			// and starts a fresh renegotiation.
			queuedPasswordCommands.Clear();
		}

		public override string ToString ()
		{
			return string.Format ("[----- SoulManager ----- \n\t{0}\n\t{1}\n\t{2}\n\t{3} \n\t{4}\n\t{5} \n{6}]", 
			                      PersistentStore, LevelHandler, BoostHandler, ConsumableHandler, ShieldHandler, ReadWriteHandler,
			                      m_soul.ToString()
			                     );
		}
	}
}
