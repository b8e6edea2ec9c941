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
    }
}
