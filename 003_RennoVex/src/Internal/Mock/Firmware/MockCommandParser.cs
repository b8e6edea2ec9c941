namespace RennoVex.Internal.Mock.Firmware
{
    using System;
    using System.Collections.Generic;
    using Responses;

    internal class MockCommandParser
    {
        /// <summary>
        /// Handlers are keyed by the device id at packet index 2. An unknown id gets an
        /// UnknownDevice reply.
        /// </summary>
        private readonly Dictionary<byte, Func<MockNativeRobot, byte[], byte[]>> _deviceIdLookup = new Dictionary<byte, Func<MockNativeRobot, byte[], byte[]>>
        {
            { 0, MockCoreCommandHandler.HandleCoreCommand },
            { 1, MockBootloaderCommandHandler.HandleBootloaderCommand },
            { 2, MockSytavanCommandHandler.HandleSytavanCommand }
        };

        private MockNativeRobot _robot;

        internal MockCommandParser(MockNativeRobot nativeRobot)
        {
            _robot = nativeRobot;
        }

        internal byte[] ParseBytePacket(byte[] packet)
        {
            // The robot starts responding with "Fragment Error" responses when we get down
            // to 6 bytecodes or less, but the commands that are received are sent from the provided
            // emulation library in the Sytavan-Unity3d project. These are very generic. For the time 
            // being we only check if the packet is over 2 bytes (preamble), otherwise we send back 
            // a fragment error.
            if (packet.Length < 2)
            {
                return MockResponseFactory.MakeResponse(ResponseCode.FragmentError, 0, new byte[0]);
            }
            // Check commands for validity. Basically the absolute minimum structure on top of the preamble and checksum 
            // are DID and CID. Payload and seqnum are optional but likely found in most commands.
            if (packet.Length < 7)
            {
                // 0xFE in the second byte marks an asynchronous packet. A short one of these gets
                // no reply at all, not even a fragment error.
                if (packet[1] == 0xFE)
                {
                    return null;
                }
                else
                {
                    var sequenceNumber = (byte)0;
                    // The sequence number sits at index 4, so it only exists when the packet has
                    // at least five bytes. Otherwise 0 is echoed.
                    if (packet.Length >= 5)
                    {
                        sequenceNumber = packet[4];
                    }
                    return MockResponseFactory.MakeResponse(ResponseCode.FragmentError, sequenceNumber, new byte[0]);
                }
            }
            byte[] returnBytes;
            Func<MockNativeRobot, byte[], byte[]> commandHandler;
            // The handler runs even for asynchronous packets, so side effects such as toggling
            // power notices still happen.
            if (_deviceIdLookup.TryGetValue(packet[2], out commandHandler))
            {
                returnBytes = commandHandler(_robot, packet);
            }
            else
            {
                returnBytes = MockResponseFactory.MakeResponse(ResponseCode.UnknownDevice, packet[4], new byte[0]);
            }

            // For asynchronous packets the handler's reply is computed but dropped.
            if (packet[1] == 0xFE)
            {
                // Async packet, not a response packet. Shouldn't have return packet.
                return null;
            }
            return returnBytes;
        }
    }
}
