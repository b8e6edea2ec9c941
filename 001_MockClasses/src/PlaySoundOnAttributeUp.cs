/*
 * Plays a clip each time LevelControl raises its attribute-points event. Start takes LevelControl
 * and SoundPlayer from SpheroApp and subscribes, and OnDestroy removes the handler only if Start
 * got that far.
 */
using UnityEngine;

/// <summary>
/// Plays a sound when an attribute is changed
/// 
/// Subscribe to AttributePointsChangedEvent
/// </summary>
public class PlaySoundOnAttributeUp : MonoBehaviour
{
	[SerializeField] private AudioClip m_soundClip;
	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;
	
	private LevelControl LevelControl { get; set; }
	private SoundPlayer SoundPlayer { get; set; }
	
	private void Start()
	{
		LevelControl = SingletonBehaviour<SpheroApp>.Instance.LevelControl;
		SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;
		LevelControl.AttributePointsChangedEvent += HandleAttributePointsChangedEvent;
	}
	
	private void HandleAttributePointsChangedEvent(object sender, AttributePointsChangedEventArgs e)
	{
		// An unassigned clip makes every event a silent no-op.
		if (m_soundClip != null)
		{
			SoundPlayer.PlaySound(m_soundClip, m_volume, m_pitch);
		}
	}
	
	private void OnDestroy()
	{
		if (LevelControl != null)
		{
			LevelControl.AttributePointsChangedEvent -= HandleAttributePointsChangedEvent;
		}
	}
}
