/*
 * Holds one upgradable attribute as a skill level plus two per-level tables. Tuning gives the
 * value at each level from 0 to 5, and UnlockCosts gives the price of going from each level to the
 * next. Upgrade raises the level by one until MaxSkillLevel, and the lookup methods index the
 * tables by the current level.
 */
using RennoVex.Utils;
using System;

namespace RennoVex.Internal.SytavanSoul {

	public class SoulAttribute : ISoulAttribute {
		public const int kTuningArrayLength = 6;


		private SoulAttributeType _type;
		/// <summary>
		/// Holds one entry per skill level, 0 to 5. The setter throws on any other length and keeps
		/// the previous array.
		/// </summary>
		private ushort[] m_tuning = new ushort[kTuningArrayLength];


		public SoulAttribute(SoulAttributeType type)
		{
			this.Type = type;

			this.RefillCost = 0;
			this.SkillLevel = 0;

		}


		#region ISoulAttribute implementation

		public SoulAttributeType Type{
			get { return _type; }
			internal set { _type = value; }
		}

		public ushort SkillLevel{
			get; internal set;
		}

		public ushort RefillCost{
			get; internal set;
		}

		public float RegrowthRate{
			get; internal set;
		}
				
		public ushort[] Tuning{
			get { return m_tuning; }
			internal set { 
				if(value.Length == kTuningArrayLength){
					m_tuning = value;
				}
				else {
					throw new InvalidOperationException("Attribute tuning array MUST be len=" + kTuningArrayLength);
				}
			}
		}

		public byte[] UnlockCosts{
			get; internal set;
		}

		public ushort MaxSkillLevel{
			// Derived from the table length, so six entries give a top level of 5.
			get { return (ushort)(SoulAttribute.kTuningArrayLength-1); }
			private set {}
		}

		public ushort GetTuningAtCurrentSkillLevel(){
			// Guards the array index: a level of 6 or more logs an error and yields 0 instead of
			// reading past the end.
			if(SkillLevel >= kTuningArrayLength){
				DLog.Error(string.Format("Shield skill Level somehow got past level {0}",kTuningArrayLength));
				return 0;
			}

			return m_tuning[(int)SkillLevel];
		}

		public ushort CostToUpgradeToNextLevel(){
			// At level 5 there is no next level, so the cost is 0. Otherwise, for example, level 2
			// reads UnlockCosts[2], the price of reaching level 3.
			if(SkillLevel >= MaxSkillLevel){
				return 0;
			}

			return UnlockCosts[(int)SkillLevel];
		}

		public void Upgrade(){
			// Calls at the top level are ignored, so the level never exceeds MaxSkillLevel through
			// this method.
			if(SkillLevel < MaxSkillLevel){
				SkillLevel = (ushort)(SkillLevel +1);
			}
		}

		#endregion


		public override string ToString ()
		{
			return string.Format("Attribute: {0} lv={1} mlv={2} upgradeCost={3}",
			                     Type, SkillLevel, MaxSkillLevel, CostToUpgradeToNextLevel());
		}
	}
}
