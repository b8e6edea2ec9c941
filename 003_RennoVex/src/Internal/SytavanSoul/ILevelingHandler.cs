namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Leveling handler for Soul, used to handle upgrading.
    /// </summary>
    public interface ILevelingHandler : IUpgradable
    {
        /// <summary>
        /// Gets and sets if level rewards have been unlocked.
        /// </summary>
        byte LevelRewardsUnlocked { get; set; }
    }
}
