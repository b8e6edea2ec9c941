/*
 * Plays sounds for presses on the color wheel. A press plays a one-shot sound and starts a looping
 * drag sound on an audio source taken from the app's sound player. A release stops that loop and
 * plays a stop sound. Each clip is optional and is skipped when unset.
 */
using UnityEngine;

/// <summary>
/// This very special class lets us treat the ColorSelection class as a button,
/// so that we can track presses and releases to determine sound playing.
/// </summary>
public class ColorSelectSound : MonoBehaviour
{
    [SerializeField]
    AudioClip m_pressSound;
    [SerializeField]
    AudioClip m_draggingSound;
    [SerializeField]
    AudioClip m_stopSound;
    
    [SerializeField]
    float m_volume = 1.0f;
    [SerializeField]
    float m_pitch = 1.0f;
    
    AudioSource ColorAudioSource { get; set; }

    SoundPlayer SoundPlayer { get; set; }

    
    private void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        if( app == null )
        {
            return;
        }
        
        // The sound player is only fetched when the app exists.
        SoundPlayer = app.SoundPlayer;
    }
    
    void OnPress( bool isDown )
    {
        if( isDown )
        {
            if( m_pressSound != null )
            {
                SoundPlayer.PlaySound( m_pressSound, m_volume, m_pitch );
            }
            
            if( m_draggingSound != null )
            {
                // Each press takes an audio source from the player, and it keeps looping the drag
                // clip until the release.
                ColorAudioSource = SoundPlayer.GetAudioSource( m_volume, m_pitch );
                if( ColorAudioSource != null )
                {
                    ColorAudioSource.loop = true;
                    ColorAudioSource.clip = m_draggingSound;
                    ColorAudioSource.Play();
                }
            }
        }
        else
        {
            // The release only stops the source and clears its loop flag; the reference stays set
            // until the next press replaces it.
            if( ColorAudioSource != null )
            {
                ColorAudioSource.Stop();
                ColorAudioSource.loop = false;
            }
            
            if( m_stopSound != null )
            {
                SoundPlayer.PlaySound( m_stopSound, m_volume, m_pitch );
            }
        }
    }
}
