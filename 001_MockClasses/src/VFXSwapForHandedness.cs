/*
 * Keeps exactly one of two effect objects active to match the user's handedness setting, and swaps
 * them when the setting changes.
 */
using UnityEngine;

public class VFXSwapForHandedness : MonoBehaviour 
{
	[SerializeField]
	private GameObject _leftHandedVfx;
	[SerializeField]
	private GameObject _rightHandedVfx;

	private SettingsControl m_settingsControl;

	/// <summary>
	/// Subscribes in Awake so a change is caught from the start; Start then applies the current
	/// value once.
	/// </summary>
	private void Awake()
	{
		m_settingsControl = SingletonBehaviour<SpheroApp>.Instance.SettingsControl;

		//Attach Handler to listen for toggling handedness
		if(m_settingsControl != null)
			m_settingsControl.HandednessChanged += HandleHandednessChanged;
	}

	private void Start()
	{
		EvaluateVFX(m_settingsControl.IsRightHanded);
	}

	/// <summary>
	/// Unsubscribes so the settings object no longer calls into a destroyed component.
	/// </summary>
	private void OnDestroy()
	{
		if(m_settingsControl != null)
			m_settingsControl.HandednessChanged -= HandleHandednessChanged;
	}

	private void HandleHandednessChanged(object sender, SettingsControl.HandednessChangedEventArgs e)
	{
		EvaluateVFX(e.IsRightHanded);
	}

	/// <summary>
	/// True activates the right-handed object and deactivates the left one; false does the reverse.
	/// </summary>
	private void EvaluateVFX(bool isRightHanded)
	{
		if (isRightHanded)
			EnableVFXForRightHandedness();
		else
			EnableVFXForLeftHandedness();
	}

	private void EnableVFXForRightHandedness()
	{
		_leftHandedVfx.SetActive(false);
		_rightHandedVfx.SetActive(true);
	}

	private void EnableVFXForLeftHandedness()
	{
		_leftHandedVfx.SetActive(true);
		_rightHandedVfx.SetActive(false);
	}
}
