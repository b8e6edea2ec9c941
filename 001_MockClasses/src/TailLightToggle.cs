/*
 * Binds a checkbox to the robot's tail-light persistent option flag, bit value 8. Start reads the
 * flag into the checkbox and then listens for changes. Turning it on lights the back LED fully and
 * sets the flag. Turning it off while the flag is set clears the flag and turns the LED off one
 * second later; otherwise it turns the LED off at once.
 */
using System.Collections;
using UnityEngine;
using RennoVex;
using RennoVex.Internal.OptionFlags;
using RennoVex.Internal.Control;

public class TailLightToggle : MonoBehaviour 
{
	private const uint TailLightEnabledFlag = 8;

	private UIToggle m_checkbox;
	
	private ConfigurationControl m_configuration;
	
	private void Awake()
	{
		m_checkbox = GetComponent<UIToggle>();
	}
	
	private void Start()
	{
		SpheroApp spheroApp = SpheroApp.Instance;
		GameUtils.EditorAssert(spheroApp != null, "Cannot find SpheroApp");
		
		if(spheroApp == null)
		{
			return;
		}
		
		m_configuration = spheroApp.Sphero.ConfigurationControl;
		
		// Without a configuration, no change handler is added, so the checkbox has no effect.
		if(m_configuration == null)
		{
			return;
		}
		
		// The value is set before subscribing, so this initial sync cannot call
		// SetTailLightEnabled.
		m_checkbox.value = IsTailLightEnabled();
		
		EventDelegate.Add( m_checkbox.onChange, OnStateChange );
	}
	
	private void OnDestroy()
	{
		if(m_checkbox != null)
		{
			EventDelegate.Remove( m_checkbox.onChange , OnStateChange);
		}
	}
	
	private bool IsTailLightEnabled()
	{
		ulong flags = m_configuration.CurrentPersistentOptionFlags.LongValue;
		// For example, flags 0x0A give 0x0A & 8 = 8, so the light counts as enabled; flags 0x02
		// give 0.
		return (flags & TailLightEnabledFlag) != 0L;
	}
	
	private void SetTailLightEnabled(bool isEnabled)
	{
		
		if(isEnabled) {
			SpheroApp.Instance.DriveControl.SetBackLED(1f);
			m_configuration.PersistentTailLightEnabled = isEnabled;
		} else if (SpheroApp.Instance.Sphero.ConfigurationControl.CurrentPersistentOptionFlags.IsEnabled((PersistentOptionFlag)TailLightEnabledFlag)) {
			m_configuration.PersistentTailLightEnabled = isEnabled;
			// The flag is cleared at once, while the coroutine turns the LED off one second later.
			StartCoroutine(DelayTailTurnOff());
		} else {
			SpheroApp.Instance.DriveControl.SetBackLED(0f);
		}
	}

	IEnumerator DelayTailTurnOff() {
		yield return new WaitForSeconds(1.0f);
		SpheroApp.Instance.DriveControl.SetBackLED(0f);
	}

	private void OnStateChange()
	{
		SetTailLightEnabled(m_checkbox.value);
	}
}
