/*
 * Turns subscriptions to per-sensor events into a streaming request for the robot, and passes the
 * robot's streamed readings back out to those subscribers. The constructor registers the response
 * types on the robot and hooks its response event. StartDataStreaming and StopDataStreaming each
 * build one device message, whose mask is derived from which sensor events have handlers at that
 * moment. Incoming sensor notifications are dispatched reading by reading, only to events with
 * subscribers and only for readings present in the notification. Because the mask is computed when
 * the message is built, handlers must be attached before StartDataStreaming for their sensor to be
 * requested.
 */
using RennoVex.Responses;
using RennoVex.Sensor;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// Control for getting sensor updates.
    /// 
    /// You can register blocks for various sensors and start streaming with the period.
    /// </summary>
    public class SensorControl : IGyroNotifier
    {
        public delegate void LocationUpdatedDelegate(Robot robot, LocatorReading reading);
        public delegate void VelocityUpdatedDelegate(Robot robot, LocatorReading velocityReading);
        public delegate void AccelerometerUpdatedDelegate(Robot robot, AccelerometerReading reading);
        public delegate void GyrometerUpdatedDelegate(Robot robot, GyroReading reading);
        public delegate void AttitudeUpdatedDelegate(Robot robot, AttitudeReading reading);
        public delegate void QuaternionUpdatedDelegate(Robot robot, QuaternionReading reading);
        
        public event LocationUpdatedDelegate LocationUpdated
        {
            add { this._locationUpdatedInvoker += value; }
            remove { this._locationUpdatedInvoker -= value; }
        }
        
        public event VelocityUpdatedDelegate VelocityUpdated
        {
            add { this._velocityUpdatedInvoker += value; }
            remove { this._velocityUpdatedInvoker -= value; }
        }
        
        public event AccelerometerUpdatedDelegate AccelerometerUpdated
        {
            add { this._accelerometerUpdatedInvoker += value; }
            remove { this._accelerometerUpdatedInvoker -= value; }
        }
        
        public event GyrometerUpdatedDelegate GyrometerUpdated
        {
            add { this._gyrometerUpdatedInvoker += value; }
            remove { this._gyrometerUpdatedInvoker -= value; }
        }
        
        public event AttitudeUpdatedDelegate AttitudeUpdated
        {
            add { this._attitudeUpdatedInvoker += value; }
            remove { this._attitudeUpdatedInvoker -= value; }
        }
        
        public event QuaternionUpdatedDelegate QuaternionUpdated
        {
            add { this._quaternionUpdatedInvoker += value; }
            remove { this._quaternionUpdatedInvoker -= value; }
        }
        
        public event GyroLimitExceededDelegate GyroLimitExceeded
        {
            add { this._gyroLimitExceededInvoker += value; }
            remove { this._gyroLimitExceededInvoker -= value; }
        }
        
        /// <summary>
        /// The requested frequency is divided into this value to get the divisor sent to the robot.
        /// </summary>
        private static int _kRobotNativeHz = 400;

        /// <summary>
        /// Backing delegates for the events above; GenerateMask checks them for null to decide
        /// which sensors to request, and the response handler checks them again before invoking.
        /// </summary>
        private LocationUpdatedDelegate _locationUpdatedInvoker;
        private VelocityUpdatedDelegate _velocityUpdatedInvoker;
        private AccelerometerUpdatedDelegate _accelerometerUpdatedInvoker;
        private GyrometerUpdatedDelegate _gyrometerUpdatedInvoker;
        private AttitudeUpdatedDelegate _attitudeUpdatedInvoker;
        private QuaternionUpdatedDelegate _quaternionUpdatedInvoker;
        private GyroLimitExceededDelegate _gyroLimitExceededInvoker;

        private Robot _robot;

        #region Initializers
        
        public SensorControl(Robot robot)
        {
            this._robot = robot;

            // Registering first lets the robot turn replies and notifications into these response
            // types before HandleRobotReceivedResponse, which is subscribed last, receives them.
            this._robot.RegisterResponseType(new DeviceCommandId(0x02, 0x16), typeof(GetTemperatureResponse));
            this._robot.RegisterAsyncResponseType(AsynchronousId.SensorDataStreaming, typeof(SensorUpdateNotification));
            this._robot.RegisterAsyncResponseType(AsynchronousId.GyroAxisLimitExceeded, typeof(GyroLimitExceededNotification));
            this._robot.RobotReceivedResponse += this.HandleRobotReceivedResponse;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Mask carried by the most recent streaming message built here; it is zero after
        /// StopDataStreaming or after any call with a frequency of zero or less.
        /// </summary>
        public ulong CurrentMask { get; private set; }

        #endregion
        
        #region Message Helpers

        /// <summary>
        ///   Starts data streaming at the specified frequency on the sensors for which you have registered blocks.
        /// </summary>
        /// <param name="hz">The update frequency in Hz. Max is 400Hz.</param>
        public void StartDataStreaming(int hz)
        {
            this._robot.WriteMessage(this.CreateDataStreamingMessage(hz), null);
        }

        /// <summary>
        ///   Stops data streaming on all sensors.
        /// </summary>
        public void StopDataStreaming()
        {
            // A frequency of zero takes the stop branch in CreateDataStreamingMessage, so the
            // message carries a zero mask and a divisor of 1.
            this._robot.WriteMessage(this.CreateDataStreamingMessage(0), null);
        }

        private DeviceMessage CreateDataStreamingMessage(int hz)
        {
            int divisor;
            // A zero or negative frequency is treated as a stop request and clears CurrentMask.
            if (hz > 0)
            {
                this.CurrentMask = GenerateMask();
                // Integer division: 400 / 50 gives 8, 400 / 400 gives 1, and 400 / 150 truncates
                // to 2; any frequency above 400 yields 0.
                divisor = _kRobotNativeHz / hz;
            }
            else
            {
                this.CurrentMask = 0;
                divisor = 1;
            }

            // BitUtils.ConvertToByteArray packs the divisor and the packet count into two bytes
            // each and the mask into eight.
            byte[] divisorByteArray = RennoVex.Utils.BitUtils.ConvertToByteArray(divisor, 2);
            byte[] packetCountArray = RennoVex.Utils.BitUtils.ConvertToByteArray(1, 2);
            byte[] maskByteArray = RennoVex.Utils.BitUtils.ConvertToByteArray(this.CurrentMask, 8);

            // The payload is 13 bytes: divisor, packet count (always 1), mask bytes 4 to 7, a zero
            // byte, then mask bytes 0 to 3, so the two 4-byte halves of the converted mask are
            // sent in swapped order around the zero byte.
            return new DeviceMessage(0x02, 0x11, new byte[] { divisorByteArray[0], divisorByteArray[1], packetCountArray[0], packetCountArray[1], 
                maskByteArray[4], maskByteArray[5], maskByteArray[6], maskByteArray[7], 0x00, maskByteArray[0], 
                maskByteArray[1], maskByteArray[2], maskByteArray[3] });
        }

        //  All sensor streaming flags are buried deep in this 64 bit magical mask
        private ulong GenerateMask()
        {
            // Each sensor event with at least one handler ORs its own fixed bit group into the
            // mask. The groups do not overlap, so the order of the checks does not matter. With no
            // handlers at all the mask stays 0.
            ulong mask = 0;

            if (null != this._accelerometerUpdatedInvoker)
            {
                mask = mask | (ulong)0xE000;
            }
            if (null != this._attitudeUpdatedInvoker)
            {
                mask = mask | (ulong)0x70000;
            }
            if (null != this._gyrometerUpdatedInvoker)
            {
                mask = mask | (ulong)0x1C00;
            }
            if (null != this._locationUpdatedInvoker)
            {
                mask = mask | (ulong)0x0C00000000000000;
            }
            if (null != this._quaternionUpdatedInvoker)
            {
                mask = mask | (ulong)0xF000000000000000;
            }
            if (null != this._velocityUpdatedInvoker)
            {
                mask = mask | (ulong)0x0180000000000000;
            }

            return mask;
        }
        
        #endregion

        #region Robot Event Handlers

        /// <summary>
        /// A notification carrying several readings raises several events, in the fixed order
        /// attitude, accelerometer, gyro, quaternion, location, velocity. Handlers receive the
        /// robot stored at construction rather than the robot argument.
        /// </summary>
        private void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            if (response is SensorUpdateNotification)
            {
                SensorUpdateNotification notification = (SensorUpdateNotification)response;

                if (null != notification.Attitude && null != this._attitudeUpdatedInvoker)
                {
                    this._attitudeUpdatedInvoker(this._robot, notification.Attitude);
                }

                if (null != notification.Accelorometer && null != this._accelerometerUpdatedInvoker)
                {
                    this._accelerometerUpdatedInvoker(this._robot, notification.Accelorometer);
                }

                if (null != notification.Gyrometer && null != this._gyrometerUpdatedInvoker)
                {
                    this._gyrometerUpdatedInvoker(this._robot, notification.Gyrometer);
                }

                if (null != notification.Quat && null != this._quaternionUpdatedInvoker)
                {
                    this._quaternionUpdatedInvoker(this._robot, notification.Quat);
                }

                if (null != notification.Location && null != this._locationUpdatedInvoker)
                {
                    this._locationUpdatedInvoker(this._robot, notification.Location);
                }

                if (null != notification.Velocity && null != this._velocityUpdatedInvoker)
                {
                    this._velocityUpdatedInvoker(this._robot, notification.Velocity);
                }
            }
            else if (response is GyroLimitExceededNotification)
            {
                // Handled independently of CurrentMask: the notification is logged and its axis
                // value is passed to GyroLimitExceeded handlers, if any.
                DLog.Log("ReceiveRobotResponse (drive control): Gyro Exceeded");
                GyroLimitExceededNotification notification = ((GyroLimitExceededNotification) response);
                if (null != this._gyroLimitExceededInvoker)
                {
                    this._gyroLimitExceededInvoker(this._robot, notification.GyroAxisLimitExceeded);
                }
            }
        }

        #endregion
    }
}
