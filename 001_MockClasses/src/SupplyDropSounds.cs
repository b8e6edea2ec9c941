/*
 * Plays the audio for a supply drop run by handling the SupplyDrop singleton's start, end and
 * treasure-found events. A start plays the start clip and launches a ping loop. The ping's clip
 * and interval depend on how close the player is to treasure. Each found treasure plays a clip for
 * its rarity at once, then a localized narration for cores or tricks after m_narrativeDelay. Every
 * plain clip goes through SpheroApp's SoundPlayer and is skipped when the app or the clip is
 * missing.
 */
using System.Collections;
using UnityEngine;

public class SupplyDropSounds : MonoBehaviour {

    [SerializeField]
    private AudioClip m_farSound;
    [SerializeField]
    private AudioClip m_warmSound;
    [SerializeField]
    private AudioClip m_hotSound;
    [SerializeField]
    private AudioClip m_burningSound;
    [SerializeField]
    private AudioClip m_commonLootSound;
    [SerializeField]
    private AudioClip m_uncommonLootSound;
    [SerializeField]
    private AudioClip m_rareLootSound;
    [SerializeField]
    private AudioClip m_epicLootSound;
    [SerializeField]
    private AudioClip m_dropCompleteSound;
    [SerializeField]
    private AudioClip m_dropStartSound;
    [SerializeField]
    private LocalizedAudioClip m_coresFoundAudio;
    [SerializeField]
    private LocalizedAudioClip m_trickFoundAudio;

    /// <summary>
    /// Ping intervals in seconds for each proximity band. With the defaults, pings speed up from
    /// every 3 s when far to every 1.5 s once treasure can be dug.
    /// </summary>
    [SerializeField]
    private float m_farFrequency = 3f;
    [SerializeField]
    private float m_warmFrequency = 2.5f;
    [SerializeField]
    private float m_hotFrequency = 2f;
    [SerializeField]
    private float m_burningFrequency = 1.5f;

    [SerializeField]
    private float m_narrativeDelay = 1.5f;

    private SpheroApp m_spheroApp;

    private SupplyDrop m_supplyDrop;
    private TreasureDistanceReporter m_distanceReporter;
    /// <summary>
    /// HandleGameStarted sets this and HandleGameEnded clears it. PingLoop reads it only after each
    /// wait, so the loop stops at the first check after the game ends.
    /// </summary>
    private bool m_supplyDropInProgress = false;

    void Start() {
        m_spheroApp = SpheroApp.Instance;
        m_supplyDrop = SupplyDrop.Instance;
        RegisterEventHandlers();
    }

    private void RegisterEventHandlers() {
        if (m_supplyDrop != null) {
            m_supplyDrop.OnGameStarted += HandleGameStarted;
            m_supplyDrop.OnGameEnded += HandleGameEnded;
            m_supplyDrop.OnTreasureFound += HandleOnTreasureFound;
        }
    }

    /// <summary>
    /// A rarity outside the four listed plays no loot clip, but the narration coroutine still
    /// starts.
    /// </summary>
    private void HandleOnTreasureFound(SupplyDropTreasure treasure) {

        // play and set the right sound file
        if (treasure.Rarity == TreasureGroupType.Common) {
            PlayAudioClip(m_commonLootSound);
        } else if (treasure.Rarity == TreasureGroupType.Uncommon) {
            PlayAudioClip(m_uncommonLootSound);
        } else if (treasure.Rarity == TreasureGroupType.Rare) {
            PlayAudioClip(m_rareLootSound);
        } else if (treasure.Rarity == TreasureGroupType.Epic) {
            PlayAudioClip(m_epicLootSound);
        }

        StartCoroutine(PlayNarrativeSound(treasure));
    }

    private IEnumerator PlayNarrativeSound(SupplyDropTreasure treasure) {
        yield return new WaitForSeconds(m_narrativeDelay);
        // Cores take precedence: a treasure with both cores and a trick name plays only the cores
        // narration, and one with neither plays nothing.
        if (m_spheroApp != null) {
            SoundPlayer sounds = m_spheroApp.SoundPlayer;
            // play narrative sound
            if (treasure.Cores > 0) {
                // play core found audio
                m_coresFoundAudio.PlayAudioClip(sounds);
            } else if (!string.IsNullOrEmpty(treasure.TrickName)) {
                // play trick found audio
                m_trickFoundAudio.PlayAudioClip(sounds);
            }
        }
    }

    private void PlayAudioClip(AudioClip clip) {
        if (clip != null && m_spheroApp != null) {
            m_spheroApp.SoundPlayer.PlaySound(clip);
        }
    }

    private void UnregisterEventHandlers() {
        if (m_supplyDrop != null) {
            m_supplyDrop.OnGameStarted -= HandleGameStarted;
            m_supplyDrop.OnGameEnded -= HandleGameEnded;
            m_supplyDrop.OnTreasureFound -= HandleOnTreasureFound;
        }
    }

    private void HandleGameStarted() {
        PlayAudioClip(m_dropStartSound);
        m_supplyDropInProgress = true;
        // PingLoop is a do-while, so at least one ping plays even if the game ends right after
        // starting.
        StartCoroutine(PingLoop());
    }

    private void HandleGameEnded(System.Collections.Generic.IEnumerable<SupplyDropTreasure> treasurelist) {
        m_supplyDropInProgress = false;
        PlayAudioClip(m_dropCompleteSound);
    }

    void OnDestroy() {
        UnregisterEventHandlers();
    }

    private IEnumerator PingLoop() {
        // The reporter is read once when the loop starts and reused for every ping.
        TreasureDistanceReporter distanceReporter = m_supplyDrop.TreasureDistanceReporter;

        do {
            // determine wait time until next ping
            float delay = 0;
            AudioClip clip = null;
            // CanDigForTreasure overrides the distance and selects the burning band. Otherwise a
            // normalized distance below 0.2 is hot and below 0.5 is warm. For example, 0.35 plays
            // the warm clip and waits m_warmFrequency seconds.
            float dist = distanceReporter.ComputeTreasureDistanceNormalized();
            if (distanceReporter.CanDigForTreasure()) {
                // burning sound
                delay = m_burningFrequency;
                clip = m_burningSound;
            } else if (dist < 0.2f) {
                // hot sound
                delay = m_hotFrequency;
                clip = m_hotSound;
            } else if (dist < 0.5f) {
                // warm sound
                delay = m_warmFrequency;
                clip = m_warmSound;
            } else {
                // far sound
                delay = m_farFrequency;
                clip = m_farSound;
            }
            // play sound
            PlayAudioClip(clip);
            yield return new WaitForSeconds(delay);
        } while (m_supplyDropInProgress);
    }
}
