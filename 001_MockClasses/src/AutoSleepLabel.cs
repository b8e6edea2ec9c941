/*
 * Shows the slider's auto-sleep delay in a sibling StringReplaceLabel, setting it at Start and
 * updating it on each slider change until destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class AutoSleepLabel : MonoBehaviour {

	private StringReplaceLabel m_label = null;

	[SerializeField]
	private AutoSleepSlider m_slider = null;

	private void Awake () { 
		m_label = GetComponent<StringReplaceLabel> ();
	}

	private void Start() {
		// The current value is applied first, so the label is correct even if the slider never
		// raises a change.
		SetDelay (m_slider.GetAutoSleepDelay ());
		RegisterEventHandlers ();
	}

	private void OnDestroy() {
		UnregisterEventHandlers ();
	}

	private void RegisterEventHandlers() {
		if (m_slider != null) {
			m_slider.OnSleepValueChanged += SetDelay;
		}
	}

	private void UnregisterEventHandlers() {
		m_slider.OnSleepValueChanged -= SetDelay;
	}

	private void SetDelay(int delayMs) {
		m_label.SetValue<int> (delayMs);
	}
}
