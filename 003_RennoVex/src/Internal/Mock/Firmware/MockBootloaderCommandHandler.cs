/*
 * Answers every packet for the bootloader device with UnsupportedCommand and no data, echoing the
 * sequence number at packet index 4.
 */
namespace RennoVex.Internal.Mock.Firmware
{
    using RennoVex.Responses;
    internal static class MockBootloaderCommandHandler
    {
        internal static byte[] HandleBootloaderCommand(MockNativeRobot robot, byte[] packet)
        {
            return MockResponseFactory.MakeResponse(ResponseCode.UnsupportedCommand, packet[4], new byte[0]);
        }
    }
}
