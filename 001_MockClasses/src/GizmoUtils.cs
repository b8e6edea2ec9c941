using UnityEngine;

public static class GizmoUtils
{
    /// <summary>
    /// Draws an ellipse in the XY plane as a closed polygon of the given number of segments.
    /// </summary>
    public static void DrawEllipse(Vector3 centre, Vector2 radii, int segments)
    {
        Vector3 previous = centre + new Vector3(radii.x, 0f, 0f);
        for (int i = 1; i <= segments; ++i)
        {
            float angle = i * Mathf.PI * 2f / segments;
            Vector3 next = centre + new Vector3(Mathf.Cos(angle) * radii.x, Mathf.Sin(angle) * radii.y, 0f);
            Gizmos.DrawLine(previous, next);
            previous = next;
        }
    }
}
