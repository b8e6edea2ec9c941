/*
 * Plays a localized clip through SpheroApp's SoundPlayer the first time the robot provider reports
 * any robot state change, whatever the robot or the states. Start subscribes and OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using RennoVex;

namespace Behaviours
{
	public class PlaySoundOnSpheroFound : MonoBehaviour
	{

		[SerializeField] private LocalizedAudioClip _audioClip;
		private RobotProvider m_provider;
		/// <summary>
		/// Set only after the clip has played, so a change that arrives while SpheroApp is absent
		/// leaves it false, and a later change can still play the clip.
		/// </summary>
		private bool _hasBeenPlayed = false;
		[SerializeField] private float m_volume = 1f;
		[SerializeField] private float m_pitch = 1f;

		private void Start()
		{
			m_provider = RobotProvider.Instance;
			m_provider.RobotChangedState += HandleConnectionStatusEvent;
		}

		private void OnDestroy()
		{
			if (m_provider != null)
			{
				m_provider.RobotChangedState -= HandleConnectionStatusEvent;
			}
		}

		private void HandleConnectionStatusEvent(Robot robot, RobotState oldState, RobotState newState)
		{
			if (!_hasBeenPlayed)
			{
				var app = SingletonBehaviour<SpheroApp>.Instance;
				if (app == null)
				{
					return;
				}

				SoundPlayer m_soundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;

				_audioClip.PlayAudioClip(m_soundPlayer, m_volume, m_pitch);
				_hasBeenPlayed = true;
			}
		}
	}
}
