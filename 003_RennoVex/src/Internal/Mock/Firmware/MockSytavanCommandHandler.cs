namespace RennoVex.Internal.Mock.Firmware
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RennoVex.Responses;
    using RennoVex.Utils;

    internal static class MockSytavanCommandHandler
    {
        /// <summary>
        /// Handlers are keyed by the command id at packet index 3; the data starts at index 6.
        /// The robot drives, streams its sensors, detects collisions, keeps its option flags and
        /// the macro and OrbBasic program it was sent, and accepts the other set-commands callers
        /// send.
        /// </summary>
        private static Dictionary<byte, Func<MockNativeRobot, byte[], byte[]>> _sytavanCommandHandlerLookup = new Dictionary<byte, Func<MockNativeRobot, byte[], byte[]>>
        {
            { 0x01, Accept },                           // set heading
            { 0x02, Accept },                           // stabilization
            { 0x11, HandleSetDataStreamingCommand },
            { 0x12, HandleConfigureCollisionDetectionCommand },
            { 0x20, HandleSetRGBLEDCommand },
            { 0x21, Accept },                           // back LED
            { 0x30, HandleRollCommand },
            { 0x35, HandleSetPersistentOptionFlagsCommand },
            { 0x36, HandleGetPersistentOptionFlagsCommand },
            { 0x37, HandleSetTemporaryOptionFlagsCommand },
            { 0x38, HandleGetTemporaryOptionFlagsCommand },
            { 0x50, Accept },                           // run macro
            { 0x51, HandleSaveMacroCommand },           // save temporary macro
            { 0x52, HandleSaveMacroCommand },           // save macro
            { 0x54, Accept },                           // reinitialize macro executive
            { 0x55, Accept },                           // abort macro
            { 0x57, Accept },                           // set macro parameter
            { 0x58, Accept },                           // save macro chunk
            { 0x60, HandleEraseOrbBasicCommand },
            { 0x61, HandleAppendOrbBasicFragmentCommand },
            { 0x62, Accept },                           // run OrbBasic program
            { 0x63, Accept }                            // abort OrbBasic program
        };

        internal static byte[] HandleSytavanCommand(MockNativeRobot robot, byte[] packet)
        {
            Func<MockNativeRobot, byte[], byte[]> handler;
            if (_sytavanCommandHandlerLookup.TryGetValue(packet[3], out handler))
            {
                return handler(robot, packet);
            }
            // Every other Sytavan command is answered as unsupported, echoing the sequence number at
            // packet index 4.
            return MockResponseFactory.MakeResponse(ResponseCode.UnsupportedCommand, packet[4], new byte[0]);
        }

        /// <summary>
        /// The payload is the macro id, two flag bytes and the macro's commands.
        /// </summary>
        private static byte[] HandleSaveMacroCommand(MockNativeRobot robot, byte[] packet)
        {
            robot.SavedMacro = Payload(packet);
            return Accept(robot, packet);
        }

        /// <summary>
        /// The payload is red, green and blue, then a flag byte.
        /// </summary>
        private static byte[] HandleSetRGBLEDCommand(MockNativeRobot robot, byte[] packet)
        {
            robot.LedColor = Payload(packet).Take(3).ToArray();
            return Accept(robot, packet);
        }

        private static byte[] HandleEraseOrbBasicCommand(MockNativeRobot robot, byte[] packet)
        {
            robot.OrbBasicProgram.Clear();
            return Accept(robot, packet);
        }

        /// <summary>
        /// A fragment's first byte names the storage area; the program text follows.
        /// </summary>
        private static byte[] HandleAppendOrbBasicFragmentCommand(MockNativeRobot robot, byte[] packet)
        {
            robot.OrbBasicProgram.AddRange(Payload(packet).Skip(1));
            return Accept(robot, packet);
        }

        /// <summary>
        /// The data between the length byte (index 5, which counts the checksum too) and the
        /// checksum.
        /// </summary>
        private static byte[] Payload(byte[] packet)
        {
            return packet.Skip(6).Take(packet[5] - 1).ToArray();
        }

        private static byte[] Accept(MockNativeRobot robot, byte[] packet)
        {
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
        }

        /// <summary>
        /// Data: speed (0 to 255), heading (2 bytes), mode; mode 0 stops.
        /// </summary>
        private static byte[] HandleRollCommand(MockNativeRobot robot, byte[] packet)
        {
            robot.Roll(BitUtils.ToUInt16(packet, 7), packet[9] == 0 ? (byte)0 : packet[6]);
            return Accept(robot, packet);
        }

        /// <summary>
        /// Data: divisor of 400 Hz (2 bytes), frames per packet (2), mask bits 31 to 0 (4), packet
        /// count (1), mask bits 63 to 32 (4). One frame a packet, streaming until an empty mask.
        /// </summary>
        private static byte[] HandleSetDataStreamingCommand(MockNativeRobot robot, byte[] packet)
        {
            ulong mask = BitUtils.ToUInt32(packet, 10) | ((ulong)BitUtils.ToUInt32(packet, 15) << 32);
            robot.SetDataStreaming(mask, Math.Max(1, (int)BitUtils.ToUInt16(packet, 6)));
            return Accept(robot, packet);
        }

        /// <summary>
        /// Data: method (0 turns detection off), then thresholds and dead time, which the mock does
        /// not use.
        /// </summary>
        private static byte[] HandleConfigureCollisionDetectionCommand(MockNativeRobot robot, byte[] packet)
        {
            robot.CollisionDetectionEnabled = packet[6] != 0;
            return Accept(robot, packet);
        }

        private static byte[] HandleSetTemporaryOptionFlagsCommand(MockNativeRobot robot, byte[] packet)
        {
            robot.TemporaryOptionFlags = BitUtils.ToUInt32(packet, 6);
            return Accept(robot, packet);
        }

        private static byte[] HandleGetTemporaryOptionFlagsCommand(MockNativeRobot robot, byte[] packet)
        {
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], BitUtils.ConvertToByteArray(robot.TemporaryOptionFlags, 4));
        }

        private static byte[] HandleSetPersistentOptionFlagsCommand(MockNativeRobot robot, byte[] packet)
        {
            // The four flag bytes follow the length byte at index 5.
            var index = 6;
            robot.PersistentOptionFlags = BitUtils.ConvertTo32Bit(packet, ref index, 4, false);
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
        }

        private static byte[] HandleGetPersistentOptionFlagsCommand(MockNativeRobot robot, byte[] packet)
        {
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], BitUtils.ConvertToByteArray(robot.PersistentOptionFlags, 4));
        }
    }
}
