using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;

namespace RennoVex.Internal
{
    /// <summary>
    /// One robot's packet layer. Outgoing messages become packets
    /// FF, SOP2, DID, CID, SEQ, DLEN, data..., CHK, where SOP2 is 0xFC plus 0x02 when the message
    /// resets the robot's timeout and 0x01 when it wants an answer, DLEN counts the data and the
    /// checksum (two bytes, high first, for long messages), and CHK is the inverted sum of the
    /// bytes from DID on. Replies FF FF code seq len data chk are matched to their message by
    /// sequence number; notifications FF FE id lenHi lenLo data chk by their id. Each is built as
    /// the type registered for its command or notification id, or as a plain Response.
    /// </summary>
    public class RobotCommandProcessorSession
    {
        private const byte Sop1 = 0xFF;
        private const byte Sop2Base = 0xFC;
        private const byte Sop2ResetsTimeout = 0x02;
        private const byte Sop2RequestsResponse = 0x01;
        private const byte Sop2Response = 0xFF;
        private const byte Sop2Notification = 0xFE;

        private static readonly ConditionalWeakTable<Robot, RobotCommandProcessorSession> _sessions = new ConditionalWeakTable<Robot, RobotCommandProcessorSession>();

        private readonly Robot _robot;
        private readonly Dictionary<DeviceCommandId, Type> _responseTypes = new Dictionary<DeviceCommandId, Type>();
        private readonly Dictionary<AsynchronousId, Type> _asyncResponseTypes = new Dictionary<AsynchronousId, Type>();
        private readonly Dictionary<byte, PendingMessage> _pending = new Dictionary<byte, PendingMessage>();
        private byte _sequenceNumber;

        private class PendingMessage
        {
            public DeviceMessage Message;
            public CompletionHandlerDelegate Handler;
        }

        public RobotCommandProcessorSession(Robot robot)
        {
            _robot = robot;
            _sessions.AddOrUpdate(robot, this);
        }

        /// <summary>
        /// A later registration for the same command replaces the earlier one.
        /// </summary>
        public void RegisterResponseType(DeviceCommandId dci, Type type)
        {
            lock (_responseTypes) _responseTypes[dci] = type;
        }

        public void RegisterAsyncResponseType(AsynchronousId id, Type type)
        {
            lock (_asyncResponseTypes) _asyncResponseTypes[id] = type;
        }

        public byte[] GetPacketForMessage(DeviceMessage message, CompletionHandlerDelegate handler)
        {
            byte sop2 = Sop2Base;
            if (message.ResetsTimeout) sop2 |= Sop2ResetsTimeout;
            if (message.RequestsResponse) sop2 |= Sop2RequestsResponse;

            byte sequenceNumber;
            lock (_pending)
            {
                sequenceNumber = ++_sequenceNumber;
                // A message without an answer is not kept, so its number can be reused at once.
                if (message.RequestsResponse)
                {
                    _pending[sequenceNumber] = new PendingMessage { Message = message, Handler = handler };
                }
            }

            int length = message.Data.Length + 1;
            var packet = new List<byte> { Sop1, sop2, message.DeviceId, message.CommandId, sequenceNumber };
            if (message.IsLong)
            {
                packet.Add((byte)(length >> 8));
            }
            packet.Add((byte)length);
            return Packet(packet, message.Data);
        }

        public Response ProcessRawBytes(byte[] raw)
        {
            if (raw.Length >= 6 && raw[0] == Sop1 && raw[1] == Sop2Response)
            {
                var code = (ResponseCode)raw[2];
                byte sequenceNumber = raw[3];
                byte[] data = Payload(raw, 5, raw[4]);

                PendingMessage pending;
                lock (_pending)
                {
                    if (_pending.TryGetValue(sequenceNumber, out pending)) _pending.Remove(sequenceNumber);
                }

                if (data == null)
                {
                    return new Response(_robot, ResponseCode.BadMessage, sequenceNumber, new byte[0], pending == null ? null : pending.Message);
                }
                if (pending == null)
                {
                    return new Response(_robot, code, sequenceNumber, data, null);
                }

                var response = Create(TypeFor(pending.Message.DeviceCommandId), code, sequenceNumber, data, pending.Message);
                if (pending.Handler != null) pending.Handler(_robot, response);
                return response;
            }

            if (raw.Length >= 6 && raw[0] == Sop1 && raw[1] == Sop2Notification)
            {
                var id = (AsynchronousId)raw[2];
                byte[] data = Payload(raw, 5, (raw[3] << 8) | raw[4]);
                if (data == null)
                {
                    return new Response(_robot, ResponseCode.BadMessage, 0, new byte[0], null);
                }

                Type type;
                lock (_asyncResponseTypes)
                {
                    if (!_asyncResponseTypes.TryGetValue(id, out type)) type = typeof(Response);
                }
                return Create(type, ResponseCode.Ok, 0, data, null);
            }

            DLog.Warn("Dropping malformed packet: {0}", BitConverter.ToString(raw));
            return new Response(_robot, ResponseCode.BadMessage, 0, new byte[0], null);
        }

        /// <summary>
        /// Builds the reply packet for a reply that native code has already taken apart, giving it
        /// the sequence number of a message still waiting on that command (0 if none is).
        /// </summary>
        internal static byte[] PacketForParsedReply(Robot robot, byte code, DeviceCommandId dci, byte[] data)
        {
            byte sequenceNumber = 0;
            RobotCommandProcessorSession session;
            if (_sessions.TryGetValue(robot, out session))
            {
                lock (session._pending)
                {
                    foreach (var entry in session._pending)
                    {
                        if (entry.Value.Message.DeviceCommandId.Equals(dci))
                        {
                            sequenceNumber = entry.Key;
                            break;
                        }
                    }
                }
            }

            return Packet(new List<byte> { Sop1, Sop2Response, code, sequenceNumber, (byte)(data.Length + 1) }, data);
        }

        /// <summary>
        /// The notification packet for an asynchronous message that native code has already taken
        /// apart.
        /// </summary>
        internal static byte[] PacketForNotification(byte id, byte[] data)
        {
            int length = data.Length + 1;
            return Packet(new List<byte> { Sop1, Sop2Notification, id, (byte)(length >> 8), (byte)length }, data);
        }

        private static byte[] Packet(List<byte> header, byte[] data)
        {
            header.AddRange(data);
            header.Add(Checksum(header, 2, header.Count));
            return header.ToArray();
        }

        /// <summary>
        /// The data between the header and the checksum, or null when the length or the checksum
        /// does not match the packet.
        /// </summary>
        private static byte[] Payload(byte[] raw, int start, int lengthWithChecksum)
        {
            int end = start + lengthWithChecksum - 1;
            if (lengthWithChecksum < 1 || end >= raw.Length)
            {
                return null;
            }
            if (Checksum(raw, 2, end) != raw[end])
            {
                return null;
            }
            var data = new byte[lengthWithChecksum - 1];
            Array.Copy(raw, start, data, 0, data.Length);
            return data;
        }

        private static byte Checksum(IList<byte> bytes, int from, int to)
        {
            byte sum = 0;
            for (int i = from; i < to; i++)
            {
                sum += bytes[i];
            }
            return (byte)~sum;
        }

        private Type TypeFor(DeviceCommandId dci)
        {
            Type type;
            lock (_responseTypes)
            {
                if (!_responseTypes.TryGetValue(dci, out type)) type = typeof(Response);
            }
            return type;
        }

        private Response Create(Type type, ResponseCode code, byte sequenceNumber, byte[] data, DeviceMessage cmd)
        {
            return (Response)Activator.CreateInstance(type, _robot, code, sequenceNumber, data, cmd);
        }
    }
}
