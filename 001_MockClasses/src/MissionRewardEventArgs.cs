using System;

/// <summary>
/// The rewards of a completed mission; TrickReward is null when the mission gives no trick.
/// </summary>
public class MissionRewardEventArgs : EventArgs
{
    public IMissionReward CoresReward { get; set; }
    public IMissionReward ExperienceReward { get; set; }
    public IMissionReward TrickReward { get; set; }
}
