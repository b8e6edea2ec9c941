/*
 * Collects requirements and phases before build, then turns them into an EpicMission. Requirements
 * become one availability evaluator that checks each mission id against a completion level. Phases
 * hold already-built missions with their comics and are handed to the mission's
 * InitializeWithPhases. Both drawers walk the phase list each time they draw and show one icon per
 * phase.
 */
using System;
using System.Collections.Generic;

public class EpicMissionFactory : MissionFactory<EpicMission>
{
    private readonly Dictionary<string, int> m_requirements = new Dictionary<string, int>();
    private readonly List<MissionPhase> m_phases = new List<MissionPhase>();

    public EpicMissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
        : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
    }

    public void AddRequirement(string id, int completionLevel)
    {
        // Dictionary.Add throws ArgumentException if the same id is added twice.
        m_requirements.Add(id, completionLevel);
    }

    public void AddPhase(MissionFactory<Mission> factory, string comic)
    {
        // The phase mission is built now, when the phase is added, not when the epic mission is
        // built.
        var mission = factory.Build();
        AddPhase(mission, comic);
    }

    public void AddPhase(Mission mission, string comic)
    {
        m_phases.Add(new MissionPhase
        {
            Mission = mission,
            Comic = comic
        });
    }

    protected override EpicMission GetMissionInstance()
    {
        return new EpicMission();
    }

    protected override void InitializeMission(EpicMission mission)
    {
        mission.IsEpic = true;

        var multipleAvailabilityEvaluator = new MultipleMissionAvailabilityEvaluator();
        foreach (var id in m_requirements.Keys)
        {
            multipleAvailabilityEvaluator.AddRequirement(id, m_requirements[id]);
        }
        mission.AvailabilityEvaluator = multipleAvailabilityEvaluator;

        // Checked after the evaluator is set, so a mission with no phases throws partway through
        // setup.
        if (m_phases.Count < 1)
        {
            throw new NoMissionPhasesException();
        }

        // Passes the factory's own list; phases added later are not in this mission's goal or
        // constraints.
        mission.InitializeWithPhases(m_phases);
    }

    private class NoMissionPhasesException : Exception
    {
    }

    protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(EpicMission challenge, IMissionViewUpdater updater)
    {
        // Epic missions get no timed view updater strategy; null is returned.
        return null;
    }

    protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer(EpicMission challenge)
    {
        return new AnonymousChallengeParameterDrawer(view =>
        {
            // Reads m_phases when drawing, so phases added after the build also appear here, each
            // with empty text.
            foreach (var phase in m_phases)
            {
                view.DrawParameter(phase.Icon, string.Empty);
            }
        });
    }

    protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer(EpicMission challenge)
    {
        return new AnonymousChallengeParameterDrawer(view =>
        {
            foreach (var phase in m_phases)
            {
                view.DrawParameter(phase.Icon, string.Empty);
            }
        });
    }
}
