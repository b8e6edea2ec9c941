/*
 * Runs an OrbBasic program on the app's device and ties the trick button's audio volume to drive
 * speed. Begin requires the app singleton, its device and its DriveControl, subscribes to the
 * drive start, driving and drive end events, then starts the program. Each start or driving event
 * sets the volume to the reported speed, and drive end sets it to zero. End stops the audio
 * source, then either aborts, when abortOnEnd is set, or only detaches the drive handlers and
 * leaves the program running. Abort stops the program, detaches the handlers and restores
 * stabilization with the tail light off.
 */
using UnityEngine;
using RennoVex;
using RennoVex.Language;
using RennoVex.Internal;
using RennoVex.Internal.Control;
using RennoVex.AsyncMessages;
using RennoVex.Internal.Macros;
using Tricks;

public class FartTrickRunnable : ITrickRunnable
{

    OrbBasicProgram m_program;
    bool m_abortOnEnd;
    /// <summary>
    /// Kept so UnregisterDriveEvents detaches from the same control that Begin subscribed to.
    /// </summary>
    DriveControl m_driveControl;

    public FartTrickRunnable(TextAsset runnable, bool abortOnEnd)
    {
        m_program = new OrbBasicProgram(runnable);
        m_abortOnEnd = abortOnEnd;
    }
    public bool AbortOnEnd
    {
        get
        {
            return m_abortOnEnd;
        }
    }

    public void Begin()
    {
        var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        if (spheroApp == null)
        {
            return;
        }

        var s = spheroApp.Sphero;
        if (s == null)
        {
            return;
        }

        var drive = spheroApp.DriveControl;
        if (drive == null)
        {
            return;
        }

        m_driveControl = drive;

        RegisterDriveEvents();

        m_orbBasicControl = s.OrbBasicControl;
        if (m_orbBasicControl == null)
        {
            return;
        }

        m_orbBasicControl.ExecuteProgram(m_program);
    }

    /// <summary>
    /// Prevents double subscription across repeated Begin calls and makes unregistering do nothing
    /// when Begin returned before subscribing.
    /// </summary>
    bool DriveEventsRegistered = false;

    void RegisterDriveEvents()
    {
        if (!DriveEventsRegistered)
        {
            DriveEventsRegistered = true;
            m_driveControl.DriveStarted += DriveStarted;
            m_driveControl.Driving += DriveChanged;
            m_driveControl.DriveEnded += DriveEnded;
        }
    }

    void UnregisterDriveEvents()
    {
        if (DriveEventsRegistered)
        {
            DriveEventsRegistered = false;
            m_driveControl.DriveStarted -= DriveStarted;
            m_driveControl.Driving -= DriveChanged;
            m_driveControl.DriveEnded -= DriveEnded;
        }
    }

    void DriveStarted(object sender, DriveEventArgs e)
    {
        // Speed is used as the volume unchanged, so a speed of 0.5 plays at half volume.
        TrickActivateButton.AudioSource.volume = e.Speed;
    }

    void DriveChanged(object sender, DriveEventArgs e)
    {
        TrickActivateButton.AudioSource.volume = e.Speed;
    }

    void DriveEnded(object sender, DriveEventArgs e)
    {
        TrickActivateButton.AudioSource.volume = 0;
    }

    OrbBasicControl m_orbBasicControl;

    public void End()
    {
        // Stopping the audio source first silences it in both branches below.
        if (TrickActivateButton.AudioSource != null)
        {
            TrickActivateButton.AudioSource.Stop();
        }
        if (m_abortOnEnd)
        {
            Abort();
        }
        else
        {
            // Detaching keeps later drive events from changing the volume of the stopped audio
            // after End.
            UnregisterDriveEvents();
        }
    }

    public void Abort()
    {
        if (m_orbBasicControl != null)
        {
            m_orbBasicControl.AbortProgram();
        }
        UnregisterDriveEvents();
        // The app instance or its drive control may be gone at abort time.
        var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        if (spheroApp != null && spheroApp.DriveControl != null)
        {
            spheroApp.DriveControl.Stabilization = true;
            spheroApp.DriveControl.TailLightIntensity = 0;
        }
    }

}
