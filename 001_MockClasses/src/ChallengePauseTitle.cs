/*
 * Mirrors the Name of the challenge held by a serialized ChallengePauseUI into a label, read once
 * in Start and then on each OnChallengeChanged event until OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class ChallengePauseTitle : MonoBehaviour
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
        // Only the stored challenge is cleared here; the label keeps its last text.
        SetChallenge(null);
    }

    private void SetChallenge(Mission challenge)
    {
        // A null challenge is stored but does not change the label's text.
        if (challenge != null)
        {
            SetText(challenge.Name);
        }

        this.m_challenge = challenge;
    }

    private void SetText(string name)
    {
        m_label.SetValue(name);
    }

    void HandleChallengeChanged (object sender, ChallengePauseUI.ChallengeChangedEventArgs e)
    {
        SetChallenge(e.Challenge);
    }
}
