/*
 * Event data carrying one float, SpeedScale, set after construction by whoever raises the event.
 */
using System;
using UnityEngine;

[Serializable()]
public class SpeedScaleEventArgs : EventArgs
{
	#region Properties
	
	public float SpeedScale { get; set; }
	
	#endregion Properties
}
