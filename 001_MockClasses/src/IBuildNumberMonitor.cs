/// <summary>
/// Read-only access to the build's number and its version string.
/// </summary>
public interface IBuildNumberMonitor
{
    int BuildNumber{ get;}
    string BuildVersionString{ get;}
}
