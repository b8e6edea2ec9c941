using UnityEngine;

/// <summary>
/// Payload type of LevelControl.AttributePointsChangedEvent, carrying the available attribute point
/// count.
/// </summary>
public class AttributePointsChangedEventArgs : System.EventArgs
{
	/// <summary>
	/// Gets or sets the new available attribute points.
	/// </summary>
	/// <value>The attribute points.</value>
	public int AttributePoints { get; set; }
}
