namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Interface to handle a robot's ability to be updated.
    /// </summary>
    public interface IUpgradable
    {
        #region events
        /// <summary>
        /// Event fires when experience has been updated.
        /// </summary>
        event ExperienceUpdatedDelegate ExperienceUpdated;

        /// <summary>
        /// Event fires when actual level of character has been updated.
        /// </summary>
        event LevelUpdatedDelegate LevelUpdated;

        /// <summary>
        /// Event fires when attribute points have been updated.
        /// </summary>
        event AttributeUpdatedDelegate AttributeUpdated;

        #endregion

        #region methods
        /// <summary>
        /// Adds experience to a robot based on the number of drive minutes.
        /// </summary>
        /// <param name="driveMinutes">Number of drive minutes</param>
        void AddExperience(uint driveMinutes);
        /// <summary>
        /// Upgrades a robot's specified attribute from SoulAttributeType if the robot has sufficient attribute points.
        /// </summary>
        /// <param name="attribute">Attribute type to be upgraded.</param>
        void UpgradeAttribute(SoulAttributeType attribute);

        #endregion

        #region properties

        /// <summary>
        /// Gets a robot's current experience level.
        /// </summary>
        float Experience { get; }
        /// <summary>
        /// Gets a robot's current level.
        /// </summary>
        ushort CurrentLevel { get; }
        /// <summary>
        /// Gets a robot's current number of attribute upgrade points.
        /// </summary>
        ushort AttributePoints { get; }

        #endregion
    }
}
