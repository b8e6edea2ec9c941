using UnityEngine;

/// <summary>
/// Payload shared by LevelControl's LevelUpdatedEvent and LevelUpEvent; Level is the current level.
/// </summary>
public class LevelEventArgs : System.EventArgs
{
	/// <summary>
	/// Gets or sets the new level.
	/// </summary>
	/// <value>The new level.</value>
	public int Level { get; set; }
}
