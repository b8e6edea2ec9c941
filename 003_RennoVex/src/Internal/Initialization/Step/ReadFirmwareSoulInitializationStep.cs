/*
 * Reads a firmware-held soul from a Sytavan through a chain of requests and replies, then hands it
 * to the soul manager. Perform registers the reply types and asks for a seed. The seed reply
 * supplies the password and triggers a soul block read. The soul notification either triggers a
 * modifier rewrite, whose acknowledgement leads to setup, or goes straight to setup. Setup gives
 * the soul and password to the SoulManager, writes the soul, enables asynchronous messages and may
 * reset macro version persistence, then unsubscribes and marks the step done. Replies are told
 * apart by type alone.
 */
using System;

using RennoVex.Utils;

using RennoVex.Responses;
using RennoVex.Responses.Notifications;

using RennoVex.Internal.Version;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Internal.SytavanSoul.Firmware;
using RennoVex.Internal.Persistence;

namespace RennoVex.Internal.Initialization.Step
{
    internal class ReadFirmwareSoulInitializationStep : AbstractInitializationStep
    {
        private Sytavan _sytavan;
        /// <summary>
        /// Set from the seed reply; it is needed later for the modifier write message and by the
        /// SoulManager.
        /// </summary>
        private uint _soulPassword;
        private Soul _soul;
        private readonly DeviceCommandId _seedDci = new DeviceCommandId(0x02, 0x4E);
        private readonly DeviceCommandId _enableAsyncSSBDci = new DeviceCommandId(0x02, 0x4F);
        private readonly DeviceCommandId _readSoulBlockDci = new DeviceCommandId(0x02, 0x46);
        private readonly DeviceCommandId _resetMacroVersionPersistenceDci = new DeviceCommandId(0x02, 0x54);
        private readonly DeviceCommandId _setSoulModifiersDci = new DeviceCommandId(0x02, 0x41);
        
        /// <summary>
        /// Only accepts a Sytavan; other robots throw here rather than later in Perform.
        /// </summary>
        public ReadFirmwareSoulInitializationStep(Robot robot) :
            base(robot)
        {
            Sytavan sytavan = robot as Sytavan;
            if(sytavan == null)
            {
                throw new ArgumentException("Cannot perform ReadFirmwareSoulInitializationStep on a robot that is not a Sytavan");
            }
            this._sytavan = sytavan;
        }
        public override void Perform()
        {
            this._sytavan.RegisterResponseType(this._enableAsyncSSBDci, typeof(EnableAsyncMessagesResponse));
            this._sytavan.RegisterResponseType(this._seedDci, typeof(GetSeedResponse));
            this._sytavan.RegisterResponseType(this._setSoulModifiersDci, typeof(SoulBlockWriteModifiersResponse));
            this._sytavan.RegisterAsyncResponseType(AsynchronousId.SytavanSoulData, typeof(SoulReadNotification));
            this._sytavan.RobotReceivedResponse += this.Sytavan_RobotReceivedResponse; 

            DLog.Verbose("Getting soul seed");
            this._sytavan.WriteMessage(new DeviceMessage(this._seedDci));
        }
        
        private void ReadSoulBlock()
        {
            DLog.Verbose("Reading soul block");
            this._sytavan.WriteMessage(new DeviceMessage(this._readSoulBlockDci));
        }

        /// <summary>
        /// All three must hold: the modifiers are flagged as needing an update, the robot reports a
        /// firmware soul, and the firmware revision is at least 3.44; otherwise setup proceeds with
        /// the soul as read.
        /// </summary>
        private bool ShouldUpdateSoulModifiers(Soul soul)
        {
            return ModifiersControl.SoulModifiersNeedUpdating(soul) &&
                this._sytavan.HasFirmwareSoul &&
                MajorMinorHelpers.IsGreaterThanOrEqual(this._sytavan.ConfigurationControl.Version.FirmwareRevision, 3.44f);
        }

        private void UpdateSoulModifiers(Soul soul)
        {
            DLog.Info("ReadFirmwareSoulInitializationStep: Updating firmware soul modifiers");
            // Default modifier values replace the current ones while consumables keep their
            // available counts. The write is acknowledged by SoulBlockWriteModifiersResponse,
            // which continues to SetupSoul.
            this._soul.ModifierValues = Soul.DefaultSoul().ModifierValues;
            this._soul.SetConsumablesRetainAvailableCount(Soul.DefaultSoul().Consumables);
            DeviceMessage message = FwReadWriteHandler.GetModifersDeviceMessage(this._soulPassword, this._soul);
            this._sytavan.WriteMessage(message);

        }

        private void SetupSoul() // firmware only
        {
            DLog.Verbose("Setting up soul");
            SoulManager sm = (SoulManager) this._sytavan.SoulManager;
            sm.Soul = this._soul;
            DLog.Warn(" - - - - - - - - - - - - - - - - - Ray Charles is in the house - - - - - - - - - - - - - - - - - ");

            // Soul and password are both assigned before the firmware handlers are injected and
            // the soul is written.
            sm.SoulPassword = this._soulPassword;      
            sm.InjectAllFirmwareHandlers();
            sm.WriteSoul();

            this.EnableAsyncSSB();
            this.UpdateMacroVersionPersistence();
            // Unsubscribing before MarkDone ends the reply chain; without it, later seed or soul
            // replies would re-enter this handler.
            this._sytavan.RobotReceivedResponse -= this.Sytavan_RobotReceivedResponse;
            this.MarkDone();
        }
        
        private void EnableAsyncSSB()
        {
            this._sytavan.WriteMessage(new DeviceMessage(this._enableAsyncSSBDci, new byte[]{0x01}));
        }
        
        private void UpdateMacroVersionPersistence()
        {
            // The reset command is sent only when MacroVersionPersistence reports that this robot
            // needs reinitializing, and no reply is awaited.
            if (MacroVersionPersistence.NeedsReinitializing(this._sytavan))
            {
                this._sytavan.WriteMessage(new DeviceMessage(this._resetMacroVersionPersistenceDci));
            }
        }

        private void Sytavan_RobotReceivedResponse(Robot robot, Response response)
        {
            if (response is GetSeedResponse)
            {
                DLog.Verbose("Got seed response");
                GetSeedResponse gsResp = (GetSeedResponse)response;
                this._soulPassword = gsResp.Password;
                // The soul block is requested only once the password is in hand.
                this.ReadSoulBlock();

            }
            else if (response is SoulReadNotification)
            {
                DLog.Verbose("Soul is read");
                SoulReadNotification srNotify = (SoulReadNotification)response;
                this._soul = srNotify.Soul;

                if (this.ShouldUpdateSoulModifiers(this._soul))
                {
                    this.UpdateSoulModifiers(this._soul);
                }
                else
                {
                    this.SetupSoul();
                }
            }
            else if (response is SoulBlockWriteModifiersResponse)
            {
                DLog.Verbose("Soul modifiers updated");                
                this.SetupSoul();
            }
        }
    }
}
