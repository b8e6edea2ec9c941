/*
 * A mission made of ordered phases, each wrapping its own mission and comic. InitializeWithPhases
 * adds one phases goal and one failure constraint per phase mission, so any phase mission failing
 * is a constraint on the whole. While running, Description shows the current phase mission's
 * description, updated as progress changes, and OnStop puts back the description saved at start.
 * InitializeWithPhases must run before start, since OnStart reads the phases goal.
 */
using System.Collections.Generic;

public class EpicMission : Mission
{
    private MissionPhasesMissionPart m_goal;
    private string m_originalDescription;

    public EpicMission()
    {
        IsEpic = true;
    }

    public MissionPhase FirstPhase { get { return m_goal.FirstPhase; } }
    public MissionPhase CurrentPhase { get { return m_goal.CurrentPhase; } }

    public string Comic
    {
        get
        {
            // Before start, the first phase's comic is shown even though CurrentPhase may differ.
            if (!IsStarted && FirstPhase != null)
            {
                return FirstPhase.Comic;
            }
            return CurrentPhase != null ? CurrentPhase.Comic : null;
        }
    }

    public void InitializeWithPhases(IEnumerable<MissionPhase> phases)
    {
        m_goal = new MissionPhasesMissionPart();
        foreach (var phase in phases)
        {
            m_goal.AddPhase(phase);
        }

        AddGoal(m_goal);
        // The phases are enumerated twice, so the sequence passed in must give the same items on
        // each pass.
        foreach (var phase in phases)
        {
            var constraint = new MissionFailedMissionPart(phase.Mission);
            AddConstraint(constraint);
        }

        m_goal.ProgressUpdatedEvent += HandleProgressUpdatedEvent;
    }

    private void HandleProgressUpdatedEvent(object sender, ProgressUpdatedEventArgs e)
    {
        // Once every phase is done the description is left as it is.
        if (!m_goal.IsCompleted)
        {
            Description = m_goal.CurrentPhase.Mission.Description;
        }
    }

    protected override void OnStart()
    {
        // Saved before it is overwritten, so OnStop can restore it.
        m_originalDescription = Description;
        Description = m_goal.CurrentPhase.Mission.Description;
        base.OnStart();
    }

    protected override void OnStop()
    {
        Description = m_originalDescription;
    }
}
