/*
 * Turns the robot's power notifications into PowerStateUpdated calls that carry the previous and
 * the new battery state. The constructor registers PowerNotification for the power notification id
 * and subscribes to every response the robot receives. The other response types are ignored.
 * CurPowerState starts at BatteryState's default value, so a first notification with that value
 * raises nothing.
 */
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;

namespace RennoVex.Internal.Power
{
    /// <summary>
    /// Follows the robot's power notifications and reports each change of battery state.
    /// </summary>
    public class PowerMonitor
    {
        /// <summary>
        /// The explicit event accessors store subscribers in this field. It is null while there are
        /// none, which the null check before the call relies on.
        /// </summary>
        private PowerStateUpdatedDelegate _powerStateUpdatedInvoker;
        private Robot _robot;

        public event PowerStateUpdatedDelegate PowerStateUpdated
        {
            add { _powerStateUpdatedInvoker += value; }
            remove { _powerStateUpdatedInvoker -= value; }
        }

        public PowerMonitor(Robot robot)
        {
            _robot = robot;
            _robot.RegisterAsyncResponseType(AsynchronousId.PowerNotification, typeof(PowerNotification));
            _robot.RobotReceivedResponse += HandleRobotReceivedResponse;
        }

        public BatteryState CurPowerState { get; private set; }

        public BatteryState PreviousPowerState { get; private set; }

        private void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            var notification = response as PowerNotification;
            // The robot repeats its state; only a change is passed on.
            if (notification == null || notification.BatteryState == CurPowerState)
            {
                return;
            }

            // The previous state must be saved before CurPowerState is overwritten, or both
            // arguments of the event would carry the new state.
            PreviousPowerState = CurPowerState;
            CurPowerState = notification.BatteryState;
            DLog.Verbose("Power state {0} -> {1}", PreviousPowerState, CurPowerState);
            if (_powerStateUpdatedInvoker != null)
            {
                _powerStateUpdatedInvoker(_robot, PreviousPowerState, CurPowerState);
            }
        }
    }
}
