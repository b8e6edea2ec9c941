/*
 * Tracks the robot connection for the app and turns SDK robot-state changes into app events and
 * scene changes. Awake hooks the robot provider, the Bluetooth monitor, app background
 * notifications and scene loading. HandleRobotChangedState then takes an online robot through
 * firmware checks before ConnectedEvent is raised and sensor streaming starts. The handlers only
 * record a pending action in m_currentState, and Update performs the matching scene load on a
 * later frame after resetting the state to Idle. Backgrounding the app disconnects the robots, and
 * resuming queues the disconnect scene unless the app is already in a connection scene or still
 * connected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using RennoVex;
using RennoVex.Internal;
using RennoVex.Internal.Bridge;
using RennoVex.Internal.Control;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Utils;

public class ConnectionControl : MonoBehaviour
{
    #region Classes & Data Members
    
    /// <summary>
    /// Pending action for Update: each of the two Need states triggers one scene load, while
    /// Pausing and Idle load nothing.
    /// </summary>
    private enum ConnectionControlState
    {
        NeedToLoadDisconnectScene,
        Pausing,
        NeedToUpdateFirmware,
        Idle
    }
    
    /// <summary>
    /// Holds any information about the sphero connection.
    /// </summary>
    [Serializable]
    public sealed class ConnectionStatusEventArgs : EventArgs
    {
        public ConnectionStatusEventArgs()
        {
        }
        
        public RobotState Status { get; set; }
        
        public float Progress { get; set; }
    }
    
    /// <summary>
    /// Starts with an empty handler, so invoking it never finds the event null.
    /// </summary>
    public event EventHandler<ConnectedEventArgs> ConnectedEvent = (a, b) => { };
    
    public event EventHandler<FailedEventArgs> FailedEvent;
    
    public event EventHandler<DisconnectedEventArgs> DisconnectedEvent;
    
    public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent;

    public event EventHandler<NeedFirmwareUpdateEventArgs> NeedFirmwareUpdateEvent;
    
    public event EventHandler<BluetoothStateEventArgs> BluetoothStateChanged;
    
    public event EventHandler<DisconnectedEventArgs> RadioDisconnectedEvent;
    
    private RobotProvider _robotProvider;
    
    // level to transistion to when sphero disconnects/app backgrounds
    [SerializeField]
    private String m_disconnectScene;

    // whether or not the device should transition the player to the a connection scene when sphero disconnects/app backgrounds
    [SerializeField]
    private bool m_loadConnectionSceneOnDisconnect = true;

    // frequency (hz) with which the sphero is streaming
    [SerializeField]
    private int m_spheroStreamingFrequency = 10;
    
    private SytavanBridgeBehaviour _spheroBridge;
    
    // flag used to determine when the app has resumed
    private bool _appDidBackground = false;
    
    /// <summary>
    /// Set by the robot, firmware and background handlers and consumed by Update; Start begins it
    /// at Idle.
    /// </summary>
    private ConnectionControlState m_currentState;
    
    #endregion
    
    #region Properties
    
    public bool IsConnected
    {
        get; 
        private set;
    }
    
    /// <summary>
    /// The getter is private, so other classes can replace the provider but not read it back.
    /// </summary>
    public RobotProvider RobotProvider {
        private get {
            return _robotProvider;
        }
        set {
            _robotProvider = value;
        }
    }
    
    /// <summary>
    /// Set by other code; while it is true, resuming the app does not queue the disconnect scene.
    /// </summary>
    public bool IsInConnectionScene { get; set; }
    
    /// <summary>
    /// Updated by HandleConnectionStatusUpdated before that method forwards the status event.
    /// </summary>
    public float LastConnectionStatusProgress
    {
        get;
        private set;
    }
    
    #endregion
    
    #region Unity Lifecycle
    
    private void Awake() 
    {
        // The provider must be assigned first, because the next line subscribes through this
        // property.
        RobotProvider = RobotProvider.Instance;
        RobotProvider.RobotChangedState += HandleRobotChangedState;
        
        BluetoothStateMonitor.BluetoothStateReceived += BluetoothStateMonitor_BluetoothStateReceived;
        
        _spheroBridge = LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance;
        _spheroBridge.ApplicationBackgroundStateChanged += HandleApplicationWillEnterBackground;

        // we listen to the scene loaded event because we want to reset some settings when we end up back at the scene
        // we assume we will arrive after disconnect
        SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
    }

    /// <summary>
    /// Runs at most once: it unsubscribes on the first scene load, whichever scene that is, and
    /// re-enables the disconnect-scene flag only if that scene is m_disconnectScene.
    /// </summary>
    private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        if (scene.name == m_disconnectScene)
        {
            m_loadConnectionSceneOnDisconnect = true;
        }
    }

    public void RequestBluetoothState()
    {
        BluetoothStateMonitor.RequestBluetoothState();
    }

    void BluetoothStateMonitor_BluetoothStateReceived(BluetoothState bluetoothState)
    {
        //Disable unknown state on start up
        if (BluetoothStateChanged != null)
        {
            // Listeners are told Off when the monitor reports Unsupported, so they only have to
            // handle the other states.
            BluetoothStateChanged(this, new BluetoothStateEventArgs{ State = (bluetoothState == BluetoothState.Unsupported) ? BluetoothState.Off : bluetoothState });
        }
    }
    
    private void Start() 
    {
        m_currentState = ConnectionControlState.Idle;
    }

    /// <summary>
    /// Chooses the firmware versioning file by robot type. An SPRKPlus takes its own file;
    /// otherwise the robot is cast to Sytavan, and a firmware soul selects the V3 file, else V2.
    /// </summary>
    private void SetLocalFirmwareVersioningPath(Robot robot)
    {
        string asset;
        if (robot is SPRKPlus)
        {
            asset = SpheroApp.Instance.SPRKPlusFirmwareVersionFileName;
        }
        else if (((Sytavan) robot).HasFirmwareSoul)
        {
            asset = SpheroApp.Instance.V3FirmwareVersionFileName;
        }
        else
        {
            asset = SpheroApp.Instance.V2FirmwareVersionFileName;
        }

        string path;
        // Android reads the file from the temporary cache folder, because its streaming assets sit
        // inside the packed application rather than as plain files; other platforms read from
        // streaming assets directly.
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Path.Combine(Application.temporaryCachePath, asset);
        }
        else // all other platforms
        {
            path = Path.Combine(Application.streamingAssetsPath, asset);
        }

        robot.FirmwareControl.SetLocalFirmwareVersioningPath(path);
    }
    
    private void HandleRobotChangedState(Robot robot, RobotState previousState, RobotState newState)
    {
        switch (newState)
        {
            // ConnectedEvent is not raised here. It fires only after the update check reports no
            // update; otherwise the firmware scene is queued. The SDK's robot is ready (versioning
            // read, soul loaded) once Online; Connected comes before that.
            case RobotState.Online:
                DebugLogManager.Log("Robot Is Le Connected YAY!");
                m_currentState = ConnectionControlState.Idle;
                IsConnected = true;
                SpheroApp.Instance.AnalyticsControl.Log("Connected", true);
                
                // Set before the update request below, so CheckForUpdate runs with the local
                // versioning file already chosen.
                SetLocalFirmwareVersioningPath(robot);
                // Discovery stops once a robot is online; a FailedConnect state restarts it.
                _robotProvider.StopDiscovery();
                
                // A corrupt main app or an SDK-incompatible version skips the update check and
                // goes straight to the firmware scene.
                if (robot.MainAppCorrupt) 
                {
                    DebugLogManager.LogInfo("Firmware: Found MainAppCorrupt, updating to latest.", DebugLogManager.Category.INTERNAL);
                    RunNeedFirmwareUpdateEvent((Sytavan)robot);
                } 
                else if (robot.ConfigurationControl.Version.RequiresFirmwareUpdate()) 
                {
                    DebugLogManager.LogInfo("Firmware: " + robot.ConfigurationControl.Version.MainSytavanApp + " not compatible with current SDK", DebugLogManager.Category.INTERNAL);
                    RunNeedFirmwareUpdateEvent((Sytavan)robot);
                } 
                else 
                {
                    // Subscribed just before the request; the handler removes itself after its
                    // reply, so repeated Online transitions do not stack handlers.
                    robot.FirmwareControl.OnFirmwareUpdateCheckForUpdateResponse += Robot_FirmwareControl_OnFirmwareUpdateCheckForUpdateResponse;
                    robot.FirmwareControl.CheckForUpdate(true);
                }
                break;
            // Disconnected only clears the flag and raises DisconnectedEvent; unlike Offline, it
            // never queues the disconnect scene.
            case RobotState.Disconnected:
                SpheroApp.Instance.AnalyticsControl.EndTimedEvent("Connected");
                IsConnected = false;
                if (DisconnectedEvent != null) 
                {
                    DebugLogManager.LogInfo("Sending disconnection event.", DebugLogManager.Category.INTERNAL);
                    DisconnectedEvent(this, new DisconnectedEventArgs());
                }        
                break;
            case RobotState.FailedConnect:
                IsConnected = false;
                if (FailedEvent != null) 
                {
                    DebugLogManager.LogInfo("Sending failed event.", DebugLogManager.Category.INTERNAL);
                    FailedEvent(this, new FailedEventArgs());
                }
                // Discovery restarts so another connection attempt can follow the failure.
                _robotProvider.StartDiscovery();
                break;
            case RobotState.Offline:
                SpheroApp.Instance.AnalyticsControl.EndTimedEvent("Connected");
                IsConnected = false;
                // The scene load is only queued here; Update performs it on the next frame.
                if (m_loadConnectionSceneOnDisconnect) 
                {
                    m_currentState = ConnectionControlState.NeedToLoadDisconnectScene;
                }
                if (RadioDisconnectedEvent != null) 
                {
                    RadioDisconnectedEvent(this, new DisconnectedEventArgs());
                }
                break;
        }
    }
    
    /// <summary>
    /// Either outcome ends in one action: needsUpdate queues the firmware scene, otherwise
    /// ConnectedEvent is raised and sensor streaming starts at m_spheroStreamingFrequency, 10 Hz by
    /// default.
    /// </summary>
    private void Robot_FirmwareControl_OnFirmwareUpdateCheckForUpdateResponse(Robot robot, bool needsUpdate)
    {
        if (needsUpdate)
        {
            RunNeedFirmwareUpdateEvent((Sytavan)robot);
        }
        else 
        {
            DebugLogManager.LogInfo("Firmware: " + robot.ConfigurationControl.Version.MainSytavanApp, DebugLogManager.Category.INTERNAL);
            DebugLogManager.LogInfo("Firmware Streaming Assets: " + Application.streamingAssetsPath, DebugLogManager.Category.INTERNAL);
            RunConnectedEvent((Sytavan)robot);
            // Streaming starts only after the ConnectedEvent handlers have run.
            robot.SensorControl.StartDataStreaming(m_spheroStreamingFrequency);
        }
        robot.FirmwareControl.OnFirmwareUpdateCheckForUpdateResponse -= Robot_FirmwareControl_OnFirmwareUpdateCheckForUpdateResponse;
    }

    private void Update()
    {
        if (m_currentState == ConnectionControlState.NeedToLoadDisconnectScene)
        {
            // The state goes back to Idle before loading, so each queued load runs once even
            // though Update runs every frame.
            m_currentState = ConnectionControlState.Idle;
            GameUtils.LoadLevel(m_disconnectScene);
        }
        else if (m_currentState == ConnectionControlState.NeedToUpdateFirmware)
        {
            m_currentState = ConnectionControlState.Idle;
            GameUtils.LoadLevel("FirmwareScene");
        }
    }

    /// <summary>
    /// Removes the robot and background handlers added in Awake.
    /// </summary>
    private void OnDestroy()
    {
        if (RobotProvider != null)
        {
            _robotProvider.RobotChangedState -= HandleRobotChangedState;
        }
        
        if (_spheroBridge != null)
        {
            _spheroBridge.ApplicationBackgroundStateChanged -= HandleApplicationWillEnterBackground;
        }
    }

    #endregion
    
    #region Sphero Lifecycle Events
    
    private void HandleApplicationWillEnterBackground(bool paused)
    {
        if (paused)
        {
            // Pausing stops discovery and disconnects the robots, so the app resumes with
            // IsConnected false.
            m_currentState = ConnectionControlState.Pausing;
            _robotProvider.StopDiscovery();
            SpheroApp.Instance.AnalyticsControl.EndTimedEvent("Connected");
            _appDidBackground = true;
            IsConnected = false;       
            _robotProvider.DisconnectRobots();
        }
        else
        {
            m_currentState = ConnectionControlState.Idle;
            // Example: with m_loadConnectionSceneOnDisconnect true, IsInConnectionScene false and
            // no connection, resuming queues m_disconnectScene; with IsInConnectionScene true, the
            // state stays Idle.
            if (ShouldLoadConnectionSceneOnResume() && !IsConnected)
            {    
                m_currentState = ConnectionControlState.NeedToLoadDisconnectScene;
                
                if (_appDidBackground)
                {    
                    _appDidBackground = false;
                }
            }
        }
    }
    
    private bool ShouldLoadConnectionSceneOnResume()
    {
        // True only when disconnect-scene loading is enabled and the app is not already in a
        // connection scene.
        return (m_loadConnectionSceneOnDisconnect == true) && (!IsInConnectionScene);
    }
    
    #endregion
    
    #region Helpers
    
    private void RunConnectedEvent(Sytavan sphero) 
    {
        if (ConnectedEvent != null) 
        {      
            DebugLogManager.LogInfo("ConnectionControl: Sending connected event", DebugLogManager.Category.INTERNAL);  

            // A null sphero yields args with default fields, since GetConnectedEventArgs copies
            // values only from a non-null robot.
            var args = GetConnectedEventArgs(sphero);
            
            ConnectedEvent(this, args);
        }
    }
    
    private ConnectedEventArgs GetConnectedEventArgs(Sytavan sphero)
    {
        var args = new ConnectedEventArgs();
        if (sphero != null)
        {              
            args.Name = sphero.Name;
            args.ColorName = sphero.ConfigurationControl.ColorCode;
            args.UniqueId = sphero.SerialNumber;
            args.Sphero = sphero;
        }
        return args;
    }

    private void RunNeedFirmwareUpdateEvent(Sytavan sphero) 
    {
        if (NeedFirmwareUpdateEvent != null)
        {
            NeedFirmwareUpdateEvent(this, new NeedFirmwareUpdateEventArgs() { Sphero = sphero});
        }
        // The firmware scene is queued whether or not anyone listens to NeedFirmwareUpdateEvent.
        m_currentState = ConnectionControlState.NeedToUpdateFirmware;
    }
    #endregion
    
    #region Public API

    /// <summary>
    /// Asks the provider to disconnect only when it reports connected robots; IsConnected is
    /// cleared whenever a provider is set.
    /// </summary>
    public void Disconnect() {  
        DebugLogManager.Log("Disconnecting in ConnectionControl");
        
        if (RobotProvider != null) {
            if (_robotProvider.ConnectedRobots.Count > 0) {
                _robotProvider.DisconnectRobots();
            }
            
            IsConnected = false;
        }
    }
    
    /// <summary>
    /// Puts each connected robot to sleep and marks the app as disconnected without waiting for a
    /// state change.
    /// </summary>
    public void Sleep()
    {
        foreach (Robot robot in _robotProvider.ConnectedRobots)
        {
           robot.Sleep();
        }
        
        IsConnected = false;
    }
    
    private void HandleConnectionStatusUpdated(object sender, ConnectionStatusEventArgs e)
    {
        // The progress is stored before listeners run, so they read LastConnectionStatusProgress
        // with the new value.
        LastConnectionStatusProgress = e.Progress;
        
        if (ConnectionStatusEvent != null) 
        {
            ConnectionStatusEvent(this, e);
        }
    }
    
    #endregion
}
