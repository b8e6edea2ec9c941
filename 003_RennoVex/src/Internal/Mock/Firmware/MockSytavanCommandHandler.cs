namespace RennoVex.Internal.Mock.Firmware
{
    using RennoVex.Responses;
    internal static class MockSytavanCommandHandler
    {
        internal static byte[] HandleSytavanCommand(MockNativeRobot robot, byte[] packet)
        {
            // Every Sytavan command is answered as unsupported, echoing the sequence number at
            // packet index 4.
            return MockResponseFactory.MakeResponse(ResponseCode.UnsupportedCommand, packet[4], new byte[0]);
        }
    }
}
