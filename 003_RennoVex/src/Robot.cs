/*
 * Base class for the robot types: it owns the platform bridge chosen by reflection, the session
 * that turns DeviceMessage objects into packets and raw bytes into responses, and the control
 * objects built in the constructor. Native notifications arrive through ReceiveNativeNotification;
 * the Online one starts Initialize, which requests versioning, waits in
 * HandleRobotReceivedResponse and then runs the subclass's strategy or finishes at once. Every
 * state change goes through the State setter, which replays a cached connect request, aborts
 * initialization on disconnect and reports to RobotProvider.Instance. Events are held in private
 * delegate fields and raised only when they have subscribers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using UnityEngine;
using RennoVex.Internal;
using RennoVex.Internal.Bridge;
using RennoVex.Utils;
using RennoVex.Language;
using RennoVex.Internal.Control;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Internal.Initialization;
using System.Security.Cryptography;
using System.Linq;
using RennoVex.Internal.SytavanSoul.Firmware;

namespace RennoVex
{
    public abstract class Robot : IBackLEDHandler, IMessageSender, IRadioAckNotifier, IRobotReceivedResponseNotifier, IRobotInitializationListener
    {
        /// <summary>
        /// RadioAck and Online are handled separately in ReceiveNativeNotification; any other
        /// notification missing from this table makes the lookup throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<NativeNotification, RobotState> _notificationToStateTranslation = new Dictionary<NativeNotification, RobotState>()
        {
            {NativeNotification.Connecting, RobotState.Connecting},
            {NativeNotification.Connected, RobotState.Connected},
            {NativeNotification.Online, RobotState.Online},
            {NativeNotification.Offline, RobotState.Offline},
            {NativeNotification.Disconnected, RobotState.Disconnected},
            {NativeNotification.FailedConnect, RobotState.FailedConnect}
        };

        public delegate void InitializationStatusUpdatedDelegate(Robot robot, string lastCommandDciString);
        public delegate void SignalStrengthUpdatedDelegate(Robot robot, int signalStrength);
        public delegate void RemoteSignalStrengthUpdateDelegate(Robot robot, int signalStrength);

    	public FirmwareControl FirmwareControl { get; private set; }

        /// <summary>
        /// Each event stores its handlers in the private field below, which stays null until the
        /// first subscriber.
        /// </summary>
        public event InitializationStatusUpdatedDelegate InitializationStatusUpdated
        {
            add { _initializationStatusUpdatedInvoker += value; }
            remove { _initializationStatusUpdatedInvoker -= value; }
        }
        private InitializationStatusUpdatedDelegate _initializationStatusUpdatedInvoker;

        public event RobotReceivedResponseDelegate RobotReceivedResponse
        {
            add { _robotReceivedResponseInvoker += value; }
            remove { _robotReceivedResponseInvoker -= value; }
        }
        private RobotReceivedResponseDelegate _robotReceivedResponseInvoker;

        public event RobotReceivedRadioAckDelegate RobotReceivedRadioAck
        {
            add { _robotReceivedRadioAckInvoker += value; }
            remove { _robotReceivedRadioAckInvoker -= value; }
        }
        private RobotReceivedRadioAckDelegate _robotReceivedRadioAckInvoker;

        public event SignalStrengthUpdatedDelegate SignalStrengthUpdated 
        {
            add { _signalStrengthUpdatedInvoker += value; }
            remove { _signalStrengthUpdatedInvoker -= value; }
        }
        private SignalStrengthUpdatedDelegate _signalStrengthUpdatedInvoker;

        public event RemoteSignalStrengthUpdateDelegate RemoteSignalStrengthUpdated 
        {
            add { _remoteSignalStrengthUpdatedInvoker += value; }
            remove { _remoteSignalStrengthUpdatedInvoker -= value; }
        }
        private RemoteSignalStrengthUpdateDelegate _remoteSignalStrengthUpdatedInvoker;
        
        public ConfigurationControl ConfigurationControl { get; private set; }
        public SensorControl SensorControl { get; private set; }
        public CollisionControl CollisionControl { get; private set; }
    	public Internal.Control.DriveControl DriveControl { get; private set; }
        public MacroControl MacroControl { get; private set; }
        public OrbBasicControl OrbBasicControl { get; private set; }

        public IColorHandler ColorHandler { get; private set; }
        
        public bool SoftCalibrateEnable { get; set; }
        public int SoftCalibrateOffset { get; set; }

        public Color RGBLEDColor 
        {
            get { return _color; }
            // The getter returns the last value set here, not a value read back from the device.
            set { _color = value; ColorHandler.SetRGBLED(_color.r, _color.g, _color.b); }
        }

        public string Name 
        { 
            get { return _name; }
            set 
            {
                // The name goes to device 0x00, command 0x10 as UTF-8 bytes with no response
                // requested, and is cached locally only after the write; the getter is null until
                // first set.
                var bytes = Encoding.UTF8.GetBytes(value);
                var message = new DeviceMessage(0x00, 0x10, bytes);
                message.RequestsResponse = false;
                WriteMessage(message);

                _name = value; 
            }
        }

        public string Identifier
        {
            get { return _identifier; }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
        }

        public int SignalStrength 
        { 
            get { return _signalStrength; } 
            set 
            { 
                _signalStrength = value; 
                // The event fires on every assignment, even when the value is unchanged.
                if(_signalStrengthUpdatedInvoker != null) {
                    _signalStrengthUpdatedInvoker(this, _signalStrength);
                }
            } 
        }

        public int RemoteSignalStrength 
        { 
            get { return _remoteSignalStrength; } 
            set 
            { 
                _remoteSignalStrength = value;
                if(_remoteSignalStrengthUpdatedInvoker != null) {
                    _remoteSignalStrengthUpdatedInvoker(this, _remoteSignalStrength);
                }
            } 
        }

        public RobotState State
        {
            get
            {
                return _state;
            }
            // Order matters: the new value is stored first so the replayed Connect and the
            // provider both see it, and the provider is notified last.
            internal set
            {
                var previousState = _state;
                _state = value;
                
                // A connect requested while Connected or Online is replayed 250 ms after the state
                // reaches Connected, Disconnected or Offline; the period of -1 means the timer
                // fires once, on a thread-pool thread.
                if(_cachedConnectRequest)
                {
                    if(_state == RobotState.Connected || _state == RobotState.Disconnected || _state == RobotState.Offline)
                    {
                        Utils.DLog.Warn("Using cached connect request!");
                        _cachedConnectRequest = false;
                        _timer = new Timer((obj) => {
                            Connect();
                            _timer.Dispose();
                        }, null, 250, -1);
                    }
                }

                // Connected means initialization is still running, so leaving it for Disconnecting
                // stops the strategy mid-way.
                if(previousState == RobotState.Connected && _state == RobotState.Disconnecting)
                {
                    Utils.DLog.Verbose("Disconnecting during initializing. Stopping init engine.");
                    _initializationStrategy.Abort();
                }

                RobotProvider.Instance.HandleInternalRobotStateChange(this, previousState, _state);
            }
        }

        public bool MaintainBackgroundConnection
        {
            get { return _maintainBackgroundConnection; }
            set
            {
                _maintainBackgroundConnection = value; 
                // Subclass Disconnect reads this flag to close the link directly instead of
                // sending sleep.
                _nativeDeviceBridge.SetMaintainBackgroundConnection(_maintainBackgroundConnection);
            }
        }
        
        public bool IsConnected
        {
            // Depends on the order of the RobotState values: everything from Connecting up to just
            // before Disconnected counts as connected.
            get { return State >= RobotState.Connecting && State < RobotState.Disconnected; }
        }

        public bool IsOnline
        {
            get { return State == RobotState.Online; }
        }

        public bool IsInitializing
        {
            // Connected lasts from the native connect until InitializationCompleted moves the
            // robot to Online.
            get { return State == RobotState.Connected; }
        }

        public bool MainAppCorrupt
        { get; private set; }

        internal Robot(string id)
        {
            Utils.DLog.Log("Robot({0})", id);

            _identifier = id;
            // Throws if no bridge exists for the current platform.
            _nativeDeviceBridge = GetNativeDeviceBridge(_identifier);
            // Assigning the field directly sets the starting state without notifying
            // RobotProvider.
            _state = RobotState.Visible;

            _session = new RobotCommandProcessorSession(this);
            SoftCalibrateEnable = false;
            SoftCalibrateOffset = 0;

            // Registered up front so the session can type replies to Sleep and to the versioning
            // request sent by Initialize.
            RegisterResponseType(_sleepDci, typeof(SleepResponse));
            RegisterResponseType(_getVersioningDci, typeof(GetVersioningResponse));

            ConfigurationControl = new ConfigurationControl(this);
            SensorControl = new SensorControl(this);
            CollisionControl = new CollisionControl(this);
            DriveControl = new Internal.Control.DriveControl(this);
            MacroControl = new MacroControl(this);
            OrbBasicControl = new OrbBasicControl(this);

            ColorHandler = new FwColorHandler(this);
			FirmwareControl = new FirmwareControl(this);
        }

        #region Public Methods

        public void Connect()
        {
            // A second request while connecting is dropped; one arriving while Connected or Online
            // is kept in _cachedConnectRequest for the State setter to replay.
            if(_state == RobotState.Connecting)
            {
                Utils.DLog.Warn("Robot is already connecting, ignoring request...");
                return;
            }

            if(_state == RobotState.Connected || _state == RobotState.Online)
            {
                Utils.DLog.Warn("Caching connect request as the robot is not offline to receive it.");
                _cachedConnectRequest = true;
                return;
            }

            _nativeDeviceBridge.Connect();  
        }

        public void RegisterResponseType(DeviceCommandId dci, Type type)
        {
            _session.RegisterResponseType(dci, type);
        }

        public void RegisterAsyncResponseType(AsynchronousId id, Type type)
        {
            _session.RegisterAsyncResponseType(id, type);
        }

        public void WriteMessage(DeviceMessage message, CompletionHandlerDelegate handler = null)
        {
            // The session builds the packet and keeps the handler for the reply; handler defaults
            // to null.
            _nativeDeviceBridge.WriteToNativeDevice(_session.GetPacketForMessage(message, handler));
        }

        public void SetStabilization(bool stabilization)
        {
            // The payload is one byte, 0x01 to enable and 0x00 to disable.
            var message = new DeviceMessage(0x02, 0x02, new byte[] {(byte) (stabilization ? 0x01 : 0x00)});
            WriteMessage(message);
        }

        public void Roll(int heading, float speed)
        {
            DriveControl.Roll(heading, speed);
        }

        public void Stop()
        {
            DriveControl.Stop();
        }

        public void Spin(int heading)
        {
            DriveControl.Roll(heading, 0, 2);
        }

        public void SetHeading(int heading)
        {
            DriveControl.SetHeading(heading);
        }

        public void SetBackLED(float intensity)
        {
            // The cast truncates, so 0.5 gives 127 and 1.0 gives 255.
            byte level = (byte)(intensity*255);
            var msg = new DeviceMessage(0x02, 0x21, new byte[]{level});
            msg.RequestsResponse = false;
            WriteMessage(msg);
        }

        public void Sleep()
        {
            // Its reply is typed as SleepResponse through the registration in the constructor.
            var message = new DeviceMessage(0x00, 0x22, new byte[5]);
            WriteMessage(message);
        }

        public void SetRemoteSignalStrengthUpdateInterval (double updateInteval)
        {
            _nativeDeviceBridge.SetRemoteSignalStrengthUpdateInterval(updateInteval);
        }

        /// <summary>
        /// Forwards the strategy's progress as the InitializationStatusUpdated event.
        /// </summary>
        public void InitialzationStatusUpdated (Robot robot, string lastCommandDciString)
        {
            if(_initializationStatusUpdatedInvoker != null) _initializationStatusUpdatedInvoker(robot, lastCommandDciString);
        }

        public void InitializationCompleted (Robot robot)
        {
            // Power notifications are switched on before Online, so listeners reacting to the
            // state change already receive them.
            ConfigurationControl.EnablePowerStateNotifications();
            State = RobotState.Online;
        }

        public virtual void ReInitialize()
        {
            // Only an Online robot re-runs initialization; it stays Online while the versioning
            // request and strategy run again.
            if(ShouldReinitialize())
            {
                _isReinitializing = true;
                ConfigurationControl.DisablePowerStateNotifications();
                // Removing the handler first keeps Initialize's subscription from adding it a
                // second time.
                RobotReceivedResponse -= HandleRobotReceivedResponse;
                Initialize();
            }
        }

        #endregion

        #region Public Abstract Methods

        public abstract void Disconnect();

        #endregion

        #region Internal Methods

        internal void ReceiveData(byte[] rawData)
        {
            // Every parsed response, including the versioning reply Initialize waits for, is
            // raised through RobotReceivedResponse.
            var response = _session.ProcessRawBytes(rawData);

            if (response.ResponseCode == ResponseCode.MainAppCorrupt)
            {
                MainAppCorrupt = true;
                Utils.DLog.Error("Main App corrupt for this sytavan ");
            }

            if(_robotReceivedResponseInvoker != null) _robotReceivedResponseInvoker(this, response);
        }

        internal void ReceiveNativeNotification(NativeNotification notification)
        {
            if(notification == NativeNotification.RadioAck)
            {
                if(_robotReceivedRadioAckInvoker != null) _robotReceivedRadioAckInvoker(this);
            }
            else if(notification == NativeNotification.Online)
            {
                // Online from the bridge does not set State; the robot stays Connected until
                // initialization completes.
                _serialNumber = _nativeDeviceBridge.GetSerialNumber();
                Initialize();
            }
            else
            {
                State = _notificationToStateTranslation[notification];
            }
        }

        internal void ReceiveSignalStrengthUpdate(int signalStrength)
        {
            SignalStrength = signalStrength;
        }

        internal void ReceiveRemoteSignalStrengthUpdate(int signalStrength)
        {
            RemoteSignalStrength = signalStrength;
        }

        internal virtual void Initialize()
        {
            //NOTE: In order to get here we have already gotten a response from the native delegate
            //telling us we are online. We now request the versioning information of the robot
            //before the initialization strategy runs. See HandleRobotReceivedResponse()

            RobotReceivedResponse += HandleRobotReceivedResponse;

            // The handler is subscribed before this write so the versioning reply cannot arrive
            // unobserved.
            WriteMessage(new DeviceMessage(_getVersioningDci, new byte[0]));

            RegisterAsyncResponseType(AsynchronousId.GoingToSleepNotification, typeof(SleepDidOccurNotification));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// For subclasses that close the link without sending sleep.
        /// </summary>
        protected void DisconnectNative()
        {
            _nativeDeviceBridge.Disconnect();
        }

        #endregion

        #region Private Methods

        private bool ShouldReinitialize()
        {
            return State == RobotState.Online;
        }
        
        private void HandleRobotReceivedResponse(Robot robot, Response response) 
        {
            if(response is GetVersioningResponse)
            {
                // Unsubscribes on the first versioning reply, so later replies do not restart
                // initialization.
                RobotReceivedResponse -= HandleRobotReceivedResponse;
                Utils.DLog.Verbose(Identifier + " received versioning response, can now initialize");
                
                //Check if we have a valid main application version
                var versioningResponse = (GetVersioningResponse)response;
                // A main app major version of "0" skips the strategy and completes at once,
                // leaving MainAppCorrupt set while the robot goes Online.
                if(versioningResponse.Versioning.MainSytavanApp.Major.Equals("0"))
                {
                    MainAppCorrupt = true;
                    InitializationCompleted(this);
                }
                else
                {
                    DLog.Verbose("Robot is main app valid, initialzing.");
                    MainAppCorrupt = false;
                    InitializeFromStrategy();
                }
            }
        }

        private void InitializeFromStrategy()
        {
            // Both branches run the strategy; reinitializing only clears the flag first.
            if(_isReinitializing)
            {
                _isReinitializing = false;
                _initializationStrategy.Initialize();
            }
            else
            {
                _initializationStrategy.Initialize();
            }
        }

        /// <summary>
        /// The bridge type is loaded by assembly-qualified name from Assembly-CSharp-firstpass and
        /// built with the identifier as its constructor argument. Platforms are checked in order
        /// Android, iOS, Windows store and phone players, then the editor.
        /// </summary>
        private INativeDeviceBridge GetNativeDeviceBridge(string identifier)
        {
            INativeDeviceBridge nativeBridge = null;

            //Case for Android
            if(Application.platform == RuntimePlatform.Android)
            {
                 nativeBridge = (INativeDeviceBridge)Activator.CreateInstance(Type.GetType("RennoVex.Platform.AndroidNativeDevice, Assembly-CSharp-firstpass"), identifier);
            }
            //Case for iOS    
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                nativeBridge = (INativeDeviceBridge)Activator.CreateInstance(Type.GetType("RennoVex.Platform.IOSNativeDevice, Assembly-CSharp-firstpass"), identifier);
            }
            //Case for Windows
            else if(Application.platform == RuntimePlatform.WSAPlayerARM ||
                    Application.platform == RuntimePlatform.WSAPlayerX64 ||
                    Application.platform == RuntimePlatform.WSAPlayerX86 ||
                    Application.platform == RuntimePlatform.WP8Player)
            {
                nativeBridge = (INativeDeviceBridge)Activator.CreateInstance(Type.GetType("RennoVex.Platform.WindowsNativeDevice, Assembly-CSharp-firstpass"), identifier);
            }
            //Case for Desktop
            else if(Application.isEditor)
            {
                nativeBridge = (INativeDeviceBridge)Activator.CreateInstance(Type.GetType("RennoVex.Platform.EditorNativeDevice, Assembly-CSharp-firstpass"), identifier);
            }

            // Reached when no platform branch matched, so no bridge was created.
            if(nativeBridge == null) throw new ArgumentNullException("Native bridge was unable to be reached!");

            return nativeBridge;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Same ids as the messages sent by Sleep and Initialize, used to register their response
        /// types.
        /// </summary>
        private DeviceCommandId _sleepDci = new DeviceCommandId(0x00, 0x22);
        private DeviceCommandId _getVersioningDci = new DeviceCommandId(0x00, 0x02);

        protected RobotCommandProcessorSession _session;
        internal IRobotInitializationStrategy _initializationStrategy;
        private INativeDeviceBridge _nativeDeviceBridge;

        /// <summary>
        /// Both strengths start at 127 until the bridge reports a value.
        /// </summary>
        private int _signalStrength = 127;
        private int _remoteSignalStrength = 127;
        private RobotState _state;
        private Color _color;
        private string _name;
        private string _identifier;
        private string _serialNumber;
        
        private bool _maintainBackgroundConnection;
        private bool _isReinitializing;
        /// <summary>
        /// Set by Connect and consumed by the State setter.
        /// </summary>
        private bool _cachedConnectRequest;

        /// <summary>
        /// Held in a field so the timer callback can dispose it after replaying Connect.
        /// </summary>
        private Timer _timer;

        #endregion
    }
}
