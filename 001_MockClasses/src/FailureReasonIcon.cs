/*
 * Empty component, because Start and Update do nothing.
 */
using UnityEngine;

public class FailureReasonIcon
	: MonoBehaviour
{
	#region MonoBehaviour

	private void Start()
	{
	}

	private void Update()
	{
	}

	#endregion
}
