/// <summary>
/// Progress toward a goal as a ratio from 0 to 1; a zero goal counts as no progress.
/// </summary>
public class ProgressStatus
{
    public ProgressStatus(int currentProgress, int goal)
    {
        CurrentProgress = currentProgress;
        Goal = goal;
    }

    public int CurrentProgress { get; private set; }
    public int Goal { get; private set; }

    public float ProgressRatio
    {
        get
        {
            if (Goal <= 0)
            {
                return 0f;
            }
            float ratio = (float)CurrentProgress / Goal;
            return ratio < 0f ? 0f : (ratio > 1f ? 1f : ratio);
        }
    }
}
