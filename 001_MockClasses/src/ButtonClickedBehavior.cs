/*
 * Turns clicks into a ClickedEvent and provides two back-button behaviours that listen to it. Each
 * behaviour is subscribed only while its component is enabled, and callers such as
 * BackButtonStateManager switch them through SetEnabled by BackButtonState.
 * CancelChallengeOnClickedEvent pauses the current mission or supply drop mission and asks for
 * confirmation in a dialog; LoadLevelOnClickedEvent loads a configured scene.
 */
using UnityEngine;

public class ButtonClickedBehaviour : MonoBehaviour
{
	public delegate void ClickedEventHandler();
	public event ClickedEventHandler ClickedEvent;

	void OnClick()
	{
		// Raised only when there are subscribers; if no behaviour is enabled, a click does
		// nothing.
		if (ClickedEvent != null)
			ClickedEvent();
	}
}

// canonical example of an IBackOutable
[RequireComponent(typeof(ButtonClickedBehaviour))]
public class CancelChallengeOnClickedEvent : MonoBehaviour, IBackOutable
{
	private ButtonClickedBehaviour m_clickedSender;

	[SerializeField]
	private string m_missionAbortedKey;

	[SerializeField]
	private string m_confirmMissionCanceledKey;

	[SerializeField]
	private string m_confirmSupplyDropCancelledKey;
	[SerializeField]
	private Dialog m_dialogPrefab;

	public BackButtonState State { get { return BackButtonState.CancelChallenge; } }

	void Awake()
	{
		m_clickedSender = GetComponent<ButtonClickedBehaviour>();
	}

	void OnEnable()
	{
		// Pairing this with OnDisable means SetEnabled(false) also stops the handler from
		// receiving clicks.
		m_clickedSender.ClickedEvent += HandleClickedEvent;
	}

	void OnDisable()
	{
		m_clickedSender.ClickedEvent -= HandleClickedEvent;
	}

	#region IBackOutable implementation

	public void SetEnabled(bool yes)
	{
		enabled = yes;
	}

	#endregion

	void HandleClickedEvent ()
	{
		// A current mission from MissionControl wins over a supply drop mission; if neither exists
		// the click is ignored.
		MissionControl mc = LazySingletonBehaviour<MissionControl>.Instance;
		if (mc != null)
		{
			Mission mission = mc.CurrentMission;
			if (mission != null)
			{
				DialogHelper(mission, m_confirmMissionCanceledKey);
				return;
			}
		}
		
		SupplyDrop drop = SupplyDrop.Instance;
		if (drop != null)
		{
			Mission mission = drop.Mission;
			if (mission != null)
			{
				DialogHelper(mission, m_confirmSupplyDropCancelledKey);
				return;
			}
		}
	}
	
	void DialogHelper(Mission mission, string descriptionKey)
	{
		mission.Pause();
		m_dialogPrefab.Show(new Dialog.Configuration {
			DescriptionKey = descriptionKey,
			DialogDismissedDelegateHandler =  delegate(Dialog.Result result) {
				// Cancel resumes the paused mission; any other result fails it with the aborted
				// message key and the Abandoned icon.
				if (result == Dialog.Result.Cancel)
				{
					mission.Resume();
				}
				else
				{
					mission.FailChallenge(m_missionAbortedKey, MissionIconId.Abandoned);
				}
			}
		});
	}

}

// canonical example of an IBackOutable
[RequireComponent(typeof(ButtonClickedBehaviour))]
public class LoadLevelOnClickedEvent : MonoBehaviour, IBackOutable
{
	[SerializeField]
	private string m_levelToLoad;

	private ButtonClickedBehaviour m_clickedSender;

	public BackButtonState State { get { return BackButtonState.LoadLevel; } }

	void Awake()
	{
		m_clickedSender = GetComponent<ButtonClickedBehaviour>();
	}

	void OnEnable()
	{
		m_clickedSender.ClickedEvent += HandleClickedEvent;
	}

	void OnDisable()
	{
		m_clickedSender.ClickedEvent -= HandleClickedEvent;
	}

	#region IBackOutable implementation

	public void SetEnabled(bool yes)
	{
		enabled = yes;
	}

	#endregion

	void HandleClickedEvent ()
	{
		// An empty or unset level name makes the click a no-op.
		if (string.IsNullOrEmpty(m_levelToLoad))
			return;

		Application.LoadLevel(m_levelToLoad);
	}

}
