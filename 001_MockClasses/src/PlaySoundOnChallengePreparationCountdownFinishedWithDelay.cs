/*
 * Waits m_delay seconds after the linked ChallengePreparationUI finishes its countdown, then plays
 * a localized clip. Awake subscribes, so the UI reference must be assigned in the inspector before
 * Awake runs. SoundPlayer is looked up again on each event.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlaySoundOnChallengePreparationCountdownFinishedWithDelay : MonoBehaviour
{

    [SerializeField] private LocalizedAudioClip m_soundClip;
    [SerializeField] ChallengePreparationUI _challengePreparation;
    [SerializeField] private float m_volume = 1f;
    [SerializeField] private float m_pitch = 1f;
    [SerializeField] private float m_delay = 0.3f;

    private SoundPlayer SoundPlayer { get; set; }

    private void Awake()
    {
        _challengePreparation.OnCountdownFinished += HandleOnCountdownFinished;
    }

    private void HandleOnCountdownFinished(object sender, EventArgs e)
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app == null)
        {
            return;
        }

        SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;

        // Each event starts its own coroutine, so two countdowns within the delay play the clip
        // twice. A coroutine stops if this object is destroyed or deactivated first.
        StartCoroutine(PlaySoundClip());
    }

    private IEnumerator PlaySoundClip()
    {
        yield return new WaitForSeconds(m_delay);
        m_soundClip.PlayAudioClip(SoundPlayer, m_volume, m_pitch);
    }

    private void OnDestroy()
    {
        if (_challengePreparation != null)
        {
            _challengePreparation.OnCountdownFinished -= HandleOnCountdownFinished;
        }
    }
}
