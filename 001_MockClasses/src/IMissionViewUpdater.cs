/// <summary>
/// Write-only setters for a mission view's icon, time and progress.
/// </summary>
public interface IMissionViewUpdater
{
    MissionIconId Icon { set; }
    float Time { set; }
    float Progress { set; }

}
