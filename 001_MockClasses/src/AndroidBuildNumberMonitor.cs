using UnityEngine;

/// <summary>
/// Reads the build number (version code) and version string (version name) of the installed
/// Android package through Java; every property read asks again.
/// </summary>
public class AndroidBuildNumberMonitor : IBuildNumberMonitor
{
	public int BuildNumber {
		get {
			using (var packageInfo = GetPackageInfo()) {
				return packageInfo.Get<int>("versionCode");
			}
		}
	}

	public string BuildVersionString {
		get {
			using (var packageInfo = GetPackageInfo()) {
				return packageInfo.Get<string>("versionName");
			}
		}
	}

	private static AndroidJavaObject GetPackageInfo()
	{
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
		using (var packageManager = activity.Call<AndroidJavaObject>("getPackageManager")) {
			return packageManager.Call<AndroidJavaObject>("getPackageInfo", activity.Call<string>("getPackageName"), 0);
		}
	}
}
