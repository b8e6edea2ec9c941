using RennoVex.Internal.Persistence;
using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Delegate for when a soul has been retrieved from the licensing web site.
    /// </summary>
    /// <param name="robot">Robot that was retrieved from.</param>
    /// <param name="soul">Soul retrieved from robot.</param>
    public delegate void SoulFetchedFromWebDelegate(Robot robot, Soul soul);

    /// <summary>
    /// Manager of souls
    /// </summary>
    public interface ISoulManager
    {
        /// <summary>
        /// Soul fetched from the web event.
        /// </summary>
        event SoulFetchedFromWebDelegate SoulFetchedFromWeb;

        #region propeties

        /// <summary>
        /// Persistent storage provider for soul data storage persistence.
        /// </summary>
        ISoulPersistence PersistentStore { get; }

        /// <summary>
        /// Handler for soul leveling.
        /// </summary>
        ILevelingHandler LevelHandler { get; }

        /// <summary>
        /// Handler for soul boosts.
        /// </summary>
        IBoostMonitor BoostHandler { get; }

        /// <summary>
        /// Handler for soul consumable management.
        /// </summary>
        IConsumableUser ConsumableHandler { get; }

        /// <summary>
        /// Handler for soul shields.
        /// </summary>
        IShieldHandler ShieldHandler { get; }

        /// <summary>
        /// Current soul level modifiers.
        /// </summary>
        SoulModifiers SoulModifiers { get; }

        /// <summary>
        /// Number of supply drop tokens left.
        /// </summary>
        byte SupplyDropTokens { get;  }

        /// <summary>
        /// Level rewards unlocked.
        /// </summary>
        byte LevelRewardUnlocked { get; }
        #endregion

        #region methods

        /// <summary>
        /// Return the consumable for a specified type
        /// </summary>
        /// <param name="type">Type of consumable.</param>
        /// <returns>SoulConsumable.</returns>
        SoulConsumable Consumable(SoulConsumable.ConsumableType type);


        /// <summary>
        /// Return the consumable for a specified type
        /// </summary>
        /// <param name="id">Id of consumable.</param>
        /// <returns>SoulConsumable.</returns>
        SoulConsumable ConsumableById(int id);

        #region Read

        /// <summary>
        /// Read the soul data for a robot.
        /// </summary>
        void ReadSoul();
        #endregion
        #region Write

        /// <summary>
        /// Write all attributes of a soul to its bank of a robot.
        /// </summary>
        void WriteSoul();
        #endregion
        #region Attributes

        /// <summary>
        /// Gets a robot's attribute for a specified attribute type.
        /// </summary>
        /// <param name="type">Attribute type to be retrieved.</param>
        /// <returns>An instance of a soul attribute.</returns>
        ISoulAttribute AttributeForType(SoulAttributeType type);
        #endregion

        /// <summary>
        /// Resets the soul data for a robot.
        /// </summary>
        void ResetSoul();

        #endregion
    }
}
