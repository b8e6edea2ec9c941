using System;
using RennoVex.Internal.SytavanSoul;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// The game's view of a robot's soul: cores, experience and levels, attributes, boost,
    /// consumables and the flag banks, with events that carry the robot they came from.
    /// </summary>
    public interface ISoulControl
    {
        event Action<Robot, uint> CoresUpdated;
        event Action<Robot, SoulConsumable> ConsumableUpdated;
        event Action<Robot, float> ExperienceUpdated;
        /// <summary>
        /// Carries the attribute points left after the level change.
        /// </summary>
        event Action<Robot, ushort> LevelUpdated;
        event Action<Robot, float> BoostUpdated;
        event Action<Robot> BoostStarted;
        event Action<Robot> BoostEnded;
        event Action<Robot> PersistentSoulReset;
        event Action<ISoulControl, bool> OverwritePersistentSoulWithWebSoulComplete;

        uint Cores { get; set; }
        ushort CurrentLevel { get; }
        /// <summary>
        /// Progress to the next level, 0 to 1.
        /// </summary>
        float Experience { get; }
        float XpMultiplier { get; set; }
        int MaxSoulLevel { get; }
        byte LevelRewardsUnlocked { get; set; }
        byte SupplyDropTokens { get; set; }
        ulong SuperSecretFlagsBank1 { get; set; }
        ulong SuperSecretFlagsBank2 { get; set; }
        ulong SuperSecretFlagsBank3 { get; set; }
        ulong SuperSecretFlagsBank4 { get; set; }
        /// <summary>
        /// Seconds for the boost meter to refill.
        /// </summary>
        float BoostRechargeTime { get; set; }
        float BoostRemaining { get; }
        bool Boosting { get; }

        void AddExperienceMinutes(uint minutes);
        SoulAttribute GetAttribute(SoulAttributeType type);
        void UpgradeAttribute(SoulAttributeType type);
        SoulConsumable GetConsumable(SoulConsumable.ConsumableType type);
        void UseConsumable(SoulConsumable consumable);
        void BuyConsumable(SoulConsumable consumable, byte amount);
        void StartBoost();
        void EndBoost();
        void FreeRefillBoost();
        void ResetSoul();
        void Reincarnate();
    }
}
