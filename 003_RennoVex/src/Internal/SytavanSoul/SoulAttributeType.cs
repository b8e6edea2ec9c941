namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Types of upgradable soul attributes.
    /// </summary>
    public enum SoulAttributeType
    {
        /// <summary>
        /// Values serve as indexes for attribute lookup, so keep them fixed.
        /// </summary>
        Speed = 0,
        Boost = 1,
        Brightness = 2,
        Cores = 3,

        /// <summary>
        /// The game's names for the same four attributes: the boost refill rate rides on speed,
        /// the supply drop frequency on brightness, and the core reactor on the cores (shield) bank.
        /// </summary>
        BoostRefillRate = Speed,
        BoostDuration = Boost,
        BoostQuantity = Boost,
        SupplyDropFrequency = Brightness,
        CoreReactor = Cores,
        SHIELD = Cores,
    }
}
