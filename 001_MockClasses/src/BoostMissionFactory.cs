/// <summary>
/// Builds a mission whose goal is to use up the injected booster's boost within a time limit given
/// in milliseconds. InitializeMission makes a fresh boost goal and time-limit constraint, adds them
/// to the mission and puts the limit in seconds into the description's {0} placeholder. The view
/// updater strategy and both parameter drawers read the parts kept in fields, so InitializeMission
/// must have run on this factory first. The select-screen drawer shows a time fixed when it is
/// built, while the pause-screen drawer reads the current time each time it draws.
/// </summary>
public class BoostMissionFactory : BaseMissionFactory
{
    private IBooster m_booster;
    private BoostChallengePart m_boostChallengePart;
    private TimeLimitMissionPart m_timeLimitChallengePart;
    public BoostMissionFactory(IBooster booster, IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
        : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
        m_booster = booster;
        // Milliseconds: 30 * 1000 = 30000, shown to the player as 30 seconds.
        TimeLimit = 30 * 1000;
        TechDescription = "Boost until you have no boost left! You have {0} seconds to deplete your boost meter!";
    }

    public int TimeLimit { get; set; }

    protected override void InitializeMission(Mission challenge)
    {
        // New parts are made on every call and overwrite the fields, so drawers built afterwards
        // refer to the latest mission's parts.
        m_boostChallengePart = new BoostChallengePart(m_booster);
        m_timeLimitChallengePart = new TimeLimitMissionPart
        {
            Goal = TimeLimit,
        };
        challenge.AddGoal(m_boostChallengePart);
        challenge.AddConstraint(m_timeLimitChallengePart);
        // Integer division turns milliseconds into whole seconds, so 30000 gives 30 and 45500
        // gives 45.
        challenge.Description = string.Format(challenge.Description, TimeLimit / 1000);
    }

    protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(Mission challenge, IMissionViewUpdater updater)
    {
        return new TimedChallengeViewUpdaterStrategy(updater, m_timeLimitChallengePart);
    }

    protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer(Mission challenge)
    {
        // The time string is taken once here, so the select screen keeps this value even if the
        // part's goal changes later.
        var time = GetTimeLimitString(m_timeLimitChallengePart);
        return new AnonymousChallengeParameterDrawer(view =>
        {
            // Boost has no numeric parameter, so only its icon is drawn with empty text.
            view.DrawParameter(m_boostChallengePart.Icon, string.Empty);
            view.DrawParameter(m_timeLimitChallengePart.Icon, time);
        });
    }

    protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer(Mission challenge)
    {
        return new PauseParameterDrawer
        {
            Boost = m_boostChallengePart,
            TimeLimit = m_timeLimitChallengePart,
        };
    }

    /// <summary>
    /// Holds the parts themselves rather than strings, so each draw shows live time from
    /// GetCurrentTimeString.
    /// </summary>
    private class PauseParameterDrawer : IMissionParameterDrawer
    {
        public BoostChallengePart Boost { get; set; }
        public TimeLimitMissionPart TimeLimit { get; set; }

        public void DrawToParameterView(IChallengeParameterView view)
        {
            view.DrawParameter(Boost.Icon, string.Empty);
            view.DrawParameter(TimeLimit.Icon, GetCurrentTimeString(TimeLimit));
        }
    }
}
