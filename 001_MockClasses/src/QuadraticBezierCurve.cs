using UnityEngine;

/// <summary>
/// A quadratic Bezier curve from a start point, pulled toward a control point, to an end point. The points are in this
/// object's local space; Evaluate gives the world position at t in 0 to 1.
/// </summary>
public class QuadraticBezierCurve : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_start;

    [SerializeField]
    private Vector3 m_control;

    [SerializeField]
    private Vector3 m_end;

    public Vector3 Evaluate(float t)
    {
        float u = 1f - t;
        return transform.TransformPoint(u * u * m_start + 2f * u * t * m_control + t * t * m_end);
    }
}
