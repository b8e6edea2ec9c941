/// <summary>
/// Reads the build number and version string from native functions linked into the iOS app; every
/// property read calls native code again.
/// </summary>
public class IosBuildNumberMonitor : IBuildNumberMonitor
{
	#region External Methods

	/// <summary>Gets the build number of the iOS App.</summary>
	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="_SV3GetNativeBuildNumber")]
	extern private static int _SV3GetNativeBuildNumber();

	/// <summary>Gets the build version string of the iOS App.</summary>
	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="_SV3GetNativeBuildVersionString")]
	extern private static string _SV3GetNativeBuildVersionString();

	#endregion

	#region IBuildNumberMonitor implementation

	public int BuildNumber {
		get { return _SV3GetNativeBuildNumber(); }
	}

	public string BuildVersionString {
		get { return _SV3GetNativeBuildVersionString(); }
	}

	#endregion
}
