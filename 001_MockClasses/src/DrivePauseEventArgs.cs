using System;
using UnityEngine;

[Serializable()]
public sealed class DrivePauseEventArgs : EventArgs
{
	#region Constructors/Destructors
	
	public DrivePauseEventArgs(bool paused)
	{
		// True when driving is paused, false when it resumes.
		Paused = paused;
	}
	
	#endregion Constructors/Destructors
	
	#region Properties
	
	/// <summary>
	/// Gets or sets the paused status.
	/// </summary>
	/// <value>The paused status.</value>
	public bool Paused { get; set; }
	
	#endregion Properties
}
