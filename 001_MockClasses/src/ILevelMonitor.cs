/*
 * Current level plus brightness, speed, boost and core reactor attributes, with level-updated and
 * level-up events.
 */
using System;

public interface ILevelMonitor
{
    int Level { get; }
    Attribute Brightness { get; }
    Attribute Speed { get; }
    Attribute Boost { get; }
    Attribute CoreReactor { get; }
    event EventHandler<LevelEventArgs> LevelUpdatedEvent;
    event EventHandler<LevelEventArgs> LevelUpEvent;
}
