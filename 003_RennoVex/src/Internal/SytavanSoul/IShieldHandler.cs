using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Delegate notification for when the shields on a robot need to be updated.
    /// </summary>
    /// <param name="status">Current status of the shields.</param>
    public delegate void ShieldsUpdatedDelegate(ShieldsStatus status);

    /// <summary>
    /// Represents the shield data for a robot.
    /// </summary>
    public interface IShieldHandler
    {
        #region Events

        /// <summary>
        /// Shields updated event.
        /// </summary>
        event ShieldsUpdatedDelegate ShieldsUpdated;

        #endregion

        #region Properties

        /// <summary>
        /// Toggles use of shields for a robot.
        /// </summary>
        bool ShieldsEnabled { get; set; }

        /// <summary>
        /// Gets the shields status.
        /// </summary>
        ShieldsStatus ShieldStatus { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Requests shields for a robot.
        /// </summary>
        void RefillShields();

        /// <summary>
        /// Request free shields for a robot.
        /// </summary>
        void FreeRefillShields();

        #endregion
    }
}
