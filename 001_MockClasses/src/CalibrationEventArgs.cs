/*
 * Event data carrying one heading value, HeadingRadians, set after construction by the raiser.
 */
using System;

[Serializable()]
public sealed class CalibrationEventArgs : EventArgs
{
	#region Constructors/Destructors
	
	public CalibrationEventArgs()
	{
	}
	
	#endregion Constructors/Destructors
	
	#region Properties
	
	public float HeadingRadians { get; set; }
	
	#endregion Properties
}
