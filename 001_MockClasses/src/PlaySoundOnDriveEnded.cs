/*
 * Plays a clip each time DriveControl reports that driving ended, skipping it under tilt control.
 * It subscribes in Start only when SpheroApp exists and unsubscribes in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Also maps to Drive Stopped
/// </summary>
public class PlaySoundOnDriveEnded : MonoBehaviour
{
	[SerializeField] private AudioClip m_soundClip;
	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;
	
	private DriveControl DriveControl { get; set; }
	private SoundPlayer SoundPlayer { get; set; }
	
	private void Start()
	{
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app == null)
		{
			return;
		}
		DriveControl = app.DriveControl;
		SoundPlayer = app.SoundPlayer;
		DriveControl.DriveEnded += HandleDriveEndedEvent;
	}
	
	private void HandleDriveEndedEvent(object sender, DriveEventArgs e)
	{
		// The clip check and the tilt check both run on every event, and an unassigned clip makes
		// every event silent.
		if (m_soundClip != null && SingletonBehaviour<SpheroApp>.Instance.SettingsControl.DriveControlType != DriveControlType.TILT)
		{
			SoundPlayer.PlaySound(m_soundClip, m_volume, m_pitch);
		}
	}
	
	private void OnDestroy()
	{
		if (DriveControl != null)
		{
			DriveControl.DriveEnded -= HandleDriveEndedEvent;
		}
	}
}
