using UnityEngine;

/// <summary>
/// Add so that child components pop up when HandleFailedEvent happens and Mission
/// ends in failure.
/// </summary>
public class ChallengeFailedPanel
	: MonoBehaviour
{
	private MissionControl m_challengeControl;

	private ShowHideRoot m_showHideRoot;
	private FailedDismissButton m_button;

	#region MonoBehaviour

	/// <summary>
	/// Start assumes MissionControl exists and a FailedDismissButton is among the children; a
	/// missing button is logged and then throws on the subscription below.
	/// </summary>
	private void Start()
	{
		m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
		m_challengeControl.ChallengeHasFailed += HandleFailedEvent;

		m_showHideRoot = GetComponent<ShowHideRoot>();

		m_button = GetComponentInChildren<FailedDismissButton>();
		if (m_button == null)
		{
			DebugLogManager.LogError("Dismiss Button is null!", DebugLogManager.Category.UI);
		}
		m_button.DismissEvent += HandleDismissEvent;
	}

	void OnDestroy()
	{
		if (m_challengeControl != null)
		{
			m_challengeControl.ChallengeHasFailed -= HandleFailedEvent;
		}
		if (m_button != null)
		{
			m_button.DismissEvent -= HandleDismissEvent;
		}
	}

	#endregion
	
	/// <summary>
	/// Hiding alone does not resume play; challenges are offered again only because
	/// StartReceivingChallenges is called first.
	/// </summary>
	private void HandleDismissEvent()
	{
		// When we dismiss the failed label, then we should go back to receiving challenges again.
		m_challengeControl.StartReceivingChallenges();

		m_showHideRoot.Hide();
	}

	private void HandleFailedEvent(object sender, MissionFailedEventArgs e)
	{
        m_showHideRoot.Show();
	}
}
