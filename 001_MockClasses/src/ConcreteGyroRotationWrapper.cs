/*
 * Reports the device gyroscope's roll as the z Euler angle of its attitude, and enables that
 * gyroscope in the constructor.
 */
using UnityEngine;

public class ConcreteGyroRotationWrapper: GyroRotationWrapper
{
	public ConcreteGyroRotationWrapper(Gyroscope gyro)
	{
		m_gyroscope = gyro;
		m_gyroscope.enabled = true;
	}

	private Gyroscope m_gyroscope = UnityEngine.Input.gyro;

	public float Rotation
	{
		get
		{
			return m_gyroscope.attitude.eulerAngles.z;
		}
	}
}
