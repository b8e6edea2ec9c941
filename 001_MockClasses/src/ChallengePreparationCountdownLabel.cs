/*
 * Shows a countdown from a serialized ChallengePreparationUI as whole seconds on a label and plays
 * a clip; the label starts empty in Start, then each OnCountdownTimeUpdated event rounds the time
 * up and writes it.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class ChallengePreparationCountdownLabel : MonoBehaviour
{
    [SerializeField]
    private ChallengePreparationUI m_preparationUi;
    [SerializeField]
    private AudioClip m_audioClip;

    private StringReplaceLabel m_label;
    /// <summary>
    /// -1 means no time has been shown yet; after an update it holds the last whole second shown.
    /// </summary>
    private int m_lastTime = -1;
    private SoundPlayer SoundPlayer { get; set; }

    private void Awake()
    {
        m_label = GetComponent<StringReplaceLabel>();
    }

    private void Start()
    {
        if (m_preparationUi != null)
        {
            m_preparationUi.OnCountdownTimeUpdated += OnCountdownTimeUpdated;
        }

        var app = SpheroApp.Instance;
        if (app != null)
        {
            SoundPlayer = SpheroApp.Instance.SoundPlayer;
        }

        m_label.SetValue(string.Empty);
    }

    private void OnDestroy()
    {
        if (m_preparationUi != null)
        {
            m_preparationUi.OnCountdownTimeUpdated -= OnCountdownTimeUpdated;
        }
    }

    private void SetToTime(float time)
    {
        // Ceil rounds up, so 2.3 seconds shows 3 while exactly 2.0 shows 2.
        var wholeSeconds = (int)Mathf.Ceil(time);
        // The clip plays only while m_lastTime is -1, as before the first update, and only if
        // Start found a SpheroApp instance to take the SoundPlayer from.
        if (SoundPlayer != null && m_lastTime == -1)
        {
            SoundPlayer.PlaySound(m_audioClip, 1f, 1f);
        }

        m_lastTime = wholeSeconds;
        m_label.SetValue(wholeSeconds);
    }

    private void OnCountdownTimeUpdated(object sender, ChallengePreparationUI.CountdownTimeUpdatedEventArgs args)
    {
        SetToTime(args.CountdownTime);
    }
}
