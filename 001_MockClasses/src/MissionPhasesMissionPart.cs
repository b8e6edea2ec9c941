/*
 * Runs a list of missions one after another as a single goal. Each phase's mission is started with
 * its completion event hooked; when it completes, the handler unhooks it, counts one step of
 * progress, starts the next phase if there is one and then checks progress. Pause, resume, update
 * and stop are passed on to whichever phase is current.
 */
using System.Collections.Generic;

/// <summary>
/// The goal of an epic mission: plays each phase's mission in turn, moving on when one completes.
/// Progress counts completed phases; after the last one CurrentPhase stays on it.
/// </summary>
public class MissionPhasesMissionPart : MissionPart
{
    private readonly List<MissionPhase> m_phases = new List<MissionPhase>();
    /// <summary>
    /// Index of the running phase; it never moves past the last phase, so CurrentPhase is null only
    /// when there are no phases.
    /// </summary>
    private int m_currentIndex;

    public MissionPhasesMissionPart()
    {
        Icon = MissionIconId.None;
    }

    public MissionPhase FirstPhase
    {
        get { return m_phases.Count > 0 ? m_phases[0] : null; }
    }

    public MissionPhase CurrentPhase
    {
        get { return m_currentIndex < m_phases.Count ? m_phases[m_currentIndex] : null; }
    }

    public void AddPhase(MissionPhase phase)
    {
        m_phases.Add(phase);
        // The goal tracks the phase count, so a phase added after start raises the goal.
        Goal = m_phases.Count;
    }

    protected override void OnStart()
    {
        m_currentIndex = 0;
        Goal = m_phases.Count;
        StartCurrentPhase();
    }

    protected override void OnStop()
    {
        if (CurrentPhase != null)
        {
            CurrentPhase.Mission.CompletedEvent -= HandlePhaseCompleted;
            CurrentPhase.Mission.Stop();
        }
    }

    protected override void OnPause()
    {
        CurrentPhase.Mission.Pause();
    }

    protected override void OnResume()
    {
        CurrentPhase.Mission.Resume();
    }

    public override void Update(float deltaTime)
    {
        if (!IsStarted || IsPaused || IsCompleted)
        {
            return;
        }

        CurrentPhase.Mission.Update(deltaTime);
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }

    private void StartCurrentPhase()
    {
        CurrentPhase.Mission.CompletedEvent += HandlePhaseCompleted;
        CurrentPhase.Mission.Start();
    }

    private void HandlePhaseCompleted(object sender, MissionCompletedEventArgs e)
    {
        // This unhooks before the index moves, because afterwards CurrentPhase names the next
        // mission. With three phases, the first two completions move the index to 1 and then 2;
        // the third only brings progress to 3.
        CurrentPhase.Mission.CompletedEvent -= HandlePhaseCompleted;
        CurrentProgress++;
        if (m_currentIndex < m_phases.Count - 1)
        {
            m_currentIndex++;
            StartCurrentPhase();
        }
        CheckProgress();
    }
}
