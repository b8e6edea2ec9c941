/*
 * Gates availability on a set of mission ids. Each id has a minimum completion level, which is
 * checked against the completion recorder on every evaluation.
 */
using System.Collections.Generic;

/// <summary>
/// Available once every required mission has been completed up to its required level.
/// </summary>
public class MultipleMissionAvailabilityEvaluator : IAvailabilityEvaluator
{
    private readonly Dictionary<string, int> m_requirements = new Dictionary<string, int>();

    public bool IsAvailable { get; private set; }

    public void AddRequirement(string id, int completionLevel)
    {
        // A repeated id replaces its earlier level rather than adding a second requirement.
        m_requirements[id] = completionLevel;
    }

    public void EvaluateAvailability(IMissionCompletionRecorder recorder, string id, int currentLevel)
    {
        // This starts out available and is cleared by any shortfall, so with no requirements it
        // stays true.
        IsAvailable = true;
        foreach (var requirement in m_requirements)
        {
            if (recorder.GetChallengeCompletionLevel(requirement.Key) < requirement.Value)
            {
                IsAvailable = false;
            }
        }
    }
}
