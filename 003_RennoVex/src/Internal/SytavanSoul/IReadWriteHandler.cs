using RennoVex.Internal.Persistence;
using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Used to manage persistent read and writes of soul data to a robot.
    /// </summary>
    public interface IReadWriteHandler
    {
        #region Events

        /// <summary>
        /// Read soul event.
        /// </summary>
        event ReadSoulDelegate ReadSoul;

        /// <summary>
        /// Wrote soul event.
        /// </summary>
        event WroteSoulDelegate WroteSoul;

        /// <summary>
        /// Reincarnate completed event.
        /// </summary>
        event ReincarnateCompletedDelegate ReincarnateCompleted;

        #endregion

        #region Methodss

        /// <summary>
        /// Read the current soul on a robot.
        /// </summary>
        void Read();

        /// <summary>
        /// Using the provided soul model, write a soul to a robot bank.
        /// </summary>
        /// <param name="soul">Soul model to provide attributes to write.</param>
        void Write(Soul soul);

        /// <summary>
        /// Sets all fields on robot to default values (level 0, 1 core, etc.).
        /// </summary>
        void ResetSoul();

        /// <summary>
        /// Writes soul modifiers.
        /// </summary>
        /// <param name="soul">Soul with modifiers to write.</param>
        void WriteModifiers(Soul soul);

        /// <summary>
        /// Reincarnates a robot's soul when the user has confirmed the loss of all attribute upgrades.
        /// </summary>
        void Reincarnate();

        /// <summary>
        /// Saves unlocks for easter egg characters.
        /// </summary>
        /// <param name="bankArray">Array of persistent bank data.</param>
        void SaveSuperSecretFlags(UInt64[] bankArray);
        #endregion
    }
}
