/*
 * Answers core-device command packets for the mock robot. HandleCoreCommand picks a handler by the
 * command ID at packet index 3. Each handler reads its data from index 6 on, reads or updates the
 * robot's state, and builds a response that echoes the sequence number at index 4. Unknown IDs get
 * UnknownCommand with no data.
 */
namespace RennoVex.Internal.Mock.Firmware
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using RennoVex;

    using RennoVex.Responses;
    using RennoVex.Responses.Notifications;
    using RennoVex.Utils;
    using UnityEngine;

    internal static class MockCoreCommandHandler
    {
        private static Dictionary<byte, Func<MockNativeRobot, byte[], byte[]>> _coreCommandHandlerLookup = new Dictionary<byte, Func<MockNativeRobot, byte[], byte[]>>
        {
            { 0x02, HandleVersioningCommand },
            { 0x10, HandleSetBluetoothNameCommand },
            { 0x11, HandleGetBluetoothNameCommand },
            { 0x12, HandleSetAutoReconnectCommand },
            { 0x13, HandleGetAutoReconnectCommand },
            { 0x21, HandleSetPowerNotificationsCommand },
            { 0x22, HandleSleepCommand },
            { 0x25, HandleSetInactivityTimeoutCommand },
            { 0x40, HandleL1DiagnosticsCommand }
        };

        /// <summary>
        /// The robot acknowledges, then sends its report as a level 1 diagnostics notification.
        /// </summary>
        private static byte[] HandleL1DiagnosticsCommand(MockNativeRobot robot, byte[] packet)
        {
            // SendL1Diagnostics dispatches the notification at once, so it reaches the bridge
            // before this Ok response, which is dispatched only after the handler returns.
            robot.SendL1Diagnostics();
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
        }

        /// <summary>
        /// The robot acknowledges, then goes to sleep: its link drops.
        /// </summary>
        private static byte[] HandleSleepCommand(MockNativeRobot robot, byte[] packet)
        {
            // Sleep only schedules the disconnect for the next frame, so this Ok response goes out
            // before the link drops.
            robot.Sleep();
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
        }

        /// <summary>
        /// The payload is the on/off byte and the delay in seconds.
        /// </summary>
        private static byte[] HandleSetAutoReconnectCommand(MockNativeRobot robot, byte[] packet)
        {
            // Index 5 is the length byte, so the two data bytes are at 6 and 7; they are stored as
            // given and returned unchanged by the get command.
            robot.AutoReconnect = new[] { packet[6], packet[7] };
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
        }

        private static byte[] HandleGetAutoReconnectCommand(MockNativeRobot robot, byte[] packet)
        {
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], robot.AutoReconnect);
        }

        /// <summary>
        /// The payload is the timeout in seconds, high byte first.
        /// </summary>
        private static byte[] HandleSetInactivityTimeoutCommand(MockNativeRobot robot, byte[] packet)
        {
            // Example: data bytes 0x01, 0x2C give 256 + 44 = 300 seconds.
            robot.InactivityTimeout = (packet[6] << 8) | packet[7];
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
        }

        internal static byte[] HandleCoreCommand(MockNativeRobot nativeDevice, byte[] packet)
        {
            Func<MockNativeRobot, byte[], byte[]> handler;
            // The command ID sits at index 3, after the two start bytes and the device ID at index
            // 2.
            if (_coreCommandHandlerLookup.TryGetValue(packet[3], out handler))
            {
                return handler(nativeDevice, packet);
            }
            return MockResponseFactory.MakeResponse(ResponseCode.UnknownCommand, packet[4], new byte[0]);
        }

        private static byte[] HandleVersioningCommand(MockNativeRobot robot, byte[] packet)
        {
            var versioning = robot.Versioning;
            // Each dotted version string loses its dots and is parsed as a decimal byte, so "1.2"
            // becomes 12; digits worth more than 255, or any other character, make Convert.ToByte
            // throw.
            var responsePayload = new []
                {
                    versioning.Record,
                    versioning.ModelNumber,
                    versioning.Hardware,
                    versioning.MainSytavanAppMajor,
                    versioning.MainSytavanAppMinor,
                    Convert.ToByte(versioning.BootLoader.Replace(".", string.Empty)),
                    Convert.ToByte(versioning.OrbBasic.Replace(".", string.Empty)),
                    Convert.ToByte(versioning.MacroExecutive.Replace(".", string.Empty)),
                    Convert.ToByte(versioning.FirmwareApi.Major),
                    Convert.ToByte(versioning.FirmwareApi.Minor)
                };
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], responsePayload);
        }

        /// <summary>
        /// The payload is the new name in UTF-8; the robot takes it as its Bluetooth name.
        /// </summary>
        private static byte[] HandleSetBluetoothNameCommand(MockNativeRobot robot, byte[] packet)
        {
            // The length byte at index 5 counts the data plus the checksum, so the four-byte name
            // "Ball" arrives with length 5 and 5 - 1 bytes are read.
            robot.Name = Encoding.UTF8.GetString(packet, 6, packet[5] - 1);
            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
        }

        private static byte[] HandleGetBluetoothNameCommand(MockNativeRobot robot, byte[] packet)
        {
            var nameString = robot.Name;
            var nameUbytes = Encoding.UTF8.GetBytes(nameString);
            // Payload: 16 bytes of name, zero-padded, then the address bytes, then four zero
            // bytes, all in a 32-byte array whose unused tail stays zero; a name over 16 UTF-8
            // bytes makes Array.Copy throw.
            var paddedName = new Byte[16];
            Array.Copy(nameUbytes, 0, paddedName, 0, nameUbytes.Length);

            var bluetoothAddressStripped = robot.SerialNumber.Replace(":", string.Empty);
            // Takes two hex digits at each even offset once colons are stripped, so "A1B2C3D4E5F6"
            // gives six bytes, 0xA1 to 0xF6, and the payload fills 16 + 6 + 4 = 26 of its 32
            // bytes.
            var decoded =
                Enumerable.Range(0, bluetoothAddressStripped.Length)
                    .Where(x => x % 2 == 0)
                        .Select(x => Convert.ToByte(bluetoothAddressStripped.Substring(x, 2), 16)).ToArray();
            var pad = new Byte[] { 0x00, 0x00, 0x00, 0x00 };
            var responsePayload = new byte[32];
            Array.Copy(paddedName, 0, responsePayload, 0, paddedName.Length);
            Array.Copy(decoded, 0, responsePayload, paddedName.Length, decoded.Length);
            Array.Copy(pad, 0, responsePayload, decoded.Length + paddedName.Length, pad.Length);

            return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], responsePayload);
        }

        private static byte[] HandleSetPowerNotificationsCommand(MockNativeRobot robot, byte[] packet)
        {
            // Only 0 and 1 are accepted; any other byte leaves the setting alone and gets
            // InvalidParameter.
            if (packet[6] == 0x00)
            {
                robot.PowerNotificationsEnabled = false;
                return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
            }
            if (packet[6] == 0x01)
            {
                robot.PowerNotificationsEnabled = true;
                return MockResponseFactory.MakeResponse(ResponseCode.Ok, packet[4], new byte[0]);
            }
            return MockResponseFactory.MakeResponse(ResponseCode.InvalidParameter, packet[4], new byte[0]);
        }       
    }
}
