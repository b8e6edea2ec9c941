/*
 * Holds the main joystick while the UI is in the Driving state. It requests the joystick on Start,
 * follows UI state changes, and gives it back on destroy.
 */
using UnityEngine;

public class RequestMainJoystick : MonoBehaviour {

	/// <summary>
	/// Records whether this object holds a request, so requests and releases stay paired and
	/// repeated state changes never request or release twice.
	/// </summary>
	private bool m_joystickRequested;

	private MainJoystick m_joystick;

	void Start() 
	{
		m_joystick = MainJoystick.Instance;
		RequestJoystick ();
		UIStateManager.Instance.OnStateChanged += HandleOnStateChanged;
	}

	/// <summary>
	/// The joystick is held only in the Driving state and is released in every other state.
	/// </summary>
	void HandleOnStateChanged (UIStateManager.States newState, UIStateManager.States oldState)
	{
		if (newState == UIStateManager.States.Driving) {
			RequestJoystick ();
		} else {
			RelinquishJoystick();
		}
	}

	void RequestJoystick()
	{
		if (m_joystick == null || m_joystickRequested) {
			return;
		}

		m_joystick.RequestJoystick();
		m_joystickRequested = true;
	}

	void RelinquishJoystick()
	{
		if (m_joystick == null || !m_joystickRequested) {
			return;
		}

		m_joystick.RelinquishJoystick();
		m_joystickRequested = false;
	}

	void OnDestroy ()
	{
		UIStateManager uiStateManager = UIStateManager.Instance;
		if (uiStateManager != null) {
			UIStateManager.Instance.OnStateChanged -= HandleOnStateChanged;
		}
		RelinquishJoystick ();
	}
}
