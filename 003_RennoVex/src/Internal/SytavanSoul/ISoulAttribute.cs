using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Handles upgradable attribute manipulation such as computing tuning, cost, and level of each attribute.
    /// </summary>
    public interface ISoulAttribute
    {
        /// <summary>
        /// Gets the type of attribute
        /// </summary>
        SoulAttributeType Type { get; }

        /// <summary>
        /// Gets the current skill level of the attribute.
        /// </summary>
        ushort SkillLevel { get; }

        /// <summary>
        /// Gets the current refill cost for fully recharging cores with consumables.
        /// </summary>
        ushort RefillCost { get; }

        /// <summary>
        /// Gets all tuning available for each level.
        /// </summary>
        ushort[] Tuning { get; }

        /// <summary>
        /// Gets all unlock costs for each level.
        /// </summary>
        byte[] UnlockCosts { get; }

        /// <summary>
        /// Gets the max skill level for the attribute.
        /// </summary>
        ushort MaxSkillLevel { get; }

        #region Methods

        /// <summary>
        /// Gets the tuning of an attribute at its current skill level.
        /// </summary>
        /// <returns>Tuning for the attribute at its current SkillLevel.</returns>
        ushort GetTuningAtCurrentSkillLevel();

        /// <summary>
        /// Gets the cost of the upgrading from the attribute's current level to it's next upgrade level.
        /// </summary>
        /// <returns>Cost to upgrade from the attributes current level to its next level.</returns>
        ushort CostToUpgradeToNextLevel();
        #endregion
    }
}
