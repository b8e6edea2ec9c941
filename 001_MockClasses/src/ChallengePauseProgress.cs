/*
 * Sets the slider once at start to the progress of MissionControl's challenge view monitor; it
 * never updates afterwards.
 */
using UnityEngine;

public class ChallengePauseProgress
	: MonoBehaviour
{
	[SerializeField]
	private UISlider m_slider;

	#region MonoBehaviour

	private void Start()
	{
		var missionControl = LazySingletonBehaviour<MissionControl>.Instance;
		if (missionControl != null)
		{
			m_slider.sliderValue = missionControl.ChallengeViewMonitor.Progress;
		}
	}

	#endregion
}
