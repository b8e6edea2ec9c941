using System.Collections;
using UnityEngine;

/// <summary>
/// Attach to top game object. Links up to a tuorial so
/// that the challenge control doesn't give away a mission
/// during a tutorial if specified.
/// </summary>
public class ChallengeIntervalStart
	: MonoBehaviour
{
	private MissionControl m_challengeControl;
	[SerializeField]
	private Tutorial m_startAfterTutorial;
	private TutorialController m_tutorialController;
	private bool m_registeredHandler;

	[SerializeField]
	private float m_delayAfterTutorial = 10;

	#region MonoBehaviour

	/// <summary>
	/// Challenges start at once only if none has started and the tutorial is viewed or unset;
	/// otherwise they wait for the tutorial to end.
	/// </summary>
	private void Start()
	{
		m_tutorialController = TutorialController.Instance;

		m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
		GameUtils.EditorAssert(m_challengeControl != null, "Cannot find ChallengeControl");

		if (m_challengeControl != null)
		{
			if (ShouldStartRightAway())
			{
				m_challengeControl.StartReceivingChallenges();
			}
			else
			{
				// With no tutorial assigned this registers nothing, so if a challenge had already
				// started this component never calls StartReceivingChallenges.
				RegisterTutorialEventHandler();
			}
		}
	}

	private void OnDestroy()
	{
		UnregisterTutorialEventHandler();
	}

	#endregion

	private void RegisterTutorialEventHandler()
	{
		if (m_startAfterTutorial != null)
		{
			m_registeredHandler = true;
			m_startAfterTutorial.OnTutorialEnded += HandleOnTutorialEnded;
		}
	}

	/// <summary>
	/// Both completed and skipped tutorials start the countdown; unsubscribing first keeps a
	/// repeated end event from starting a second coroutine.
	/// </summary>
	private void HandleOnTutorialEnded(Tutorial tutorial, bool completed)
	{
		UnregisterTutorialEventHandler();

		StartCoroutine(DelayedStart(m_delayAfterTutorial));
	}

	/// <summary>
	/// With the default of 10, challenges are offered 10 seconds after the tutorial ends; the wait
	/// is stopped if this object is destroyed or deactivated.
	/// </summary>
	private IEnumerator DelayedStart(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		m_challengeControl.StartReceivingChallenges();
	}

	/// <summary>
	/// The flag makes this safe to call from OnDestroy even when nothing was registered.
	/// </summary>
	private void UnregisterTutorialEventHandler()
	{
		if (m_startAfterTutorial != null && m_registeredHandler)
		{
			m_registeredHandler = false;
			m_startAfterTutorial.OnTutorialEnded -= HandleOnTutorialEnded;
		}
	}


	/// <summary>
	/// Checks whether we should delay the start of the mission until
	/// after the tutorial.
	/// </summary>
	private bool ShouldStartRightAway()
	{
		return m_challengeControl != null && (!m_challengeControl.HasStartedChallenge && TutorialIsViewed());
	}

	private bool TutorialIsViewed()
	{
		return m_startAfterTutorial == null || m_tutorialController.TutorialHasBeenViewed(m_startAfterTutorial);
	}

}
