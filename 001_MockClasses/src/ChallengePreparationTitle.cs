/*
 * Shows the name of the mission held by a serialized ChallengePreparationUI on a required label,
 * set in Start and on each OnChallengeChanged event, with epic missions showing their first
 * phase's mission name.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class ChallengePreparationTitle : MonoBehaviour
{
    private StringReplaceLabel m_label;
    [SerializeField]
    private ChallengePreparationUI m_challengePreparationUi;

    private void Awake()
    {
        m_label = GetComponent<StringReplaceLabel>();
    }

    private void Start()
    {
        // The preparation UI must be assigned, as Start and OnDestroy use it without a null check.
        ConfigureToChallenge(m_challengePreparationUi.Mission);
        m_challengePreparationUi.OnChallengeChanged += HandleChallengeChanged;
    }

    private void OnDestroy()
    {
        m_challengePreparationUi.OnChallengeChanged -= HandleChallengeChanged;
    }

    private void ConfigureToChallenge(Mission challenge)
    {
        // A null mission leaves the previous name on the label.
        if (challenge != null)
        {
            if (challenge.IsEpic)
            {
                // A mission flagged epic that is not an EpicMission casts to null, and the name is
                // then left unchanged.
                SetEpicName(challenge as EpicMission);
            }
            else
            {
                m_label.SetValue(challenge.Name);
            }
        }
    }

    private void SetEpicName(EpicMission epic)
    {
        if (epic != null)
        {
            m_label.SetValue(epic.FirstPhase.Mission.Name);
        }
    }

    private void HandleChallengeChanged(object sender, ChallengePreparationUI.MissionChangedEventArgs args)
    {
        ConfigureToChallenge(args.Mission);
    }
}
