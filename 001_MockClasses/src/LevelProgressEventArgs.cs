using UnityEngine;

/// <summary>
/// Payload of LevelControl.ExperienceUpdatedEvent; Progress is the soul control's raw Experience
/// value.
/// </summary>
public class LevelProgressEventArgs : System.EventArgs
{
	/// <summary>
	/// Gets or sets the new level progress.
	/// </summary>
	/// <value>The the new level progress.</value>
	public float Progress { get; set; }
}
