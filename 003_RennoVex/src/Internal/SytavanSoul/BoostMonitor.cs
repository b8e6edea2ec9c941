using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Delegate for when boost tuning has started.
    /// </summary>
    /// <param name="boosting">Currently boosting?</param>
    /// <param name="boostRemaining">Remaining percentage of boost.</param>
    public delegate void BoostStartedDelegate(bool boosting, float boostRemaining);

    /// <summary>
    /// Boost has updated with either start, end, or timer change.
    /// </summary>
    /// <param name="boosting">Currently boosting?</param>
    /// <param name="boostRemaining">Remaining percentage of boost.</param>
    public delegate void BoostUpdatedDelegate(bool boosting, float boostRemaining);

    /// <summary>
    /// Called when boosting has ended.
    /// </summary>
    /// <param name="boosting">Currently boosting?</param>
    /// <param name="boostRemaining">Remaining percentage of boost.</param>
    public delegate void BoostEndedDelegate(bool boosting, float boostRemaining);

    /// <summary>
    /// Interface used to manage boosting capabilities of a robot.
    /// </summary>
    public interface IBoostMonitor
    {
        /// <summary>
        /// Boost started event.
        /// </summary>
        event BoostStartedDelegate BoostStarted;

        /// <summary>
        /// Boost updated event.
        /// </summary>
        event BoostUpdatedDelegate BoostUpdated;

        /// <summary>
        /// Boost ended event.
        /// </summary>
        event BoostEndedDelegate BoostEnded;

        #region Methods

        /// <summary>
        /// Starts boost.
        /// </summary>
        void StartBoost();

        /// <summary>
        /// Ends boost prematurely.
        /// </summary>
        void EndBoost();

        /// <summary>
        /// Refills the current boost using cores and level rewards.
        /// </summary>
        void RefillBoost();

        /// <summary>
        /// Refills (completely) the boost and ends any previously started boosting.
        /// </summary>
        void FreeRefillBoost();

        #endregion

        #region Properties

        /// <summary>
        /// Is the robot boosting currently?  True if boosting.
        /// </summary>
        bool IsBoosting { get; }

        /// <summary>
        /// Remaining percentage of RGB time during current boost. 0 if not boosting (not boosted).
        /// </summary>
        float BoostRemaining { get; }

        /// <summary>
        /// Boost RGB macro byte array used for changing robot LED state during boost.
        /// </summary>
        byte[] BoostMacro
        {
            // The getter returns the macro bytes sent to change LEDs during a boost.
            get;
            set;
        }

        #endregion
    }
}
