/*
 * Pins the object's local position to a fixed offset from its parent, both at Start and on every
 * update where it has drifted, including in edit mode. It also draws two yellow wire spheres of
 * radius 96 and 106 as a scene gizmo.
 */
using System.Diagnostics;
using UnityEngine;

[ExecuteInEditMode]
public class SpheroCenterOffset : MonoBehaviour
{
	private const float kInnerRadius = 96f;
	private const float kOutterRadius = 106f;

	private static Vector3 kCenterOffset = new Vector3( 151.5f, -10f, 0f );
	private static Color kGizmoColor = new Color( 1f, 1f, 0f );

    private void Start()
    {
        transform.localPosition = kCenterOffset;
    }
	
	[Conditional("UNITY_EDITOR")]
	private void Update()
	{
		if (transform.localPosition != kCenterOffset)
		{
			transform.localPosition = kCenterOffset;
		}
	}

	private void OnDrawGizmos()
	{
		// Drawing with the local-to-world matrix makes the spheres follow the object's position,
		// rotation and scale.
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = kGizmoColor;
		Gizmos.DrawWireSphere( Vector3.zero, kInnerRadius );
		Gizmos.DrawWireSphere( Vector3.zero, kOutterRadius );
	}
}
