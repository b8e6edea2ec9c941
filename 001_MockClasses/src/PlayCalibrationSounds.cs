/*
 * Plays a one-shot clip when DriveControl reports that calibration has started, then loops a
 * second clip until calibration ends, when an end clip plays and the loop stops. Start takes
 * DriveControl and SoundPlayer from SpheroApp and subscribes. If SpheroApp is missing, nothing is
 * subscribed and OnDestroy skips the removal.
 */
using UnityEngine;

/// <summary>
/// Plays a sound when calibration starts
/// </summary>
public class PlayCalibrationSounds : MonoBehaviour
{
    [SerializeField] private AudioClip m_calibrationStartedSound;
    [SerializeField] private AudioClip m_calibrationEndedSound;
    [SerializeField] private AudioClip m_calibratingSound;

    [SerializeField] private float m_volume = 1f;
    [SerializeField] private float m_pitch = 1f;   
    
    private DriveControl DriveControl { get; set; }
    private SoundPlayer SoundPlayer { get; set; }

    /// <summary>
    /// Comes from SoundPlayer.GetAudioSource, which returns the AudioSource already on the
    /// listener's GameObject, the same component PlaySound uses. It stays null until a start event
    /// has run.
    /// </summary>
    private AudioSource CalibratingSource { get; set; }

    private void Start()
    {
        var app = SingletonBehaviour<SpheroApp>.Instance;
        if (app == null)
        {
            return;
        }
        DriveControl = app.DriveControl;
        SoundPlayer = app.SoundPlayer;
        DriveControl.CalibrationStartedEvent += HandleCalibrationStartedEvent;
        DriveControl.CalibrationEndedEvent += HandleCalibrationEndedEvent;
    }

    private void HandleCalibrationEndedEvent(object sender, CalibrationEventArgs e)
    {
        if (m_calibrationEndedSound != null)
        {
            SoundPlayer.PlaySound(m_calibrationEndedSound, m_volume, m_pitch);
        }
        // Still null when the start clip was unassigned, because the loop is only set up inside
        // that branch, so the stop step is skipped.
        if (CalibratingSource != null)
        {
            CalibratingSource.Stop();
            CalibratingSource.loop = false;
        }
    }

    private void HandleCalibrationStartedEvent(object sender, CalibrationEventArgs e)
    {
        if (m_calibrationStartedSound != null)
        {
            SoundPlayer.PlaySound(m_calibrationStartedSound, m_volume, m_pitch);
            CalibratingSource = SoundPlayer.GetAudioSource(m_volume, m_pitch);
            if (CalibratingSource != null)
            {
                CalibratingSource.clip = m_calibratingSound;
                CalibratingSource.loop = true;
                CalibratingSource.Play();
            }
        }
    }

    private void OnDestroy()
    {
        if (DriveControl != null)
        {
            DriveControl.CalibrationStartedEvent -= HandleCalibrationStartedEvent;
            DriveControl.CalibrationEndedEvent -= HandleCalibrationEndedEvent;
        }
    }
}
