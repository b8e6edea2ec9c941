namespace RennoVex.Internal.Mock.Firmware
{
    using Responses.Notifications;

    internal static class MockNotificationResponseFactory
    {
        internal static byte[] MakePowerNotification(MockNativeRobot robot)
        {
            // The payload is a single byte holding the battery state enum value.
            return MockResponseFactory.MakeNotification(AsynchronousId.PowerNotification, new[] { (byte)robot.BatteryState });
        }
    }
}
