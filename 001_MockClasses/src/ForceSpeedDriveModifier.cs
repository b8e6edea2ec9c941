using UnityEngine;

/// <summary>
/// DriveModifier for forcing a particular speed for as long
/// as this modifier exists. Heading is not modified.
/// </summary>
public class ForceSpeedDriveModifier : IDriveModifier {
   
	public float Speed { get; set; }
	
	/// <summary>
	/// Ignores the input and returns Speed unchanged, so callers must keep it in the robot's
	/// expected range.
	/// </summary>
	public float GetModifiedSpeed(float unmodifiedSpeed)
	{
		return Speed;
	}

	public int GetModifiedHeading(int unmodifiedHeading)
	{
		// Do not modify the heading.
		return unmodifiedHeading;
	}
}
