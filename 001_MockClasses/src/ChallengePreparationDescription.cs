/*
 * Sets a label to the description of the mission held by a serialized ChallengePreparationUI, in
 * Start and on each OnChallengeChanged event; epic missions show their first phase's mission
 * description instead.
 */
using UnityEngine;

public class ChallengePreparationDescription : MonoBehaviour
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
        // A null mission leaves the previous description on the label.
        if (challenge != null)
        {
            if (challenge.IsEpic)
            {
                // If IsEpic is true but the mission is not an EpicMission, the cast yields null
                // and the label is left unchanged.
                SetEpicDescription(challenge as EpicMission);
            }
            else
            {
                m_label.SetValue(challenge.Description);
            }
        }
    }

    private void SetEpicDescription(EpicMission epic)
    {
        if (epic != null)
        {
            m_label.SetValue(epic.FirstPhase.Mission.Description);
        }
    }

    private void HandleChallengeChanged(object sender, ChallengePreparationUI.MissionChangedEventArgs args)
    {
        ConfigureToChallenge(args.Mission);
    }
}
