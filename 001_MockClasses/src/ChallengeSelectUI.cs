using UnityEngine;

/// <summary>
/// The challenge select screen: the ChallengeButtons under it show the available challenges, and
/// the one viewed is toggled on, its parameters and story are shown, and it becomes the challenge
/// the preparation button prepares.
/// </summary>
public class ChallengeSelectUI : MonoBehaviour
{
    [SerializeField]
    private ChallengePreparationButton m_preparationButton;

    [SerializeField]
    private ShowSelectionScreenChallengeParameters m_parameters;

    [SerializeField]
    private ChallengeStoryDescriptionLabel m_storyLabel;

    private ChallengeButton[] m_buttons = new ChallengeButton[0];

    private void Start()
    {
        m_buttons = GetComponentsInChildren<ChallengeButton>();
        foreach (var button in m_buttons)
        {
            button.ChallengeViewedEvent += HandleChallengeViewed;
        }
    }

    private void OnDestroy()
    {
        foreach (var button in m_buttons)
        {
            button.ChallengeViewedEvent -= HandleChallengeViewed;
        }
    }

    private void HandleChallengeViewed(Mission challenge)
    {
        if (challenge == null)
        {
            return;
        }

        foreach (var button in m_buttons)
        {
            button.ToggleIfHasChallenge(challenge);
        }
        if (m_preparationButton != null)
        {
            m_preparationButton.Challenge = challenge;
        }
        if (m_parameters != null)
        {
            m_parameters.ShowChallenge(challenge);
        }
        if (m_storyLabel != null)
        {
            m_storyLabel.SetChallenge(challenge);
        }
    }
}
