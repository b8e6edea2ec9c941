/*
 * Frames mock replies in the robot's wire format. Both packet kinds start with 0xFF, then 0xFF for
 * a response or 0xFE for a notification, then a header, the data and a one-byte checksum over
 * everything after the two start bytes.
 */
namespace RennoVex.Internal.Mock.Firmware
{
    using System;
    using System.Collections.Generic;
    using Responses;
    using Responses.Notifications;
    using RennoVex.Utils;

    internal static class MockResponseFactory
    {
        private const byte Sop1 = 0xFF;
        private const byte Sop2Response = 0xFF;
        private const byte Sop2Notification = 0xFE;

        internal static byte[] MakeResponse(ResponseCode responseCode, byte sequenceNumber, byte[] data)
        {
            DLog.Verbose("MakeResponse({0}, {1}, {2})", responseCode, BitConverter.ToString(new [] { sequenceNumber }), BitConverter.ToString(data));
            // Header: response code, echoed sequence number, then one length byte counting the
            // data plus the checksum.
            var response = new List<byte>{ Sop1, Sop2Response, (byte)responseCode, sequenceNumber, (byte)(data.Length + 1) };
            response.AddRange(data);
            response.Add(ChecksumForIncompletePacket(response));
            var responseArray = response.ToArray();
            DLog.Verbose("Making response: " + BitConverter.ToString(responseArray));
            return responseArray;
        }

        internal static byte[] MakeNotification(AsynchronousId id, byte[] data)
        {
            DLog.Verbose("MakeNotification({0}, {1})", id, BitConverter.ToString(data));
            // Notifications carry a two-byte length, high byte first: 13 data bytes give 14, sent
            // as 0x00, 0x0E.
            int packetLength = data.Length + 1;
            var lengthUpperByte = (byte)(packetLength >> 8);
            var lengthLowerByte = (byte)(packetLength);
            var response = new List<byte> { Sop1, Sop2Notification, (byte)id, lengthUpperByte, lengthLowerByte };
            response.AddRange(data);
            response.Add(ChecksumForIncompletePacket(response));
            var responseArray = response.ToArray();
            DLog.Verbose("Making notification: " + BitConverter.ToString(responseArray));
            return responseArray;
        }
        
        private static byte ChecksumForIncompletePacket(List<byte> bytes)
        {
            byte checksum = 0x00;
            // Adds every byte from index 2 on, wrapping at 256, then inverts the sum: a sum of
            // 0x06 gives 0xF9.
            for (int i = 2; i < bytes.Count; i++)
            {
                checksum += bytes[i];
            }
            return (byte)~checksum;
        }
    }

}
