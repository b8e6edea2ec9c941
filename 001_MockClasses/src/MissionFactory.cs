/*
 * Build asks the subclass for a new mission and copies the factory's settings into it, localizing
 * the name and descriptions. It then lets the subclass add its parts, and attaches rewards built
 * on the injected adders, the view strategy and both parameter drawers. The four injected services
 * are shared by every mission this factory builds.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Builds missions of one kind from its current settings. The settings are copied into each
/// mission at Build, so one factory can be changed and built again for every level. Name and the
/// descriptions are localization keys; subclasses add the parts and format the description.
/// </summary>
public abstract class MissionFactory<T> : IMissionFactory<T> where T : Mission
{
    private readonly IExperienceAdder m_experienceAdder;
    private readonly ICoreAdder m_coreAdder;
    private readonly IMissionViewUpdater m_viewUpdater;
    private readonly IMissionCompletionRecorder m_completionRecorder;

    protected MissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
    {
        m_experienceAdder = experienceAdder;
        m_coreAdder = coreAdder;
        m_viewUpdater = viewUpdater;
        m_completionRecorder = completionRecorder;
        AudioClips = new List<LocalizedAudioClipName>();
    }

    public string SystemLanguageString { get; set; }
    public Localizer Localizer { get; set; }
    public float XpLevel { get; set; }
    public MissionIconId Icon { get; set; }
    public int CompletionLevel { get; set; }
    public string Name { get; set; }
    public string Id { get; set; }
    public string StoryDescription { get; set; }
    public string TechDescription { get; set; }
    public int XpReward { get; set; }
    public int CoresReward { get; set; }
    public Tricks.Trick TrickReward { get; set; }
    public IAvailabilityEvaluator AvailabilityEvaluator { get; set; }
    public List<LocalizedAudioClipName> AudioClips { get; set; }
    public int[] CompatibleModelNumbers { get; set; }
    public string MissionDisplay { get; set; }

    public T Build()
    {
        T mission = GetMissionInstance();
        mission.Name = Localize(Name);
        // The tech description becomes the main Description and the story description the
        // ExtraDescription.
        mission.Description = Localize(TechDescription);
        mission.ExtraDescription = Localize(StoryDescription);
        mission.Icon = Icon;
        mission.XpLevel = XpLevel;
        mission.CompletionLevel = CompletionLevel;
        mission.Id = Id;
        // The array is shared, not copied, between the factory and every mission built while it is
        // set.
        mission.CompatibleModelNumbers = CompatibleModelNumbers;
        mission.MissionDisplayPath = MissionDisplay;
        // Without a configured evaluator each mission gets its own default one; a configured
        // evaluator is shared by every mission built with it.
        mission.AvailabilityEvaluator = AvailabilityEvaluator ?? new MissionAvailabilityEvaluator();
        mission.CompletionRecorder = m_completionRecorder;

        // Runs before rewards, view strategy and drawers are attached, so those are built after
        // the subclass has set up the mission's parts.
        InitializeMission(mission);

        mission.ExperienceReward = new ExperienceMissionReward(m_experienceAdder, XpReward);
        mission.CoresReward = new CoresMissionReward(m_coreAdder, CoresReward);
        // No trick set means the mission has no trick reward, while experience and core rewards
        // are always made, even for zero.
        mission.TrickReward = TrickReward != null ? new TrickMissionReward(TrickReward) : null;
        mission.ViewUpdaterStrategy = InitializeViewUpdaterStrategy(mission, m_viewUpdater);
        mission.SelectScreenParameterDrawer = InitializeSelectScreenParameterDrawer(mission);
        mission.PauseScreenParameterDrawer = InitializePauseScreenParameterDrawer(mission);
        return mission;
    }

    private string Localize(string key)
    {
        if (Localizer == null || key == null)
        {
            // With no localizer the key itself is shown; a null key stays null.
            return key;
        }
        return Localizer.Localize(key);
    }

    protected abstract T GetMissionInstance();

    protected abstract void InitializeMission(T mission);

    protected abstract IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(T mission, IMissionViewUpdater updater);

    protected abstract IMissionParameterDrawer InitializeSelectScreenParameterDrawer(T mission);

    protected abstract IMissionParameterDrawer InitializePauseScreenParameterDrawer(T mission);

    /// <summary>
    /// The whole limit as minutes and seconds, e.g. 75000 gives "1:15".
    /// </summary>
    public static string GetTimeLimitString(TimeLimitMissionPart part)
    {
        return FormatMilliseconds(part.Goal);
    }

    /// <summary>
    /// The time left as minutes and seconds, rounded up to the whole second.
    /// </summary>
    public static string GetCurrentTimeString(TimeLimitMissionPart part)
    {
        // Clamped at zero so an overrun shows "0:00"; e.g. goal 60000 and progress 45500 leave
        // 14500 ms, shown as "0:15".
        return FormatMilliseconds(Math.Max(part.Goal - part.CurrentProgress, 0));
    }

    private static string FormatMilliseconds(int milliseconds)
    {
        // Adding 999 rounds up to whole seconds: 74001 ms gives 75 s, shown as "1:15", and 0 gives
        // "0:00". Minutes are not padded, so 600000 gives "10:00".
        int seconds = (milliseconds + 999) / 1000;
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }
}
