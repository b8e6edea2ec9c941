/*
 * Keeps a label showing the Description of the challenge held by a serialized ChallengePauseUI:
 * Start copies the current challenge and subscribes to OnChallengeChanged, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class ChallengePauseDescription : MonoBehaviour
{
    private StringReplaceLabel m_label;
    [SerializeField]
    private ChallengePauseUI m_pauseUi;

    private Mission m_challenge;

    private void Awake()
    {
        m_label = GetComponent<StringReplaceLabel>();
    }

    private void Start()
    {
        // Without a pause UI the label keeps whatever text it started with.
        if (m_pauseUi != null)
        {
            SetChallenge(m_pauseUi.Challenge);
            m_pauseUi.OnChallengeChanged += HandleChallengeChanged;
        }
    }

    private void OnDestroy()
    {
        if (m_pauseUi != null)
        {
            m_pauseUi.OnChallengeChanged -= HandleChallengeChanged;
        }
        SetChallenge(null);
    }

    private void SetChallenge(Mission challenge)
    {
        // A null challenge is stored but leaves the previous text on the label, so switching to no
        // challenge does not blank it.
        if (challenge != null)
        {
            SetText(challenge.Description);
        }

        this.m_challenge = challenge;
    }

    private void SetText(string shortDescription)
    {
        m_label.SetValue(shortDescription);
    }

    void HandleChallengeChanged (object sender, ChallengePauseUI.ChallengeChangedEventArgs e)
    {
        SetChallenge(e.Challenge);
    }
}
