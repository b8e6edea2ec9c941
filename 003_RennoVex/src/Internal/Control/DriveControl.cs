using UnityEngine;

using RennoVex.Utils;
using RennoVex.Responses;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// Sends heading and speed commands and remembers the last requested heading, so Stop can keep
    /// the robot facing the same way.
    /// </summary>
    public class DriveControl : IDriveable
    {
        /// <summary>
        /// Holds the heading as requested, before any soft calibration offset or clamping.
        /// </summary>
        private int m_lastCommandedHeading;

        private Robot _robot;
        private bool m_stabilization;

        public DriveControl(Robot sytavan)
        {
            _robot = sytavan;
        }

        /// <summary>
        /// Returns the last commanded heading in absolute degrees.
        /// </summary>
        public int LastCommandedHeading {
            get { return m_lastCommandedHeading; }
        }

        /// <summary>
        /// True if stabilization is ON, forward is 0, false otherwise.
        /// </summary>
        public bool Stabilization
        {
            get
            {
                return m_stabilization;
            }
            set
            {
                m_stabilization = value;
                // The null check lets the flag be set even when no robot is attached; the other
                // methods in this class do not check.
                if (_robot != null)
                    _robot.WriteMessage(new DeviceMessage(0x02, 0x02, new byte[] { m_stabilization ? (byte)0x01 : (byte)0x00 }));
            }
        }

        #region Interface IDriveable

        /// <summary>
        /// Immediately sets the heading on the robot
        /// </summary>
        /// <param name="heading">Absolute heading in degrees.</param>
        public void SetHeading(int heading)
        {
            // Only the first two bytes of the converted heading are sent.
            byte[] value = BitUtils.ConvertToByteArray(heading, sizeof (short));
            DeviceMessage message = new DeviceMessage(0x02, 0x01, new[] { value[0], value[1] }) { RequestsResponse = false };
            _robot.WriteMessage(message);
        }

        /// <summary>
        /// Drives forward in the heading
        /// </summary>
        /// <param name="heading">Absolute heading which is the direction Sytavan will drive</param>
        /// <param name="speed">Forward speed from 0-1.</param>
        public void Roll(int heading, float speed)
        {
            Roll(heading, speed, 0x01);
        }

        public void Roll(int heading, float speed, byte mode)
        {
            var processedSpeed = CalculateSpeed(speed);
            // Stores the heading before the offset is applied, so Stop does not apply the soft
            // calibration offset twice.
            m_lastCommandedHeading = heading;

            // handle soft calibrate
            if (_robot is Sytavan && ((Sytavan) _robot).SoftCalibrateEnable)
            {
                heading = Angle.Add(heading, ((Sytavan) _robot).SoftCalibrateOffset );
            }
            
            // Clamps instead of wrapping, so -10 becomes 0 rather than 350. Angle.Add is expected
            // to keep its result in range already.
            heading = Mathf.Clamp(heading, 0, 359);

            DeviceMessage message = CreateRollCommand(heading, processedSpeed, mode);
            message.RequestsResponse = false;
            _robot.WriteMessage(message);
        }

        /// <summary>
        /// Immediately stops Sytavan
        /// </summary>
        public void Stop()
        {
            // Rolls with speed 0 and mode 0 on the last heading, so the robot stops without
            // turning.
            Roll(m_lastCommandedHeading, 0, 0);
        }
        #endregion

        private DeviceMessage CreateRollCommand(int heading, float speed, byte goByte)
        {
            byte[] convArray = BitUtils.ConvertToByteArray(heading,  sizeof(short));
            return new DeviceMessage(
                0x02,
                0x30,
                new[] {
                    (byte) (speed * 255f),
                    convArray[0],
                    convArray[1],
                    goByte
                });
        }

        private float CalculateSpeed(float speed)
        {
            if (_robot is Sytavan && ((Sytavan)_robot).SoulManager != null)
            {
                // When a soul manager is present, speed is capped at 0.9 unless the robot is
                // boosting, in which case full speed is sent for any positive requested speed.
                return ((Sytavan)_robot).SoulManager.BoostHandler.IsBoosting && speed > 0f ? 1f : Mathf.Clamp(speed, 0f, 0.9f);
            }
            return Mathf.Clamp(speed, 0f, 1f);
        }
    }
}
