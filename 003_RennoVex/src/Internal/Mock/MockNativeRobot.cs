namespace RennoVex.Internal.Mock
{
    using System;
    using System.Collections.Generic;
    using Responses.Notifications;
    using Bridge;
    using Firmware;
    using Power;
    using RennoVex.Utils;
    using Version;

    /// <summary>
    /// Simulated robot that answers command packets and sends power notices through the bridge,
    /// with no hardware attached.
    /// </summary>
    public class MockNativeRobot
    {
        public const int DefaultModelNumber = 0;

        private MockNativeRobotCoroutineManager _coroutineManager;
        private bool _powerNotificationsEnabled;
        private MockCommandParser _commandParser;
        private IBridgeBase _bridgeBase;

        public MockNativeRobot(string identifier)
        {
            Identifier = identifier;
            SerialNumber = GenerateNewRandomSerialNumber();
            ModelNumber = DefaultModelNumber;
            // The identifier must contain a hyphen. The name uses the text after the first hyphen,
            // so "x-42-y" gives "MK-42". With no hyphen, Split returns one element and index 1
            // throws.
            Name = "MK-" + identifier.Split('-')[1];
            DLog.Verbose("Making a mock robot named " + Name);

            _powerNotificationsEnabled = false;
            _commandParser = new MockCommandParser(this);
            Versioning = new Versioning(2, 0, 0, 255, 255, 0, 0, 0, 0, 0);

            // This creates a Unity GameObject, so the robot has to be constructed where Unity
            // allows object creation.
            _coroutineManager = MockNativeRobotCoroutineManager.Create();
            BatteryState = BatteryState.Ok;

            _bridgeBase = BridgeBase.Instance;
        }

        public string Identifier { get; private set; }

        public int ModelNumber { get; private set; }

        public string Name { get; private set; }

        public string SerialNumber { get; private set; }

        internal Versioning Versioning { get; private set; }

        internal bool PowerNotificationsEnabled
        {
            get
            {
                return _powerNotificationsEnabled;
            }

            set
            {
                // Only a real change of state subscribes or unsubscribes, so setting the same
                // value twice never adds the handler twice.
                if (_powerNotificationsEnabled != value)
                {
                    if (value)
                    {
                        StartPowerNotifications();
                    }
                    else
                    {
                        StopPowerNotifications();
                    }

                    _powerNotificationsEnabled = value;
                }
            }
        }

        internal BatteryState BatteryState { get; private set; }

        public void Connect()
        {
            // The last argument is the native notification: 0 (Connecting) on connect and 4
            // (Disconnected) on disconnect. Both notices use the same factory call.
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(this.Identifier, this.ModelNumber, 0));
        }

        public void Disconnect()
        {
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(this.Identifier, this.ModelNumber, 4));
        }

        /// <summary>
        /// Simulates this mock robot receiving the given bytes and dispatches the response, if any, through the bridge.
        /// </summary>
        public void ReceiveData(byte[] data)
        {
            var responsePacket = _commandParser.ParseBytePacket(data);
            // A null reply means the packet is asynchronous and expects no answer, so nothing is
            // dispatched.
            if (responsePacket == null)
            {
                DLog.Verbose("Client did not request response for packet: " + BitConverter.ToString(data));
                return;
            }
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateResponseUpdate(this.Identifier, responsePacket));
        }

        private string GenerateNewRandomSerialNumber()
        {
            var rand = new Random();
            var serialNumberAsBytes = new List<byte>(); 
            // Six random bytes become a 12-character hex string with no separators. The Bluetooth
            // name handler decodes it back into six bytes.
            for (int i = 0; i < 6; i++) 
            {
                serialNumberAsBytes.Add((byte)rand.Next(0, 255));
            }
            return BitConverter.ToString(serialNumberAsBytes.ToArray()).Replace("-", string.Empty);
        }

        private void StartPowerNotifications()
        {
            _coroutineManager.PowerStateNeedsUpdate += HandlePowerStateNeedsUpdate;
            _coroutineManager.StartPowerNotifications();
        }

        private void StopPowerNotifications()
        {
            // The coroutine is stopped first, then the handler is removed.
            _coroutineManager.StopPowerNotifications();
            _coroutineManager.PowerStateNeedsUpdate -= HandlePowerStateNeedsUpdate;
        }

        private void HandlePowerStateNeedsUpdate()
        {
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateResponseUpdate(this.Identifier, MockNotificationResponseFactory.MakePowerNotification(this)));
        }
    }
}
