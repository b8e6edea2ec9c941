using System;
using System.Collections;
using UnityEngine;
using RennoVex;
using RennoVex.Utils;

/// <summary>
/// Load a Unity Scene when your Sphero disconnects.
/// This is intended to be attached to a Game Object in any scene where a Sphero
/// might disconnect.
/// </summary>	
public class LoadSceneOnDisconnect : MonoBehaviour
{
    [SerializeField]
    private string m_disconnectScene;

    private ConnectionControl ConnectionControl { get; set; }

    /// <summary>
    /// Monobehaviour implementation for Unity Awake.
    /// </summary>
    void Awake ()
    {
        // Subscribing in Awake rather than Start catches a disconnect raised before the first
        // frame.
        ConnectionControl = SingletonBehaviour<SpheroApp>.Instance.ConnectionControl;
        ConnectionControl.DisconnectedEvent += OnConnectionDisconnected;
    }

    /// <summary>
    /// Monobehaviour implementation for Unity Start.
    /// </summary>
    void Start ()
    {
    }

    void OnApplicationPause(bool paused)
    {
        // Only on resume: a drop while backgrounded may raise no event, so the state is polled
        // here instead.
        if (!paused)
        {
            if (!ConnectionControl.IsConnected)
            {
                SpheroDisconnected();
            }
        }
    }

    /// <summary>
    /// Test coroutine to do a delayed check that our connection is still liive.
    /// Usefule for testing handling of disconnect after the app regains focus after 
    /// being in the background.
    /// </summary>
    IEnumerator checkConnection()
    {
        // Waits two seconds so the connection state has time to settle after the app regains
        // focus.
        yield return new WaitForSeconds(2);
        if (!ConnectionControl.IsConnected)
        {
            SpheroDisconnected();
        }
    }

    /// <summary>
    /// Monobehaviour implementation of Unity OnDestroy.
    /// </summary>
    void OnDestroy()
    {
        if (ConnectionControl != null)
        {
            ConnectionControl.DisconnectedEvent -= OnConnectionDisconnected;
        }
    }

    /// <summary>
    /// Handler for when we get the disconnected event.
    /// </summary>
    void OnConnectionDisconnected(object sender, DisconnectedEventArgs args)
    {
        SpheroDisconnected();
    }

    private void SpheroDisconnected()
    {
        GameUtils.LoadLevel(m_disconnectScene);
    }

    /// <summary>
    /// Calls to this method are removed from builds outside the editor, so it serves only for
    /// testing there.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void ForceSpheroDisconnected()
    {
        SpheroDisconnected();
    }
}
