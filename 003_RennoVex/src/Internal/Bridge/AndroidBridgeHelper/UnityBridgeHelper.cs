/*
 * Holds the Java class name and method names of the native robot bridge as constants, so every
 * call site shares one spelling. A name changed on only one side fails when the call runs, not at
 * build time.
 */
namespace RennoVex.Internal.Bridge.AndroidBridgeHelper
{
	public static class UnityBridgeHelper
	{
		public const string Class = "com.ixdeno.unity.UnityBridge";

		public static class Method
		{
			/// <summary>
			/// Constant names need not match the Java names: GetInstance maps to sharedBridge, and
			/// GetBtState to getBluetoothState.
			/// </summary>
			public const string GetInstance = "sharedBridge";
			public const string StartDiscovery = "startDiscovery";
			public const string StopDiscovery = "stopDiscovery";
			public const string GetBtState = "getBluetoothState";
			public const string SetMaxConnectedRobots = "setMaxConnectedRobots";
			public const string ConnectRobot = "connectRobot";
			public const string DisconnectRobot = "disconnectRobot";
			public const string SendCommand = "sendCommand"; 
			public const string Sleep = "sleep";
			public const string GetSerialNumber = "getSerialNumber";
			public const string SetRadioDescriptor = "setRadioDescriptor";
			public const string SetConnectStrategy = "setConnectStrategy";
			public const string SetProximitySignalStrengthThreshold = "setProximitySignalStrengthThreshold";
			public const string SetRobotNameToConnect = "setRobotNameToConnect";
		}
	}
}
