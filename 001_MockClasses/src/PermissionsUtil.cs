using UnityEngine;

/// <summary>
/// The phone's run-time permissions. Only Android asks a person for them while the app runs, in the system's own dialog,
/// which this build (the editor path) does not reach: on Android a permission counts as not yet granted. Elsewhere a
/// permission is held from install, so it is granted and a request only notes it.
/// </summary>
public static class PermissionsUtil
{
    public static bool CheckPermissionGranted(string permission)
    {
        return Application.platform != RuntimePlatform.Android;
    }

    public static void RequestPermission(string permission)
    {
        DebugLogManager.LogInfo("Requesting permission " + permission, DebugLogManager.Category.UI);
    }
}
