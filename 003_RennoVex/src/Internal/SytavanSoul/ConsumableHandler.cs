using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Delegate for when consumable status has been updated.
    /// </summary>
    /// <param name="consumableStatus">Consumable status updated.</param>
    public delegate void ConsumableUpdatedDelegate(ConsumableStatus consumableStatus);

    /// <summary>
    /// Delegate for when robot cores have been updated.
    /// </summary>
    /// <param name="newNumberOfCores">The new number of cores acquired.</param>
    public delegate void CoresUpdatedDelegate(long newNumberOfCores);

    /// <summary>
    /// Handles cores and consumables; call CanSpendCores before SpendCores or BuyConsumable.
    /// </summary>
    public interface IConsumableUser
    {
        /// <summary>
        /// Consumable updated event.
        /// </summary>
        event ConsumableUpdatedDelegate ConsumableUpdated;

        /// <summary>
        /// Cores updated event.
        /// </summary>
        event CoresUpdatedDelegate CoresUpdated;

        /// <summary>
        /// Gets the number of cores this robot/user possesses.
        /// </summary>
        long NumberOfCores { get; }

        /// <summary>
        /// Gets all of the consumable statuses for a robot.
        /// </summary>
        ConsumableStatus[] ConsumableStatuses { get; }

        /// <summary>
        /// Method to add cores to a robot/user.
        /// </summary>
        /// <param name="cores">Number of cores.</param>
        void AddCores(long cores);

        /// <summary>
        /// Method to verify a robot has enough cores for a purchase.
        /// </summary>
        /// <param name="cores">Number of cores being requested.</param>
        /// <returns>True of the robot can spend the requested cores, false otherwise.</returns>
        bool CanSpendCores(long cores);

        /// <summary>
        /// Method to subtract cores from a robot.
        /// </summary>
        /// <param name="cores">Number of cores being subtracted.</param>
        void SpendCores(long cores);

        /// <summary>
        /// Adds a consumable to a robot.
        /// </summary>
        /// <param name="consumable">Consumable to add to the robot.</param>
        /// <param name="amount">Amount of consumables being added.</param>
        void AddConsumable(SoulConsumable consumable, byte amount);

        /// <summary>
        /// Purchases a consumable for the robot given the existing number of cores.
        /// </summary>
        /// <param name="consumable">Consumable being purchased.</param>
        /// <param name="amount">Number of consumables being purchased.</param>
        void BuyConsumable(SoulConsumable consumable, byte amount);

        /// <summary>
        /// Uses a consumable on the robot.
        /// </summary>
        /// <param name="consumable">Consumable being used.</param>
        void UseConsumable(SoulConsumable consumable);

    }
}
