using UnityEngine;

/// <summary>
/// Basically just a facade to mission events to to make access easier
/// on the UI.
/// </summary>
public class ChallengeFailedListener
	: SingletonBehaviour<ChallengeFailedListener>
{
	private MissionControl m_challengeControl;
	private UIStateManager m_stateManager;
	
	[SerializeField]
	private UIStateManager.States m_stateToSwitchTo = UIStateManager.States.ChallengeFail;
	[SerializeField]
	private bool m_immediate = false;

	/// <summary>
	/// Gets the last mission or challenge that was failed.
	/// </summary>
	public Mission Challenge { get; private set; }

	/// <summary>
	/// Gets the last string generated in the reason for failure.
	/// </summary>
	public string FailureReason { get; private set; }

	/// <summary>
	/// Gets the icon that should be representative of the failure reason.
	/// </summary>
	public MissionIconId FailureReasonIcon { get; private set; }

	#region MonoBehaviour

	/// <summary>
	/// MissionControl is looked up in Start rather than Awake, so subscription happens only once
	/// every object has had its Awake; a failure raised before this Start is not captured.
	/// </summary>
	private void Start()
	{
		m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
		m_stateManager = SingletonBehaviour<UIStateManager>.Instance;

		RegisterEventHandlers();
	}
	
	/// <summary>
	/// Handlers are removed after the base teardown; the null check keeps this harmless if Start
	/// never ran.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		UnregisterEventHandlers();
	}

	#endregion

	private void RegisterEventHandlers()
	{
		if (m_challengeControl != null)
		{
			m_challengeControl.ChallengeHasFailed += OnChallengeFailed;
		}
	}

	private void UnregisterEventHandlers()
	{
		if (m_challengeControl != null)
		{
			m_challengeControl.ChallengeHasFailed -= OnChallengeFailed;
		}
	}

	#region Callbacks

	/// <summary>
	/// Call this to change the UI to the failure state.
	/// </summary>
	public void ChallengeFailed()
	{
		m_stateManager.ChangeState(m_stateToSwitchTo, m_immediate);
	}

	/// <summary>
	/// The failure details are stored before the state change so that screens built by the new UI
	/// state can read Challenge, FailureReason and FailureReasonIcon in their own Start.
	/// </summary>
	private void OnChallengeFailed(object sender, MissionFailedEventArgs e)
	{
		Challenge = e.Mission;
		FailureReason = e.Message;
		FailureReasonIcon = e.Icon;

		ChallengeFailed();
	}
	#endregion
}
