using System.Linq;

using UnityEngine;

/// <summary>
/// This component resizes its game object to cover the entire screen, even if the aspect ratio changes.
/// Should be attached to a plane.  Do not use with any UI elements.</summary>
public class ResizeForFullscreenVideo : MonoBehaviour
{
    void Start()
    {
        Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);

        // We get the center ray, and the left 0.5 ray
        // We then get their distance from eachother, and use that to determine the proper size for the polygon
        // To deal with the aspect ratio, we use the left 0.5 (x=0), which should ALWAYS be half way on the horizontal axis of the camera
        // If they ever aren't then there are strange camera angles and we'll have to revisit this

        Ray centerRay = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
        DebugLogManager.Log(string.Format("center ray = {0}", centerRay));

        Ray leftRay = camera.ViewportPointToRay(new Vector3(0f, 0.5f, 0f));
        DebugLogManager.Log(string.Format("left ray = {0}", leftRay));

        // we get the intersections by creating a plane in the center of our camera
        Vector3 cameraPosition = camera.transform.position;
        DebugLogManager.Log(string.Format("camera position = {0}", cameraPosition));
        Vector3 planePosition = transform.position;
        DebugLogManager.Log(string.Format("plane position = {0}", planePosition));

        float distance = (planePosition - cameraPosition).magnitude;
        DebugLogManager.Log(string.Format("distance = {0}", distance));

        // Both points are where each ray meets the plane and are put in the
        // plane's local space, so the scale is relative to the current local scale.
        Plane surface = new Plane(camera.transform.forward, planePosition);
        float centerEnter, leftEnter;
        surface.Raycast(centerRay, out centerEnter);
        surface.Raycast(leftRay, out leftEnter);
        Vector3 centerRayIntersection = transform.InverseTransformPoint(centerRay.GetPoint(centerEnter));
        Vector3 leftRayIntersection = transform.InverseTransformPoint(leftRay.GetPoint(leftEnter));

        float magnitude = (leftRayIntersection - centerRayIntersection).magnitude;
        // A default Unity plane is 10 units wide; the centre-to-left-edge distance doubled is the
        // full view width, so a half width of 5 gives scale 1.
        float scale = (magnitude * 2f) / 10f;
        DebugLogManager.Log(string.Format("scale = {0}", scale));

        // Multiplies rather than assigns, so running Start again on the same object would scale it
        // twice.
        transform.localScale *= scale;
    }
}
