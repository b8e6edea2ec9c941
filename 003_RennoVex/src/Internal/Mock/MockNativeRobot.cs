namespace RennoVex.Internal.Mock
{
    using System;
    using System.Collections.Generic;
    using Responses.Notifications;
    using Bridge;
    using Firmware;
    using OptionFlags;
    using Power;
    using RennoVex.Utils;
    using UnityEngine;
    using Version;

    /// <summary>
    /// Simulated robot that answers command packets and sends power notices through the bridge,
    /// with no hardware attached. It rolls on the engine's frame clock, streams its sensors and
    /// reports collisions.
    /// </summary>
    public class MockNativeRobot
    {
        public const int DefaultModelNumber = 0;

        /// <summary>
        /// Roll speed 255 drives this fast; speed changes ramp at DriveAcceleration. A stop asked
        /// for while the ball moves at AbruptStopSpeed or faster stops it dead, as a collision.
        /// </summary>
        private const float FullSpeed = 200f; // cm/s
        private const float DriveAcceleration = 300f; // cm/s^2
        private const float AbruptStopSpeed = FullSpeed / 2f;
        private const float Gravity = 981f; // cm/s^2

        /// <summary>
        /// Accelerometer values are streamed in the device's raw scale, 4096 to 1 g.
        /// </summary>
        private const float AccelerometerPerG = 4096f;

        /// <summary>
        /// The sensors sample at 400 Hz; the streaming command asks for every n-th sample.
        /// </summary>
        private const float NativeSensorHz = 400f;

        private static readonly Dictionary<string, MockNativeRobot> _robots = new Dictionary<string, MockNativeRobot>();

        private MockNativeRobotCoroutineManager _coroutineManager;
        private bool _powerNotificationsEnabled;
        private MockCommandParser _commandParser;
        private IBridgeBase _bridgeBase;

        private Vector2 _position; // cm, heading 0 along +Y, heading 90 along +X
        private Vector2 _velocity; // cm/s
        private Vector2 _velocityAtLastSample;
        private Vector3 _jolt; // g, added to the next sample
        private ulong _streamingMask;
        private float _samplePeriod;
        private float _untilNextSample;
        private float _sinceLastSample;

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

            // A soul-carrying robot leaves the factory with its soul enabled.
            PersistentOptionFlags = (uint)(PersistentOptionFlag.DefaultSettings | PersistentOptionFlag.EnableSoul);
            _coroutineManager.FrameElapsed += HandleFrameElapsed;
            _coroutineManager.StartFrameUpdates();
            _robots[identifier] = this;
        }

        /// <summary>
        /// The mock robot made for the given identifier (a Robot's Identifier), or null.
        /// </summary>
        public static MockNativeRobot WithIdentifier(string identifier)
        {
            MockNativeRobot robot;
            _robots.TryGetValue(identifier, out robot);
            return robot;
        }

        public string Identifier { get; private set; }

        public int ModelNumber { get; private set; }

        public string Name { get; internal set; }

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

        /// <summary>
        /// The last macro saved to the robot (id, flags and commands), null before any.
        /// </summary>
        internal byte[] SavedMacro { get; set; }

        /// <summary>
        /// The main LED's red, green and blue as last set, null before any.
        /// </summary>
        internal byte[] LedColor { get; set; }

        /// <summary>
        /// The OrbBasic program text loaded since the last erase.
        /// </summary>
        internal List<byte> OrbBasicProgram { get; } = new List<byte>();

        internal int Heading { get; private set; }

        internal byte Speed { get; private set; }

        internal bool CollisionDetectionEnabled { get; set; }

        internal uint PersistentOptionFlags { get; set; }

        internal uint TemporaryOptionFlags { get; set; }

        /// <summary>
        /// Seconds without commands before the robot sleeps, as last set; 0 before any.
        /// </summary>
        internal int InactivityTimeout { get; set; }

        /// <summary>
        /// The auto-reconnect switch and delay in seconds, as last set.
        /// </summary>
        internal byte[] AutoReconnect { get; set; } = { 0, 0 };

        public void Connect()
        {
            // The last argument is the native notification: 0 (Connecting) on connect and 4
            // (Disconnected) on disconnect. Both notices use the same factory call.
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(this.Identifier, this.ModelNumber, 0));
        }

        public void Disconnect()
        {
            // The link is gone, so nothing streams any more.
            SetDataStreaming(0, 1);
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

        /// <summary>
        /// Someone shakes the ball: the next sensor sample reads this many g more along X.
        /// </summary>
        public void Shake(float g)
        {
            _jolt.x += g;
        }

        /// <summary>
        /// Someone bumps the ball, or it runs into something: it stops dead and, with collision
        /// detection on, reports a collision.
        /// </summary>
        public void Bump()
        {
            var speed = (byte)(_velocity.magnitude / FullSpeed * 255f);
            _velocity = Vector2.zero;
            if (CollisionDetectionEnabled)
            {
                var acceleration = SampleAcceleration();
                _bridgeBase.Dispatch(BridgeUpdateFactory.CreateResponseUpdate(this.Identifier,
                    MockNotificationResponseFactory.MakeCollisionNotification(acceleration, speed, (uint)(Time.time * 1000f))));
            }
        }

        /// <summary>
        /// The ball rolls out of the radio's range: the link is lost and nothing streams any more.
        /// </summary>
        public void LoseLink()
        {
            SetDataStreaming(0, 1);
            // 3 is the native Offline notification.
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(this.Identifier, this.ModelNumber, 3));
        }

        /// <summary>
        /// The robot goes to sleep at its next frame, after its acknowledgement has gone out, and
        /// the link drops.
        /// </summary>
        internal void Sleep()
        {
            _coroutineManager.FrameElapsed += GoToSleep;
        }

        private void GoToSleep(float seconds)
        {
            _coroutineManager.FrameElapsed -= GoToSleep;
            Disconnect();
        }

        internal void SendL1Diagnostics()
        {
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateResponseUpdate(this.Identifier,
                MockNotificationResponseFactory.MakeL1DiagnosticsNotification(this)));
        }

        /// <summary>
        /// Speed 0 to 255, heading in degrees. A stop from AbruptStopSpeed or faster is a bump.
        /// </summary>
        internal void Roll(int heading, byte speed)
        {
            Heading = heading;
            Speed = speed;
            if (speed == 0 && _velocity.magnitude >= AbruptStopSpeed)
            {
                Bump();
            }
        }

        /// <summary>
        /// Streams the sensors of the mask every divisor-th native sample; an empty mask stops.
        /// </summary>
        internal void SetDataStreaming(ulong mask, int divisor)
        {
            _streamingMask = mask;
            _samplePeriod = divisor / NativeSensorHz;
            _untilNextSample = _samplePeriod;
            _sinceLastSample = 0f;
            _velocityAtLastSample = _velocity;
            _jolt = Vector3.zero;
        }

        private void HandleFrameElapsed(float seconds)
        {
            var radians = Heading * Mathf.Deg2Rad;
            var wanted = new Vector2(Mathf.Sin(radians), Mathf.Cos(radians)) * (Speed / 255f * FullSpeed);
            var change = wanted - _velocity;
            var step = DriveAcceleration * seconds;
            _velocity = change.magnitude <= step ? wanted : _velocity + change.normalized * step;
            _position += _velocity * seconds;

            if (_streamingMask == 0)
            {
                return;
            }
            _sinceLastSample += seconds;
            _untilNextSample -= seconds;
            // At most one sample a frame; the phase is kept, so samples come at the asked rate on
            // average as far as the frame rate allows.
            if (_untilNextSample <= 0f)
            {
                _untilNextSample = Mathf.Max(_untilNextSample + _samplePeriod, 0f);
                var acceleration = SampleAcceleration();
                // Accelerometer X, Y, Z; locator position X, Y (cm); velocity X, Y (mm/s).
                var values = new Dictionary<int, float>
                {
                    { 15, acceleration.x }, { 14, acceleration.y }, { 13, acceleration.z },
                    { 59, _position.x }, { 58, _position.y },
                    { 56, _velocity.x * 10f }, { 55, _velocity.y * 10f }
                };
                _sinceLastSample = 0f;
                _velocityAtLastSample = _velocity;
                _jolt = Vector3.zero;
                _bridgeBase.Dispatch(BridgeUpdateFactory.CreateResponseUpdate(this.Identifier,
                    MockNotificationResponseFactory.MakeSensorNotification(_streamingMask, values)));
            }
        }

        /// <summary>
        /// What the accelerometer reads now, in its raw scale: the change of velocity since the
        /// last sample, gravity on Z, and any shake.
        /// </summary>
        private Vector3 SampleAcceleration()
        {
            var change = _sinceLastSample > 0f ? (_velocity - _velocityAtLastSample) / _sinceLastSample / Gravity : Vector2.zero;
            return (new Vector3(change.x, change.y, 1f) + _jolt) * AccelerometerPerG;
        }

        private string GenerateNewRandomSerialNumber()
        {
            var rand = new System.Random();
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
