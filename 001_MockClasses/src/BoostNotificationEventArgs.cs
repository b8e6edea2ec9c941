/*
 * Event data carrying one float, BoostRemaining, set after construction by whoever raises the
 * event.
 */
using System;
using UnityEngine;

[Serializable()]
public class BoostNotificationEventArgs : EventArgs
{
	#region Properties
	
	public float BoostRemaining { get; set; }
	
	#endregion Properties
}
