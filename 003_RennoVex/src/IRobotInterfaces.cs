using System;
using UnityEngine;
using RennoVex;
using RennoVex.Language;
using RennoVex.Internal.Power;

namespace RennoVex
{
	/// <summary>
	/// What type of sleep to enter.
	/// </summary>
	public enum SleepType : byte
	{
		/// <summary>
		/// Enter a normal sleep and wake up when rolled on.  Light and back LED and streaming sensors
		/// will not be available.
		/// </summary>
		Normal = 0x00,


        /// <summary>
		/// Enter a deep sleep and it will need to be physically woken up by placing on charger or pressing button.
        /// </summary>
		Deep = 0x01
	}

	/// <summary>
	/// All of the possible states a robot's connection can be in.
	/// </summary>
	public enum RobotState
	{
		/// <summary>
		/// The robot is visible and can be connected too.
		/// </summary>
		Visible = 1,

		/// <summary>
		/// The connect request has been sent, but is not yet complete.
		/// </summary>
		Connecting,

		/// <summary>
		/// The robot is connected, however not ready to be used.
		/// </summary>
		Connected,

		/// <summary>
		/// The robot's connection is ready to be used.
		/// </summary>
		Online,

		/// <summary>
		/// The robot is unable to be used right now.
		/// </summary>
		Offline,

		/// <summary>
		/// The disconnect request has been sent, but is not yet complete.
		/// </summary>
		Disconnecting,

		/// <summary>
		/// The robot is not currently connected.
		/// </summary>
		Disconnected,

		/// <summary>
		/// The application attempted to connect to the robot, but the connection request failed.
		/// </summary>
		FailedConnect
	}

	/// <summary>
	/// Called when the power state of the robot is updated.
	/// </summary>
	/// <param name="robot">The robot object responsible for this action.</param>
	/// <param name="previousState">State prior to the last state change.</param>
	/// <param name="currentState">The new state after the changes.</param>
	public delegate void PowerStateUpdatedDelegate(Robot robot, BatteryState previousState, BatteryState currentState);

	/// <summary>
	/// Called when the robot has changed states. States include connecting,
	/// connected, online, offline, disconnecting, etc.
	/// </summary>
	/// <param name="robot">Robot object responsible for this action.</param>
	/// <param name="previousState">State prior to the last state change.</param>
	/// <param name="newState">The new state after the changes.</param>
	public delegate void RobotChangedStateDelegate(Robot robot, RobotState previousState, RobotState newState);

	/// <summary>
	/// Delegate called when the robot receives an async / synchronous response.
	/// </summary>
	/// <param name="robot">Robot object responsible for this action.</param>
	/// <param name="response">The received response information.</param>
	public delegate void RobotReceivedResponseDelegate(Robot robot, Responses.Response response);

	/// <summary>
	/// Delegate called when robot signal strength information is received.
	/// </summary>
	/// <param name="robot">Robot object responsible for this action.</param>
	/// <param name="signalStrength">Signal strength scaled 0-75.</param>
	public delegate void RobotSignalStrengthUpdatedDelegate(Robot robot, int signalStrength);

	/// <summary>
	/// Delegate called when robot radio ack response received.
	/// </summary>
	/// <param name="robot">Robot object responsible for this action.</param>
	public delegate void RobotReceivedRadioAckDelegate(Robot robot);

	/// <summary>
	/// Identifier used for selecting robot when connecting.
	/// </summary>
	/// <remarks>
	/// The radio descript is used to allow more intelligent connections.
	/// Using the radio descriptor, even if multiple robot types are available
    /// the correct robot will connect.
	/// </remarks>
    public enum RadioDescriptorIdentifier : byte
    {
        /// <summary>
        /// Connect to any type of available Bluetooth LE robot.
        /// </summary>
        All = 0x00,

        /// <summary>
		/// Connect to any type of available Ollie Bluetooth LE robot.
        /// </summary>
        Ollie = 0x01,

        /// <summary>
		/// Connect to any type of available Ray Bluetooth LE robot.
        /// </summary>
        Ray = 0x02,

        /// <summary>
		/// Connect to any type of available Ball Bluetooth LE robot.
        /// </summary>
        WeBall = 0x03
    }

	/// <summary>
	/// Interface to enable or disable power state notifications from the robot.
	/// </summary>
	public interface IPowerStateMonitor
	{
		/// <summary>
		/// Event for when the power state is updated.
		/// </summary>
		event PowerStateUpdatedDelegate PowerStateUpdated;

		/// <summary>
		/// The current battery power state of the robot.
		/// </summary>
		BatteryState PowerState
		{
			// Reflects the latest power state the robot reported; compare with PreviousPowerState
			// to see the transition.
			get;
		}

		/// <summary>
		/// The previous battery power state of the robot.
		/// </summary>
		BatteryState PreviousPowerState
		{
			// Holds the state that was current before the latest change, the same pair passed to
			// PowerStateUpdated.
			get;
		}

		/// <summary>
		/// Enables power state notifications sent from robot.
		/// </summary>
		void EnablePowerStateNotifications();
	}

	/// <summary>
	/// Enable sleeping or waking the robot.
	/// </summary>
	public interface ISleepable
	{
		/// <summary>
		/// Sleep the robot.
		/// </summary>
		void Sleep(SleepType type = SleepType.Normal);
	}

	/// <summary>
	/// Raised on every connection state transition with both the old and the new RobotState.
	/// </summary>
	public interface IRobotChangedStateNotifier
	{
		/// <summary>
		/// Robot changed state event.
		/// </summary>
		event RobotChangedStateDelegate RobotChangedState;
	}

	/// <summary>
	/// Delivers each response the robot sends, whether asynchronous or a reply to a command.
	/// </summary>
	public interface IRobotReceivedResponseNotifier
	{
		/// <summary>
		/// Robot received response event.
		/// </summary>
		event RobotReceivedResponseDelegate RobotReceivedResponse;
	}

	/// <summary>
	/// Reports signal strength as an int on the 0-75 scale given on the delegate.
	/// </summary>
	public interface IRobotSignalStrengthUpdatedNotifier
	{
		/// <summary>
		/// Robot signal strength update event.
		/// </summary>
		event RobotSignalStrengthUpdatedDelegate RobotSignalStrengthUpdated;
	}

	/// <summary>
	/// Fires on a radio ack, which carries no payload beyond the robot.
	/// </summary>
	public interface IRadioAckNotifier
	{
		/// <summary>
		/// Robot radio ack received event.
		/// </summary>
		event RobotReceivedRadioAckDelegate RobotReceivedRadioAck;
	}

    /// <summary>
    /// Exposes the messenger that sends Oval programs and raises their events.
    /// </summary>
    public interface IOvalControlManager
    {
        /// <summary>
        /// Oval driving control manager.
        /// </summary>
        IOvalMessenger OvalControl { get; }
    }
}
