/*
 * Current level and a float level progress, with an experience-updated event.
 */
using System;

public interface ILevelProgressMonitor
{
    int Level { get; }
    float LevelProgress { get; }
    event EventHandler<LevelProgressEventArgs> ExperienceUpdatedEvent;
}
