/*
 * Fills a palette button with the challenge at m_index in MissionControl's available list, showing
 * its icon, name and epic badge, and enables the button. When the list is missing or too short,
 * the button is disabled and its icon cleared. Clicking raises ChallengeViewedEvent with the
 * assigned challenge, and ToggleIfHasChallenge lets a row of these buttons mark the one holding a
 * given challenge. Components are gathered in Awake, and the list is read once in Start.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PaletteButton))]
public class ChallengeButton : MonoBehaviour
{
    public event System.Action<Mission> ChallengeViewedEvent;

    public bool IsToggled
    {
        get { return m_toggle.IsToggled; }
        set { m_toggle.IsToggled = value; }
    }

    /// <summary>
    /// Zero-based slot in the available list; a value of 2 needs at least three challenges.
    /// </summary>
    [SerializeField]
    private int m_index = 0;
    private UILabel m_label;

    private MissionControl m_challengeControl;
    private Mission m_challenge;
    private ChallengeIconSprite m_sprite;
    private PaletteButton m_button;
    private UIToggleButton m_toggle;
    private EpicMissionBadge m_epicBadge;

    private void Awake()
    {
        if (m_label == null)
        {
            m_label = GetComponentInChildren<UILabel>();
        }

        m_sprite = GetComponentInChildren<ChallengeIconSprite>();
        m_epicBadge = GetComponentInChildren<EpicMissionBadge>();
        m_button = GetComponent<PaletteButton>();
        m_toggle = GetComponent<UIToggleButton>();
    }

    private void Start()
    {
        if (m_label != null)
        {
            m_label.text = string.Empty;
        }

        m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
        FillChallenges();
    }

    private void FillChallenges()
    {
        if (m_challengeControl == null)
        {
            return;
        }

        List<Mission> challenges = m_challengeControl.AvailableChallenges;
        // For example, with two challenges and m_index 2, the button is hidden.
        if (challenges != null && challenges.Count > m_index)
        {
            ShowButton(challenges);
        }
        else
        {
            HideButton();
        }
    }

    private void ShowButton(List<Mission> challenges)
    {
        m_challenge = challenges[m_index];
        ShowIcon();
        ShowLabel();
        ShowEpicBadge();
        SetEnabled(true);
    }

    private void ShowIcon()
    {
        if (m_sprite != null)
        {
            m_sprite.DrawIcon(m_challenge.Icon);
        }
    }

    private void ShowLabel()
    {
        if (m_label != null)
        {
            m_label.text = m_challenge.Name;
        }
    }

    private void ShowEpicBadge()
    {
        if (m_epicBadge != null)
        {
            m_epicBadge.ShowForMission(m_challenge);
        }
    }

    private void SetEnabled(bool enabled)
    {
        if (m_button != null)
        {
            m_button.IsEnabled = enabled;
        }
    }

    private void HideButton()
    {
        SetEnabled(false);
        // Drawing the None icon clears any icon left from an earlier fill.
        m_sprite.DrawIcon(MissionIconId.None);

        if (m_epicBadge != null)
        {
            m_epicBadge.SetVisible(false);
        }
    }

    private void OnClick()
    {
        OnChallengeViewedEvent();
    }

    private void OnChallengeViewedEvent()
    {
        // m_challenge is null if the button was never filled, so subscribers can receive null.
        if (ChallengeViewedEvent != null)
        {
            ChallengeViewedEvent(m_challenge);
        }
    }

    public void ToggleIfHasChallenge(Mission challenge)
    {
        // Disabled buttons keep their current toggle state; enabled ones toggle on only when the
        // given challenge equals their own.
        if (m_button.IsEnabled)
        {
            IsToggled = (challenge == m_challenge);
        }
    }
}
