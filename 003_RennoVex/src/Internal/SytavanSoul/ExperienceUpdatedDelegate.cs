using System;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// Delegate for when a robot's experience has been updated.
    /// </summary>
    /// <param name="experience">Experience level.</param>
    public delegate void ExperienceUpdatedDelegate(float experience);

    /// <summary>
    /// Delegate for when robot's overall character level has changed.
    /// </summary>
    /// <param name="currentLevel">Current level.</param>
    /// <param name="attributePoints">Overall points the robot can use to upgrade attributes.</param>
    public delegate void LevelUpdatedDelegate(ushort currentLevel, ushort attributePoints);

    /// <summary>
    /// Delegate for when soul has been asynchronously updated with a request or timer.
    /// </summary>
    /// <param name="robot">Robot related to soul.</param>
    /// <param name="soul">Updated soul.</param>
    public delegate void ReadSoulDelegate(Robot robot, Soul soul);

    /// <summary>
    /// Delegate for when soul has been written to the robot's bank.
    /// </summary>
    /// <param name="robot">Robot related to soul.</param>
    /// <param name="success">True if successful, false if unable to write.</param>
    public delegate void WroteSoulDelegate(Robot robot, bool success);

    /// <summary>
    /// Delegate for soul reincarnation completion event.
    /// </summary>
    /// <param name="robot">Robot that was reincarnated..</param>
    public delegate void ReincarnateCompletedDelegate(Robot robot);
}
