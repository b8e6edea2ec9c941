/*
 * Subtracts from a heading the gyro rotation gathered since the last Calibrate, which stores the
 * reference rotation; before any Calibrate the reference is zero. A SettingsControl can switch the
 * correction off, and while driving with AutoAdjustWhileDriving off, the last computed delta is
 * reused instead of reading the gyro.
 */
using UnityEngine;

public class AutoHeadingAdjuster 
{
	#region Properties
	
	private float LastCalibratedHeading
	{
		get;
		set;
	}

	public GyroRotationWrapper GyroRotationWrapper
	{
		private get;
		set;
	}

	public SettingsControl m_settingsControl = null;
	public SettingsControl SettingsControl
	{
		
		private get 
		{ 
			return m_settingsControl; 
		}
		
		set 
		{ 
			m_settingsControl = value;  
			if(null != SettingsControl)
			{
				AutoHeadingAdjust = SettingsControl.DoesAutoHeadingAdjust;
			}
		}
	}

	public bool AutoHeadingAdjust 
	{
		
		get 
		{ 
			if(null != SettingsControl)
			{
				return SettingsControl.DoesAutoHeadingAdjust;
			}
			// With no SettingsControl, adjustment counts as on, and the setter silently stores
			// nothing.
			return true; 
		}
		
		set 
		{ 
			if(null != SettingsControl)
			{
				SettingsControl.DoesAutoHeadingAdjust = value; 
			}
		}
	}

	public bool Driving
	{
		private get;
		set;
	}

	public bool AutoAdjustWhileDriving
	{
		get;
		set;
	}
	
	#endregion
    #region Member Variables
	
	
	float m_lastDelta;
	
	#endregion
	#region Constructors/Destructors
	
	public AutoHeadingAdjuster()
	{
		GyroRotationWrapper = new ConcreteGyroRotationWrapper(Input.gyro);
	}
	
	#endregion
	#region Methods

	public float GetAdjustedHeading(float heading)
	{
		if(!AutoHeadingAdjust)
		{
			return heading;
		}
		if(!AutoAdjustWhileDriving && Driving)
		{
			var newHead = heading - m_lastDelta;
			return newHead;
		}

		var currentRotation = GyroRotationWrapper.Rotation;
		// Example: reference 30 and gyro now 50 give delta 20, so heading 100 becomes 80.
		var delta = currentRotation - LastCalibratedHeading;
		heading -= delta;

		m_lastDelta = delta;
		
		return heading;
	}
	
	public void Calibrate()
	{
		LastCalibratedHeading = GyroRotationWrapper.Rotation;
	}
	
	#endregion
}
