using RennoVex.Internal.OptionFlags;
using RennoVex.Internal.Power;
using RennoVex.Internal.Version;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;
using System.Text;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// Keeps the robot's configuration in sync: it caches option flags, versioning, auto-reconnect
    /// and config block data from responses, and writes changes back to the robot.
    /// </summary>
    public class ConfigurationControl : IPowerStateMonitor
    {
        /// <summary>
        /// Stays null until a read auto-reconnect response arrives, so the auto-reconnect getters
        /// throw if read before then.
        /// </summary>
        private ReadAutoReconnectResponse _autoReconnectResponse;
        private PowerStateUpdatedDelegate _powerStateUpdatedInvoker;
        private SoulEnabledStateChangedDelegate _soulEnabledStateChangedInvoker;
        private L1DiagnosticsReceivedDelegate _l1DiagnosticsReceivedInvoker;
        private Robot _robot;
        private bool _controlSystemEnabled = true;
        private PowerMonitor _powerMonitor;
        /// <summary>
        /// Set when SoulEnabled is written and cleared once a successful persistent flags save is
        /// acknowledged, so the soul event fires only for a change made through this class.
        /// </summary>
        private bool m_soulEnabledStateChanged;
        /// <summary>
        /// Collects chunked L1 diagnostics text; it is null between reports and is created by the
        /// first non-terminating chunk.
        /// </summary>
        private StringBuilder _l1TempLocation;

        /// <summary>
        /// Delegate for received Level 1 Diagnostics
        /// </summary>
        public delegate void L1DiagnosticsReceivedDelegate(Robot robot, string l1Diags);

        /// <summary>
        /// Delegate for changes of the soul enabled state
        /// </summary>
        public delegate void SoulEnabledStateChangedDelegate(Robot robot, bool enabled);

        /// <summary>
        /// Event sent when the battery power state has updated
        /// </summary>
        public event PowerStateUpdatedDelegate PowerStateUpdated
        {
            add { _powerStateUpdatedInvoker += value; }
            remove { _powerStateUpdatedInvoker -= value; }
        }

        /// <summary>
        /// Event sent when the soul settings for this robot have changed
        /// </summary>
        public event SoulEnabledStateChangedDelegate SoulEnabledStateChanged
        {
            add { _soulEnabledStateChangedInvoker += value; }
            remove { _soulEnabledStateChangedInvoker -= value; }
        }

        /// <summary>
        /// Event sent when Level 1 Diagnostics have been received
        /// </summary>
        public event L1DiagnosticsReceivedDelegate L1DiagnosticsReceived
        {
            add { _l1DiagnosticsReceivedInvoker += value; }
            remove { _l1DiagnosticsReceivedInvoker -= value; }
        }

        /// <summary>
        /// Complements the public accessor for obtaining Level 1 diagnostics
        /// </summary>
        private static readonly DeviceCommandId L1DiagnosticsDci = new DeviceCommandId(0, 64);

        /// <summary>
        /// New chunked request for Level 1 Diagnostics
        /// </summary>
        private static readonly DeviceCommandId L1DiagnosticsChunkedDci = new DeviceCommandId(0, 67);

        /// <summary>
        /// Reads through the power monitor, which the constructor creates, so it is never null
        /// after construction.
        /// </summary>
        public BatteryState PowerState => _powerMonitor.CurPowerState;

        /// <summary>
        /// Returns the prevous power state
        /// </summary>
        public BatteryState PreviousPowerState => _powerMonitor.PreviousPowerState;

        /// <summary>
        /// Contains information about the versions
        /// </summary>
        public Versioning Version { get; private set; }

        /// <summary>
        /// Returns the main application firmware version
        /// </summary>
        public MajorMinorVersion FirmwareVersion
        {
            get
            {
                // Version is assigned only when a versioning response arrives, so this throws
                // until then.
                return Version.MainSytavanApp;
            }
        }

        /// <summary>
        /// Returns true if the robot is configured to auto reconnect
        /// </summary>
        public bool AutoReconnectIsOn
        {
            get { return _autoReconnectResponse.IsOn; }
        }

        /// <summary>
        /// Returns the seconds between auto reconnecting when the link is lost.
        /// </summary>
        public byte AutoReconnectDelay
        {
            get { return _autoReconnectResponse.Time; }
        }

        /// <summary>
        /// The color code for this robot
        /// </summary>
        public string ColorCode { get; private set; }

        /// <summary>
        /// The config block for this robot
        /// </summary>
        public byte[] ConfigBlock { get; private set; }

        /// <summary>
        /// The curret persistant optons flags
        /// </summary>
        public PersistentOptionFlags CurrentPersistentOptionFlags { get; private set; }

        /// <summary>
        /// The current temporary option flags
        /// </summary>
        public TemporaryOptionFlags CurrentTemporaryOptionFlags { get; private set; }

        /// <summary>
        /// Sku for this robot
        /// </summary>
        public string Sku { get; internal set; }

        /// <summary>
        /// Disables the inactivity timeout
        /// </summary>
        public bool DisableInactivityTimeout
        {
            get
            {
                // Depends on temporary flags already read from the robot; the property is null
                // until a get temporary flags response comes in.
                return CurrentTemporaryOptionFlags.IsEnabled(TemporaryOptionFlag.DisableInactivityTimeout);
            }
            set
            {
                // Changes the cached flags and then sends the whole flag word to the robot, which
                // also sends every other temporary flag as it is currently cached.
                CurrentTemporaryOptionFlags.SetFlag(TemporaryOptionFlag.DisableInactivityTimeout, value);
                SaveTemporaryOptionFlags();
            }
        }

        /// <summary>
        /// Enables or disables the persistent tail light
        /// </summary>
        public bool PersistentTailLightEnabled
        {
            get
            {
                return CurrentPersistentOptionFlags.IsEnabled(PersistentOptionFlag.EnablePersistentTailLight);
            }
            set
            {
                CurrentPersistentOptionFlags.SetFlag(PersistentOptionFlag.EnablePersistentTailLight, value);
                SavePersistentOptionFlags();
            }
        }

        /// <summary>
        /// Enables or disables motion timeout
        /// </summary>
        public bool MotionTimeOutEnabled
        {
            get
            {
                return CurrentPersistentOptionFlags.IsEnabled(PersistentOptionFlag.EnableMotionTimeout);
            }
            set
            {
                CurrentPersistentOptionFlags.SetFlag(PersistentOptionFlag.EnableMotionTimeout, value);
                SavePersistentOptionFlags();
            }
        }

        /// <summary>
        /// Enables or disables vector drive
        /// </summary>
        public bool VectorDriveEnabled
        {
            get
            {
                return CurrentPersistentOptionFlags.IsEnabled(PersistentOptionFlag.EnableVectorDrive);
            }
            set
            {
                CurrentPersistentOptionFlags.SetFlag(PersistentOptionFlag.EnableVectorDrive, value);
                SavePersistentOptionFlags();
            }
        }


        /// <summary>
        /// Sets the inactivity timeout value in seconds
        /// </summary>
        public int InactivityTimeout
        {
            set
            {
                // Only the low 16 bits are sent, high byte first. For example, 600 seconds becomes
                // 0x02, 0x58. Values above 65535 wrap.
                byte[] inactTmout = { (byte)((value & 0xFF00) >> 8), (byte)(value & 0x00FF) };
                DeviceMessage msgSetInactTmout = 
                    new DeviceMessage(0x00, 0x25, inactTmout)
                        { RequestsResponse = false };
                _robot.WriteMessage(msgSetInactTmout);
            }
        }

        /// <summary>
        /// true if the classic soul features are enabled, false otherwise
        /// </summary>
        public bool SoulEnabled
        {
            get
            {
                return CurrentPersistentOptionFlags.IsEnabled(PersistentOptionFlag.EnableSoul);
            }
            set
            {
                CurrentPersistentOptionFlags.SetFlag(PersistentOptionFlag.EnableSoul, value);
                // Must be set before the save, so the acknowledgement handler sees the pending
                // change and raises SoulEnabledStateChanged.
                m_soulEnabledStateChanged = true;
                SavePersistentOptionFlags();
            }
        }

        /// <summary>
        /// Gets or sets if the control system is enabled
        /// </summary>
        public bool ControlSystemEnabled
        {
            get { return _controlSystemEnabled; }
            set
            {
                _controlSystemEnabled = value;
                // Sends the same device and command bytes as DriveControl.Stabilization, but each
                // class keeps its own cached flag, so the two can disagree.
                DeviceMessage msgControl = new DeviceMessage(0x02, 0x02, new byte[] { (byte)(value ? 0x01 : 0x00) });
                _robot.WriteMessage(msgControl);
            }
        }

        /// <summary>
        /// Constructor creates a new ConfigurationControl object
        /// </summary>
        /// <param name="sytavan">Sytavan to operate against</param>
        public ConfigurationControl(Robot sytavan)
        {
            _robot = sytavan;
            m_soulEnabledStateChanged = false;

            // Maps command ids to response types so that the robot can decode replies into the
            // types handled in ReceiveRobotResponse.
            _robot.RegisterResponseType(new DeviceCommandId(0x00, 0x12),
                                        typeof(SetAutoReconnectResponse));
            _robot.RegisterResponseType(new DeviceCommandId(0x00, 0x13),
                                        typeof(ReadAutoReconnectResponse));
            _robot.RegisterResponseType(new DeviceCommandId(0x02, 0x35),
                                        typeof(SetPersistentOptionFlagsResponse));
            _robot.RegisterResponseType(new DeviceCommandId(0x02, 0x36),
                                        typeof(GetPersistentOptionFlagsResponse));
            _robot.RegisterResponseType(new DeviceCommandId(0x02, 0x38),
                                        typeof(GetTemporaryOptionFlagsResponse));

            // Diagnostics arrive as asynchronous messages, either in one piece or in chunks,
            // depending on which request the firmware accepted.
            _robot.RegisterAsyncResponseType(AsynchronousId.Level1DiagnosticResponse, typeof(L1DiagnosticsNotification));
            _robot.RegisterAsyncResponseType(AsynchronousId.Level1DiagnosticsChunk, typeof(L1ChunkNotification));

            // Subscribes for the lifetime of the robot; nothing shown unsubscribes.
            _robot.RobotReceivedResponse += ReceiveRobotResponse;

            _powerMonitor = new PowerMonitor(sytavan);
            _powerMonitor.PowerStateUpdated += HandlePowerStateUpdated;

            DLog.Verbose("ConfigurationControl: Online");
        }

        /// <summary>
        /// Sets auto reconnection options for the robot
        /// </summary>
        /// <param name="enabled">True if auto reconnect should be enabled</param>
        /// <param name="delay">Seconds to wait between each auto reconnect attempt</param>
        public void SetAutoReconnectDelay(bool enabled, byte delay)
        {
            byte autoReconnect = 0x01;
            if (!enabled)
            {
                autoReconnect = 0x00;
            }

            DeviceMessage msg = new DeviceMessage(0x00, 0x12, new byte[] { autoReconnect, delay });
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Enables the notification event for power
        /// </summary>
        public void EnablePowerStateNotifications()
        {
            DeviceMessage msg = new DeviceMessage(0x00, 0x21, new byte[] { 1 });
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Disables the notification event for power
        /// </summary>
        public void DisablePowerStateNotifications()
        {
            DeviceMessage msg = new DeviceMessage(0x00, 0x21, new byte[] { 0 });
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Sends the PersistentOptionFlags value to the robot
        /// </summary>
        public void SavePersistentOptionFlags()
        {
            // The flags are sent as 4 bytes. Any bits of LongValue above 32 are not sent.
            byte[] convArray = BitUtils.ConvertToByteArray(CurrentPersistentOptionFlags.LongValue, sizeof(uint));
            DeviceMessage writeFlags =
                new DeviceMessage(0x02, 0x35, convArray);
            _robot.WriteMessage(writeFlags);
        }

        /// <summary>
        /// Sends the TemporaryOptionFlags value to the robot
        /// </summary>
        public void SaveTemporaryOptionFlags()
        {
            byte[] convArray = BitUtils.ConvertToByteArray(CurrentTemporaryOptionFlags.LongValue, sizeof(uint));
            DeviceMessage writeFlags =
                new DeviceMessage(0x02, 0x37, convArray);
            _robot.WriteMessage(writeFlags);
        }

        /// <summary>
        /// Requests the Level 1 Diagnostics response
        /// </summary>
        public void GetL1Diagnostics()
        {
            // Tries the chunked request first. If the robot rejects it, the single-message request
            // is sent from the response callback, so only one report is requested at a time.
            _robot.WriteMessage(new DeviceMessage(L1DiagnosticsChunkedDci), (robot, response) =>
            {
                if (response.IsOK)
                {
                    DLog.Verbose("Can use chunked L1");
                }
                else
                {
                    DLog.Verbose("Chunked L1 is not supported, falling back to previous L1");
                    _robot.WriteMessage(new DeviceMessage(L1DiagnosticsDci));
                }
            });
        }

        /// <summary>
        /// Registered as a receive response delegate on Robot for messages in this control
        /// </summary>
        /// <param name="robot">Robot this control sent a command to</param>
        /// <param name="response">Response for the command</param>
        private void ReceiveRobotResponse(Robot robot, Responses.Response response)
        {
            if (response is GetPersistentOptionFlagsResponse)
            {
                CurrentPersistentOptionFlags = ((GetPersistentOptionFlagsResponse)response).PersistentOptionFlags;
            }
            else if (response is GetTemporaryOptionFlagsResponse)
            {
                CurrentTemporaryOptionFlags = ((GetTemporaryOptionFlagsResponse)response).TemporaryOptionFlags;
            }
            else if (response is GetVersioningResponse)
            {
                DLog.Verbose("Configuration control received versioning response");
                Version = ((GetVersioningResponse)response).Versioning;
            }
            else if (response is L1DiagnosticsNotification)
            {
                if (_l1DiagnosticsReceivedInvoker != null)
                {
                    _l1DiagnosticsReceivedInvoker(_robot, ((L1DiagnosticsNotification) response).L1Diagnostics);
                }
            }
            else if (response is L1ChunkNotification)
            {
                L1ChunkNotification chunk = (L1ChunkNotification) response;
                // A terminating chunk with no earlier chunk leaves the buffer null, so ToString
                // would throw here.
                if (chunk.IsTerminatingChunk)
                {
                    if (_l1DiagnosticsReceivedInvoker != null)
                    {
                        _l1DiagnosticsReceivedInvoker(_robot, _l1TempLocation.ToString());
                    }
                    // Clears the buffer so the next report starts empty and does not append to
                    // this one.
                    _l1TempLocation = null;
                    return;
                }
                if (_l1TempLocation == null)
                {
                    DLog.Verbose("Started appending to a new L1 diagnostics response");
                    _l1TempLocation = new StringBuilder();
                }
                _l1TempLocation.Append(chunk.StringRepresentation);
            }
            else if (response is ConfigBlockNotification)
            {
                ConfigBlockNotification msg = (ConfigBlockNotification)response;
                ConfigBlock = msg.Data;
            }
            else if (response is ReadAutoReconnectResponse)
            {
                _autoReconnectResponse = (ReadAutoReconnectResponse)response;
            }
            else if (response is SetAutoReconnectResponse)
            {
                // A set acknowledgement triggers a read, which refreshes the cached auto-reconnect
                // settings from the robot.
                DeviceMessage msg = new DeviceMessage(0x00, 0x13, new byte[] { });
                _robot.WriteMessage(msg);
            }
            else if (response is SetPersistentOptionFlagsResponse)
            {
                // A failed save keeps the pending flag set, so the event can still fire on a later
                // successful save.
                if (response.IsOK && m_soulEnabledStateChanged)
                {
                    m_soulEnabledStateChanged = false;
                    if (_soulEnabledStateChangedInvoker != null)
                        _soulEnabledStateChangedInvoker((Robot) _robot, CurrentPersistentOptionFlags.IsEnabled(PersistentOptionFlag.EnableSoul));
                }
            }
        }

        /// <summary>
        /// Registered as a PowerStateUpdated event delegate
        /// </summary>
        /// <param name="robot">Robot this event originated from</param>
        /// <param name="previousState">The power state before the update</param>
        /// <param name="currentState">The current power state</param>
        private void HandlePowerStateUpdated(Robot robot, BatteryState previousState, BatteryState currentState)
        {
            if (_powerStateUpdatedInvoker != null)
            {
                // Forwards with this control's robot rather than the sender's robot argument.
                _powerStateUpdatedInvoker(_robot, previousState, currentState);
            }
        }
    }
}
