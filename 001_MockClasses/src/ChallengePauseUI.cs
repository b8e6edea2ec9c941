using System;
using UnityEngine;

/// <summary>
/// Encapsulates everything necessary to pause a current Challenge/Mission.
/// 
/// One quirk is that Challenge only gets extracted when retry/resume is called.
/// </summary>
public class ChallengePauseUI
	: MonoBehaviour
{
	public class ChallengeChangedEventArgs
		: EventArgs
	{
		public ChallengeChangedEventArgs(Mission challenge)
		{
			Challenge = challenge;
		}
		
		public Mission Challenge { get; private set; }
	}

	private Mission m_challenge;
	private MainJoystick m_mainJoystick;

	[SerializeField]
	private ShowPauseScreenChallengeParameters m_parametersView;

	public event EventHandler<ChallengeChangedEventArgs> OnChallengeChanged;


	#region Properties

	/// <summary>
	/// The event fires only on a real change, so assigning the same challenge again notifies
	/// nobody.
	/// </summary>
	public Mission Challenge
	{
		get { return m_challenge; }
		private set
		{
			if (m_challenge == value)
			{
				return;
			}
			m_challenge = value;

			if (OnChallengeChanged != null)
			{
				OnChallengeChanged(this, new ChallengeChangedEventArgs(m_challenge));
			}
		}
	}

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// While the pause screen is active the main joystick is released; OnDisable requests it back.
	/// </summary>
	void OnEnable()
	{
		m_mainJoystick = SingletonBehaviour<MainJoystick>.Instance;

		// Release control of the joystick
		if (m_mainJoystick != null)
		{
			m_mainJoystick.RelinquishJoystick();
		}
	}

	private void OnDisable()
	{
		// Grab back the joystick so we have control again.
		if (m_mainJoystick != null)
		{
            m_mainJoystick.RequestJoystick();
			// Cleared so a second disable does not request the joystick again.
			m_mainJoystick = null;
		}
	}

	#endregion

	/// <summary>
	/// Setup the UI with all of the neccessary information for the given challenge.
	/// </summary>
	/// <param name="challenge">Challenge to setup the UI with.</param>
	public void ShowForChallenge(Mission challenge)
	{
		ChallengePauseUI instance;

		// Instantiate only if another copy of this screen isn't activate
		if (gameObject.activeInHierarchy)
		{
			instance = this;
		}
		else
		{
			instance = (ChallengePauseUI) Instantiate(this);
		}

		instance.Challenge = challenge;
		// The challenge is paused before its parameters are drawn.
		instance.PauseChallenge(instance.Challenge);

		instance.DrawParameters(challenge);
	}

	/// <summary>
	/// Sets challenge parameters in the pause UI.
	/// </summary>
	/// <param name="challenge">Challenge to display.</param>
	private void DrawParameters(Mission challenge)
	{
		m_parametersView.ShowChallenge(challenge);
	}

	/// <summary>
	/// Call this to resume the current challenge. This will pull the currently
	/// displayed challenge from the UI.
	/// </summary>
	public void Resume()
    {
		DebugLogManager.LogInfo("ChallengePause resuming", DebugLogManager.Category.UI);

        ResumeChallenge(Challenge);
    }

	/// <summary>
	/// Call this to retry the current challenge. This will pull the currently
	/// displayed challenge from the UI.
	/// </summary>
	public void Retry()
	{
		RetryChallenge(m_challenge);
	}

	/// <summary>
	/// A challenge that refuses restart leaves the screen open; a null challenge just closes it.
	/// </summary>
	private void RetryChallenge(Mission challenge)
	{
		if (challenge != null && !challenge.CanRestart)
		{
			return;
		}

		if (challenge != null)
		{
			// Stop then Start restarts from scratch rather than resuming from the pause.
			challenge.Stop();
			challenge.Start();
		}

		Dismiss();
	}

	private void PauseChallenge(Mission challenge)
	{
		if (challenge != null)
		{
			challenge.Pause();
		}
    }

    private void ResumeChallenge(Mission challenge)
    {
        if (challenge != null)
        {
            DebugLogManager.LogInfo("Telling challenge to resume now.", DebugLogManager.Category.UI);
            challenge.Resume();
        }

        Dismiss();
    }

	/// <summary>
	/// Destroys current game object.
	/// </summary>
	private void Dismiss()
	{
		// Destroying the object also runs OnDisable, which returns the joystick.
		Destroy(gameObject);
	}
}
