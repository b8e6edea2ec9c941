/*
 * Event data carrying a single Unity Color, NewColor, set after construction by whoever raises the
 * event.
 */
using System;
using UnityEngine;

[Serializable()]
public sealed class ColorComittedEventArgs : EventArgs
{
	#region Constructors/Destructors
	
	public ColorComittedEventArgs()
	{
	}
	
	#endregion Constructors/Destructors
	
	#region Properties
	
	public Color NewColor { get; set; }
	
	#endregion Properties
}
