/*
 * Converts a soul between its fixed 1024-byte block and typed fields. The array constructor parses
 * the block, ToByteArray writes the same offsets back, and DefaultSoul builds a soul without any
 * bytes. Floats are stored as their IEEE 754 bit pattern, written like a 32-bit integer.
 * Attributes and consumables are fixed-size records found at index times record length. Bytes the
 * layout leaves unused are not kept, so parsing and then calling ToByteArray writes them as zero.
 */
using System;
using RennoVex.Utils;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// A robot's progression as one 1024-byte block, every number big-endian:
    ///   0 Version (2), 2 NumberOfCommits (4), 6 RobotXP (4), 10 RobotLevel (2),
    ///   12 AttributePoints (2), 14 Cores (4), 18 ShieldBankLevel (2), 20 BoostMeterLevel (2),
    ///   22 SuperSecretBitMask1..4 (8 each), up to 127 unused;
    ///   128..399 the modifiers window (what the modifiers write sends): 128 modifiers Version (2),
    ///   130 StartingXpPerMinute (2), 132 XpPerMinuteScalingFactor (float), 136 StartingXp (2),
    ///   138 LevelingExponent (float), 142 CostsToUnlockLevel (5), 147 AttributesPerLevel (40),
    ///   187 the four attributes in SoulAttributeType order (25 each: SkillLevel 2, RefillCost 2,
    ///   RegrowthRate float, Tuning 6 x 2, UnlockCosts 5), 287 the eight consumables (5 each:
    ///   Id, AvailableCount, Cost 2, MacroId), up to 399 unused;
    ///   400 boost macro length (2), 402 boost macro bytes, the rest unused.
    /// </summary>
    public class Soul
    {
        /// <summary>
        /// This is the exact size the constructor requires and the size ToByteArray returns.
        /// </summary>
        public const int Length = 1024;
        private const int NumberOfConsumables = 8;
        private const int ModifiersOffset = 128;
        /// <summary>
        /// 187 is where AttributesPerLevel ends: 147 + 40.
        /// </summary>
        private const int AttributesOffset = 187;
        /// <summary>
        /// 25 bytes per attribute: SkillLevel 2, RefillCost 2, RegrowthRate 4, Tuning 12 and
        /// UnlockCosts 5, read at +0, +2, +4, +8 and +20.
        /// </summary>
        private const int AttributeLength = 25;
        /// <summary>
        /// 287 is 187 + 4 × 25, the first byte after the four attribute records.
        /// </summary>
        private const int ConsumablesOffset = 287;
        private const int ConsumableLength = 5;
        /// <summary>
        /// The eight consumables end at 287 + 8 × 5 = 327, and bytes 327..399 are not used.
        /// </summary>
        private const int BoostMacroOffset = 400;
        /// <summary>
        /// 1024 − 400 − 2 = 622 bytes fit after the 2-byte macro length.
        /// </summary>
        private const int MaxBoostMacroLength = Length - BoostMacroOffset - 2;

        /// <summary>
        /// DefaultSoul uses this constructor. It leaves Consumables, ModifierValues and BoostMacro
        /// null until they are assigned.
        /// </summary>
        private Soul() { }

        /// <summary>
        /// Throws FormatException when the data is not a 1024-byte soul.
        /// </summary>
        public Soul(byte[] raw)
        {
            if (raw == null || raw.Length != Length)
            {
                throw new FormatException("A soul must be " + Length + " bytes");
            }

            // These offsets must match the ones in ToByteArray. A change on one side alone breaks
            // round trips.
            Version = BitUtils.ToUInt16(raw, 0);
            NumberOfCommits = BitUtils.ToUInt32(raw, 2);
            RobotXP = BitUtils.ToUInt32(raw, 6);
            RobotLevel = BitUtils.ToUInt16(raw, 10);
            AttributePoints = BitUtils.ToUInt16(raw, 12);
            Cores = BitUtils.ToUInt32(raw, 14);
            ShieldBankLevel = BitUtils.ToUInt16(raw, 18);
            BoostMeterLevel = BitUtils.ToUInt16(raw, 20);
            // The four masks fill bytes 22..53, the same 32 bytes that ToByteArray copies back.
            int index = 22;
            SuperSecretBitMask1 = BitUtils.ConvertTo64Bit(raw, ref index, 8);
            SuperSecretBitMask2 = BitUtils.ConvertTo64Bit(raw, ref index, 8);
            SuperSecretBitMask3 = BitUtils.ConvertTo64Bit(raw, ref index, 8);
            SuperSecretBitMask4 = BitUtils.ConvertTo64Bit(raw, ref index, 8);

            var modifiers = new SoulModifiers();
            modifiers.Version = BitUtils.ToUInt16(raw, ModifiersOffset);
            modifiers.StartingXpPerMinute = BitUtils.ToUInt16(raw, 130);
            modifiers.XpPerMinuteScalingFactor = ReadFloat(raw, 132);
            modifiers.StartingXp = BitUtils.ToUInt16(raw, 136);
            modifiers.LevelingExponent = ReadFloat(raw, 138);
            modifiers.CostsToUnlockLevel = Slice(raw, 142, SoulModifiers.kCostToUnlockLevelArrayLength);
            modifiers.AttributesPerLevel = Slice(raw, 147, SoulModifiers.kAttributesPerLevelLength);
            // The index is cast straight to SoulAttributeType, so the enum's values 0..3 must
            // follow the layout order. For i = 2 the record starts at 187 + 50 = 237.
            for (int i = 0; i < 4; i++)
            {
                int offset = AttributesOffset + i * AttributeLength;
                var attribute = new SoulAttribute((SoulAttributeType)i);
                attribute.SkillLevel = BitUtils.ToUInt16(raw, offset);
                attribute.RefillCost = BitUtils.ToUInt16(raw, offset + 2);
                attribute.RegrowthRate = ReadFloat(raw, offset + 4);
                var tuning = new ushort[SoulAttribute.kTuningArrayLength];
                for (int t = 0; t < tuning.Length; t++)
                {
                    tuning[t] = BitUtils.ToUInt16(raw, offset + 8 + t * 2);
                }
                attribute.Tuning = tuning;
                // UnlockCosts are raw bytes starting 20 bytes into the record, one fewer than the
                // tuning entries.
                attribute.UnlockCosts = Slice(raw, offset + 20, SoulAttribute.kTuningArrayLength - 1);
                modifiers.SetAttribute(attribute);
            }
            ModifierValues = modifiers;

            Consumables = new SoulConsumable[NumberOfConsumables];
            for (int i = 0; i < NumberOfConsumables; i++)
            {
                int offset = ConsumablesOffset + i * ConsumableLength;
                // Record i starts at 287 + 5i. For i = 7 that is 322..326. The record is read as
                // id, available count, 2-byte cost and macro id.
                Consumables[i] = new SoulConsumable(raw[offset], raw[offset + 1], BitUtils.ToUInt16(raw, offset + 2), raw[offset + 4]);
            }

            // The stored length is capped at 622, so a corrupt value cannot read past byte 1023. A
            // stored 1000 reads 622 bytes. A length of 0 gives a null macro.
            int macroLength = Math.Min((int)BitUtils.ToUInt16(raw, BoostMacroOffset), MaxBoostMacroLength);
            BoostMacro = macroLength == 0 ? null : Slice(raw, BoostMacroOffset + 2, macroLength);
        }

        public ushort Version { get; set; }

        public uint NumberOfCommits { get; set; }

        public uint RobotXP { get; set; }

        public ushort RobotLevel { get; set; }

        public ushort AttributePoints { get; set; }

        public uint Cores { get; set; }

        public ushort ShieldBankLevel { get; set; }

        public ushort BoostMeterLevel { get; set; }

        public ulong SuperSecretBitMask1 { get; set; }

        public ulong SuperSecretBitMask2 { get; set; }

        public ulong SuperSecretBitMask3 { get; set; }

        public ulong SuperSecretBitMask4 { get; set; }

        public SoulModifiers ModifierValues { get; set; }

        /// <summary>
        /// Indexed by consumable id.
        /// </summary>
        public SoulConsumable[] Consumables { get; private set; }

        public byte[] BoostMacro { get; set; }

        /// <summary>
        /// Takes the given consumables (their costs and macro slots) but keeps the count the
        /// robot already holds of each.
        /// </summary>
        public void SetConsumablesRetainAvailableCount(SoulConsumable[] consumables)
        {
            // Counts are matched by array position, not by Id. If the new array is longer, its
            // extra entries keep their own counts. If it is shorter, the list shrinks. Example:
            // the old entry at index 2 holds 3, and the new one costs 25. The result has the new
            // id, 3 available, cost 25 and the new macro id.
            var merged = new SoulConsumable[consumables.Length];
            for (int i = 0; i < consumables.Length; i++)
            {
                var c = consumables[i];
                byte count = i < Consumables.Length ? Consumables[i].AvailableCount : c.AvailableCount;
                merged[i] = new SoulConsumable(c.Id, count, c.Cost, c.MacroId);
            }
            Consumables = merged;
        }

        /// <summary>
        /// ModifierValues must be set, and each of the four attributes needs Tuning and UnlockCosts
        /// at least as long as the lengths copied. Otherwise the indexing or Array.Copy throws.
        /// </summary>
        public byte[] ToByteArray()
        {
            var raw = new byte[Length];
            Write(raw, 0, Version, 2);
            Write(raw, 2, NumberOfCommits, 4);
            Write(raw, 6, RobotXP, 4);
            Write(raw, 10, RobotLevel, 2);
            Write(raw, 12, AttributePoints, 2);
            Write(raw, 14, Cores, 4);
            Write(raw, 18, ShieldBankLevel, 2);
            Write(raw, 20, BoostMeterLevel, 2);
            Array.Copy(BitUtils.ConvertToByteArray(new[] { SuperSecretBitMask1, SuperSecretBitMask2, SuperSecretBitMask3, SuperSecretBitMask4 }), 0, raw, 22, 32);

            var modifiers = ModifierValues;
            Write(raw, ModifiersOffset, modifiers.Version, 2);
            Write(raw, 130, modifiers.StartingXpPerMinute, 2);
            WriteFloat(raw, 132, modifiers.XpPerMinuteScalingFactor);
            Write(raw, 136, modifiers.StartingXp, 2);
            WriteFloat(raw, 138, modifiers.LevelingExponent);
            Array.Copy(modifiers.CostsToUnlockLevel, 0, raw, 142, SoulModifiers.kCostToUnlockLevelArrayLength);
            Array.Copy(modifiers.AttributesPerLevel, 0, raw, 147, SoulModifiers.kAttributesPerLevelLength);
            for (int i = 0; i < 4; i++)
            {
                int offset = AttributesOffset + i * AttributeLength;
                var attribute = modifiers.GetAttribute((SoulAttributeType)i);
                Write(raw, offset, attribute.SkillLevel, 2);
                Write(raw, offset + 2, attribute.RefillCost, 2);
                WriteFloat(raw, offset + 4, attribute.RegrowthRate);
                for (int t = 0; t < SoulAttribute.kTuningArrayLength; t++)
                {
                    Write(raw, offset + 8 + t * 2, attribute.Tuning[t], 2);
                }
                Array.Copy(attribute.UnlockCosts, 0, raw, offset + 20, SoulAttribute.kTuningArrayLength - 1);
            }

            // At most eight records are written. A shorter array leaves the remaining records
            // zero, and entries past eight are dropped.
            for (int i = 0; i < NumberOfConsumables && i < Consumables.Length; i++)
            {
                int offset = ConsumablesOffset + i * ConsumableLength;
                var c = Consumables[i];
                raw[offset] = c.Id;
                raw[offset + 1] = c.AvailableCount;
                Write(raw, offset + 2, c.Cost, 2);
                raw[offset + 4] = c.MacroId;
            }

            // A null macro leaves the length at 0, which the constructor reads back as null, as it
            // does an empty array. A macro longer than 622 bytes is clipped, and its length field
            // records the clipped size.
            if (BoostMacro != null)
            {
                int macroLength = Math.Min(BoostMacro.Length, MaxBoostMacroLength);
                Write(raw, BoostMacroOffset, (uint)macroLength, 2);
                Array.Copy(BoostMacro, 0, raw, BoostMacroOffset + 2, macroLength);
            }
            return raw;
        }

        /// <summary>
        /// A new robot's soul: level 1, one core, full shields and boost, nothing upgraded.
        /// </summary>
        public static Soul DefaultSoul()
        {
            var modifiers = new SoulModifiers();
            modifiers.Version = 1;
            // These growth values exist only in a new soul. A parsed soul takes them from the
            // modifiers window instead.
            modifiers.StartingXpPerMinute = 10;
            modifiers.XpPerMinuteScalingFactor = 0.5f;
            modifiers.StartingXp = 10;
            modifiers.LevelingExponent = 1.5f;
            // CostsToUnlockLevel is filled here, but UnlockCosts per attribute is set in
            // DefaultAttribute.
            modifiers.CostsToUnlockLevel = new byte[] { 0, 1, 2, 3, 4 };
            var attributesPerLevel = new byte[SoulModifiers.kAttributesPerLevelLength];
            for (int i = 0; i < attributesPerLevel.Length; i++)
            {
                attributesPerLevel[i] = 1;
            }
            modifiers.AttributesPerLevel = attributesPerLevel;
            // Speed and brightness tunings are 0..255 scales; boost is seconds of boost and its
            // regrowth the seconds to refill it; shields are a count and regrow per second.
            modifiers.SetAttribute(DefaultAttribute(SoulAttributeType.Speed, 0, 0f, 180, 195, 210, 225, 240, 255));
            modifiers.SetAttribute(DefaultAttribute(SoulAttributeType.Boost, 10, 60f, 5, 6, 7, 8, 9, 10));
            modifiers.SetAttribute(DefaultAttribute(SoulAttributeType.Brightness, 0, 0f, 128, 153, 178, 204, 229, 255));
            modifiers.SetAttribute(DefaultAttribute(SoulAttributeType.Cores, 10, 1f / 30f, 3, 4, 5, 6, 7, 8));

            var soul = new Soul();
            soul.Version = 1;
            soul.RobotLevel = 1;
            soul.Cores = 1;
            soul.ModifierValues = modifiers;
            // The shield bank comes from the Cores attribute, whose tuning holds shield counts,
            // not from soul.Cores. The boost meter comes from the boost attribute's tuning.
            soul.ShieldBankLevel = modifiers._cores.GetTuningAtCurrentSkillLevel();
            soul.BoostMeterLevel = modifiers._boost.GetTuningAtCurrentSkillLevel();
            soul.Consumables = new SoulConsumable[NumberOfConsumables];
            // Costs are indexed by id. Ids 4..7 cost nothing, every count starts at 0, and the
            // macro id is 240 + id, so id 3 gets 243.
            ushort[] costs = { 10, 15, 20, 5, 0, 0, 0, 0 };
            for (byte id = 0; id < NumberOfConsumables; id++)
            {
                soul.Consumables[id] = new SoulConsumable(id, 0, costs[id], (byte)(240 + id));
            }
            return soul;
        }

        /// <summary>
        /// The software soul starts from the same values as the firmware one.
        /// </summary>
        public static Soul DefaultS2Soul()
        {
            // Each call returns a new object, so changing one default soul never affects another.
            return DefaultSoul();
        }

        public override string ToString()
        {
            // Consumables must be non-null here, because Array.ConvertAll throws on a null array.
            // The flag masks are printed in hex.
            return string.Format("[Soul: Version={0}, Commits={1}, Level={2}, XP={3}, AttributePoints={4}, Cores={5}, Shields={6}, Boost={7}, Secrets={8:X}/{9:X}/{10:X}/{11:X}, Consumables={12}\n{13}]",
                Version, NumberOfCommits, RobotLevel, RobotXP, AttributePoints, Cores, ShieldBankLevel, BoostMeterLevel,
                SuperSecretBitMask1, SuperSecretBitMask2, SuperSecretBitMask3, SuperSecretBitMask4,
                string.Join(", ", Array.ConvertAll(Consumables, c => c.Type + ":" + c.AvailableCount)), ModifierValues);
        }

        private static SoulAttribute DefaultAttribute(SoulAttributeType type, ushort refillCost, float regrowthRate, params ushort[] tuning)
        {
            // The params array becomes Tuning itself, not a copy. Each attribute gets its own
            // UnlockCosts array with the same values.
            var attribute = new SoulAttribute(type);
            attribute.RefillCost = refillCost;
            attribute.RegrowthRate = regrowthRate;
            attribute.Tuning = tuning;
            attribute.UnlockCosts = new byte[] { 1, 1, 2, 2, 3 };
            return attribute;
        }

        private static void Write(byte[] raw, int offset, uint value, int count)
        {
            Array.Copy(BitUtils.ConvertToByteArray(value, count), 0, raw, offset, count);
        }

        private static void WriteFloat(byte[] raw, int offset, float value)
        {
            // The float's bits go through unchanged, so 1.5f is stored as 0x3FC00000 and 60f as
            // 0x42700000. ReadFloat reverses this exactly.
            Write(raw, offset, (uint)BitConverter.SingleToInt32Bits(value), 4);
        }

        private static float ReadFloat(byte[] raw, int offset)
        {
            return BitConverter.Int32BitsToSingle((int)BitUtils.ToUInt32(raw, offset));
        }

        private static byte[] Slice(byte[] raw, int offset, int count)
        {
            // The slice is a copy, so changing the parsed arrays never changes the source bytes.
            var bytes = new byte[count];
            Array.Copy(raw, offset, bytes, 0, count);
            return bytes;
        }
    }
}
