/*
 * Bundles the tunable soul parameters: four attributes, leveling constants, two fixed-length byte
 * tables and a Version. SoulManager uses that Version to accept only newer modifier sets.
 * Attributes are stored by type through SetAttribute and read back with GetAttribute or the typed
 * properties. Clone is shallow, so a clone shares its attribute objects and arrays with the
 * original.
 */
using RennoVex.Utils;
using System;

namespace RennoVex.Internal.SytavanSoul {

	public class SoulModifiers : ICloneable{
		public const int kAttributesPerLevelLength = 40;
		public const int kCostToUnlockLevelArrayLength = 5; //no unlock cost for level 0
		
		internal SoulAttribute _speed;
		internal SoulAttribute _boost;
		/// <summary>
		/// Exposed through the Shield property but selected by SoulAttributeType.Cores.
		/// </summary>
		internal SoulAttribute _cores;
		internal SoulAttribute _brightness;
		
		private byte[] m_costsToUnlockLevel = new byte[kCostToUnlockLevelArrayLength];
		private byte[] m_attributesPerLevel =	new byte[kAttributesPerLevelLength];
		
		internal SoulModifiers() {}
		
		public object Clone ()
		{
			// The copy is shallow: arrays and SoulAttribute instances are shared, so changing a
			// skill level through the clone also changes the original.
			return MemberwiseClone();
		}
		#region ISoulModifiers implementation

		public ISoulAttribute Speed
		{
			get { return _speed; }
		}

		public ISoulAttribute Boost
		{
			get { return _boost; }
		}

		public ISoulAttribute Shield
		{
			get { return _cores; }
		}

		public ISoulAttribute Brightness
		{
			get { return _brightness; }
		}

		public ushort Version
		{
			get; set;
		}
		
		public ushort StartingXpPerMinute {
			get; internal set;
		}
		
		public float XpPerMinuteScalingFactor{
			get; internal set;
		}
		
		public ushort StartingXp{
			get; internal set;
		}
		
		public float LevelingExponent{
			get; internal set;
		}

		public override string ToString ()
		{
			return string.Format("[SoulModifiers: Version={0}, StartingXpPerMinute={1}, XpPerMinuteScalingFactor={2}, StartingXp={3}, LevelingExponent={4}, CostsToUnlockLevel={5}, AttributesPerLevel={6}\n{7}\n{8}\n{9}\n{10}]", 
			                     Version, StartingXpPerMinute, XpPerMinuteScalingFactor, StartingXp, LevelingExponent, BitConverter.ToString(CostsToUnlockLevel), BitConverter.ToString(AttributesPerLevel),
			                     _boost,	_brightness,		_cores,			_speed);
		}
		
		public byte[] CostsToUnlockLevel{
			get {
				return m_costsToUnlockLevel; 
			}
			internal set {
				// Must hold exactly five bytes; any other length throws and keeps the previous
				// array.
				if(value.Length == kCostToUnlockLevelArrayLength){         
					m_costsToUnlockLevel = value;
				}
				else {
					throw new InvalidOperationException("Cost to unlock level array MUST be len=" + kCostToUnlockLevelArrayLength);
				} 
			}
		}
		
		/// <summary>
		/// Types outside the four cases are ignored, and every slot stays unchanged.
		/// </summary>
		public void SetAttribute(SoulAttribute attribute){
			switch(attribute.Type){
			case SoulAttributeType.Boost:			
				this._boost = attribute;		
				break;
			case SoulAttributeType.Speed:			
				this._speed = attribute;		
				break;
			case SoulAttributeType.Cores:			
				this._cores = attribute;		
				break;
			case SoulAttributeType.Brightness:		
				this._brightness = attribute;	
				break;
			}
		}
		
		public SoulAttribute GetAttribute(SoulAttributeType type){
			switch(type){
			case SoulAttributeType.Boost:			
				return this._boost;
			case SoulAttributeType.Speed:			
				return this._speed;
			case SoulAttributeType.Cores:			
				return this._cores;
			case SoulAttributeType.Brightness:		
				return this._brightness;
			default: 
				return null;
			}
		}
		
		/// <summary>
		/// Out-of-range levels are clamped rather than rejected: -2 reads index 0 and 9 reads index
		/// 4.
		/// </summary>
		public byte CostToUnlockLevel(int level){
			if(level < 0){
				level = 0;
			}
			if(level > kCostToUnlockLevelArrayLength - 1){
				level = kCostToUnlockLevelArrayLength - 1;
			}
			return m_costsToUnlockLevel[level];
		}
		
		public byte[] AttributesPerLevel	{
			get { return m_attributesPerLevel; }
			internal set {
				// Must hold exactly 40 bytes; any other length throws and keeps the previous
				// array.
				if(value.Length == kAttributesPerLevelLength){					
					m_attributesPerLevel = value;
				}
				else {
					throw new InvalidOperationException("Attributes/Level MUST be len=" + kAttributesPerLevelLength);
				}
			}
		}
		
		#endregion
	}
}
