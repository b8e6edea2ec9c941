/*
 * Runs an OrbBasic program from a text asset on the app's device and plays the configured
 * AudioData clip each time the program sends back a print message. Begin finds the app singleton
 * and its device, subscribes to async messages, then starts the program through the device's
 * OrbBasicControl. End stops the trick button's audio source and calls Abort only when abortOnEnd
 * was set. Abort stops the program if Begin reached the control, detaches the message handler,
 * then turns stabilization on and the tail light off.
 */
using UnityEngine;
using RennoVex;
using RennoVex.Language;
using RennoVex.Internal;
using RennoVex.Internal.Control;
using RennoVex.AsyncMessages;
using RennoVex.Internal.Macros;
using Tricks;
public class AirTrickRunnable : ITrickRunnable 
{
 
    /// <summary>
    /// Built once in the constructor; each Begin call executes this same program object.
    /// </summary>
    OrbBasicProgram m_program;
    bool m_abortOnEnd;

    public AudioData AudioData;

    public AirTrickRunnable(TextAsset runnable, bool abortOnEnd)
	{
		m_program = new OrbBasicProgram (runnable);
		m_abortOnEnd = abortOnEnd;
	}
    public bool AbortOnEnd
    {
        get
        {

            return m_abortOnEnd;
        }
    }

    bool OrbBasicEventsRegistered = false;
    private OrbBasicControl m_orbBasicControl;

    void RegisterOrbBasicEvents(Sytavan s)
    {
        // Removing before adding leaves exactly one subscription even when Begin runs repeatedly,
        // because removing a handler that is not attached does nothing.
        s.ReceivedAsyncMessage -= Sphero_ReceivedAsyncMessage;
        s.ReceivedAsyncMessage += Sphero_ReceivedAsyncMessage; 
    }
    void UnregisterOrbBasicEvents(Sytavan s)
    {       
        s.ReceivedAsyncMessage -= Sphero_ReceivedAsyncMessage;
    }

    void Sphero_ReceivedAsyncMessage(Robot robot, RennoVex.AsyncMessages.AsyncMessage message)
    {
        // Only print messages from the running program trigger the sound; every other async
        // message fails the cast and is ignored.
        OrbBasicPrintMessageMessage temp = message as OrbBasicPrintMessageMessage;
        if (temp != null)
        {
            OrbBasicPrintMessageMessage clickMessage = temp;
            Debug.Log("AirTrickRunnable: Got print message! " + clickMessage.Message);
            SingletonBehaviour<SpheroApp>.Instance.SoundPlayer.PlaySound(AudioData.AudioClip, AudioData.Volume, AudioData.Pitch);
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
        RegisterOrbBasicEvents(s);
        // Stored for Abort, which aborts the program only when this is non-null; the message
        // handler is already attached even if the method returns here.
        m_orbBasicControl = s.OrbBasicControl;
        if (m_orbBasicControl == null)
        {
            return;
        }
        m_orbBasicControl.ExecuteProgram(m_program);
        
	}

	public void End()
	{
        Debug.Log("AirTrickRunnable: End");
        AudioSource fart_AudioSource = TrickActivateButton.AudioSource;
        if (fart_AudioSource)
        {
            fart_AudioSource.Stop();
        }
		if (m_abortOnEnd) {
			Abort();
		}
	}

	public void Abort() {
        if(m_orbBasicControl != null)
        {
            Debug.Log("AirTrickRunnable: Aborting Program");
            m_orbBasicControl.AbortProgram();
        }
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
        Debug.Log("AirTrickRunnable: Abort Cleanup");
        UnregisterOrbBasicEvents(s);
        DriveControl drive = spheroApp.DriveControl;
        if (drive != null)
        {
            drive.Stabilization = true;
            drive.TailLightIntensity = 0;
        }
    }
}
