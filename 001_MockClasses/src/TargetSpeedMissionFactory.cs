/*
 * Builds the target-speed mission: the player must hold the Sphero near a target speed while a
 * time limit runs. InitializeMission checks that the driver, macro player and color changer have
 * been set, creates a speed goal and a time-limit constraint, and fills the description's
 * placeholders. The view updater and the two parameter drawers read the part fields set there, so
 * they depend on InitializeMission having run first. The select-screen drawer formats its strings
 * once, while the pause drawer formats them from the live parts each time it draws.
 */
using System;
using UnityEngine;

public class TargetSpeedMissionFactory : BaseMissionFactory
{
    TargetSpeedChallengePart m_targetSpeedPart;
    TimeLimitMissionPart m_timeLimitChallengePart;
    
    public TargetSpeedMissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder) 
        : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
        Name = "Target Speed";
        TechDescription = "Drive for {0} seconds, while staying at {1}% speed";
        StoryDescription = "no story desc";
        XpLevel = 1;
        Id = "target speed";
        CompletionLevel = 1;
        CorrectSpeedColor = 0x00FF00;
        IncorrectSpeedColor = 0xFF0000;
        // Used as the goal of the target-speed part.
        IncorrectTime = 10000; // 10 seconds
        TimeLimit = 15000; // 15 seconds
    }
    
    #region Accessors
    
    public ISpheroDriver SpheroDriver
    {
        get;
        set;
    }

    public IMacroPlayer MacroPlayer
    {
        get;
        set;
    }

    public IColorChanger ColorChanger
    {
        get;
        set;
    }

    /// <summary>
    /// Expected as a fraction, since it is displayed times 100 as a percent.
    /// </summary>
    public float TargetSpeed
    {
        get;
        set;
    }

    public float Tolerance
    {
        get;
        set;
    }

    public int IncorrectSpeedColor
    {
        get;
        set;
    }

    public int CorrectSpeedColor
    {
        get;
        set;
    }

    public int IncorrectTime // in ms
    {
        get;
        set;
    }

    public int TimeLimit // in ms
    {
        get;
        set;
    }

    #endregion

    protected override void InitializeMission(Mission challenge)
    {
        // These properties are not set by the constructor, so the caller must assign them before
        // the mission is initialized.
        if(SpheroDriver == null)
            throw new NoSpheroDriver();
        if(MacroPlayer == null)
            throw new NoMacroPlayer();
        if(ColorChanger == null)
            throw new NoColorChanger();

        m_targetSpeedPart = GetTargetSpeedPart();
        m_timeLimitChallengePart = GetTimeLimitPart();

        challenge.AddConstraint(m_timeLimitChallengePart);
        // The time limit is added as a constraint and the speed part as the goal.
        challenge.AddGoal(m_targetSpeedPart);

        // Fills {0} with the time limit in seconds and {1} with the speed percent. TimeLimit 15000
        // and TargetSpeed 0.75 give 15 and 75.
        FormatDescription(challenge);
    }

    TargetSpeedChallengePart GetTargetSpeedPart()
    {
        return new TargetSpeedChallengePart(SpheroDriver, MacroPlayer, ColorChanger)
            {
                TargetSpeed = TargetSpeed, 
                Tolerance = Tolerance,
                IncorrectSpeedColor = IncorrectSpeedColor,
                CorrectSpeedColor = CorrectSpeedColor,
                Goal = IncorrectTime
            };
    }

    TimeLimitMissionPart GetTimeLimitPart()
    {
        return new TimeLimitMissionPart()
            {
                Goal = TimeLimit
            };
    }

    void FormatDescription(Mission challenge)
    {
        int speedPercent = GetSpeedPercent();
        float duration = TimeLimit/1000f;
       
        // The current Description is the format string, so it is overwritten with the formatted
        // text.
        challenge.Description = string.Format(challenge.Description, duration, speedPercent);
    }

    protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(Mission challenge, IMissionViewUpdater updater)
    {
        return new TimedChallengeViewUpdaterStrategy(updater, m_timeLimitChallengePart);
    }

    protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer(Mission challenge)
    {
        // These strings are captured once, when the drawer is created, and the lambda reuses them
        // on each draw.
        string targetSpeedString = GetSpeedPercent() + "%";
        string timeLimitString = GetTimeLimitString(m_timeLimitChallengePart);

        return new AnonymousChallengeParameterDrawer( view =>
            {
                view.DrawParameter(m_targetSpeedPart.Icon, targetSpeedString);
                view.DrawParameter(m_timeLimitChallengePart.Icon, timeLimitString);
            });
    }

    int GetSpeedPercent()
    {
        // Adding 0.5 before truncating rounds to the nearest whole percent for non-negative
        // speeds. For example, 0.755 gives 75.5 + 0.5 = 76.
        return (int)(TargetSpeed * 100f + 0.5f);
    }

    protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer(Mission challenge)
    {
        return new PauseParameterDrawer()
            {
                TargetSpeed =  m_targetSpeedPart,
                TimeLimit = m_timeLimitChallengePart
            };
    }

    class PauseParameterDrawer : IMissionParameterDrawer
    {
        public TargetSpeedChallengePart TargetSpeed
        {
            get;
            set;
        }

        public TimeLimitMissionPart TimeLimit
        {
            get;
            set;
        }

        public void DrawToParameterView(IChallengeParameterView view)
        {
            view.DrawParameter(TargetSpeed.Icon, GetTargetSpeedString());
            // Uses the part's current time string, so the pause screen shows live time instead of
            // the fixed limit.
            view.DrawParameter(TimeLimit.Icon, MissionFactory<Mission>.GetCurrentTimeString(TimeLimit));
        }

        string GetTargetSpeedString()
        {
            return (int)(TargetSpeed.TargetSpeed * 100f + 0.5f) + "%";
        }
    }

    class NoMacroPlayer : Exception
    {
        
    }


    class NoColorChanger : Exception
    {
        
    }

    class NoSpheroDriver : Exception
    {

    }
}
