/*
 * Deactivates this object in Awake when running on the configured platform.
 */
using UnityEngine;

public class DisableForPlatform : MonoBehaviour
{
	[SerializeField]
	RuntimePlatform _disabledPlatform;

	void Awake()
	{
		if (Application.platform == _disabledPlatform)
		{
			gameObject.SetActive(false);
		}
	}
}
