/*
 * Describes one outgoing command: target device, command byte, payload bytes and three flags.
 * Robot builds these and hands them to WriteMessage, which passes the whole object to the session
 * that turns it into a packet. The flags start with fixed defaults and can be changed after
 * construction.
 */
using System;
using RennoVex.Utils;

namespace RennoVex
{
    public class DeviceMessage
    {
        public DeviceMessage(byte deviceId, byte commandId, byte[] data = null)
        {
            DeviceId = deviceId;
            CommandId = commandId;
            // A null payload becomes an empty array, so Data is never null and ToString can always
            // format it.
            if(data == null) data = new byte[0];
            Data = data;
            // Defaults are not long, resets the timeout and requests a response; callers such as
            // Robot.Name and SetBackLED clear RequestsResponse after construction.
            IsLong = false;
            ResetsTimeout = true;
            RequestsResponse = true;
        }

        public DeviceMessage(DeviceCommandId dci, byte[] data = null)
        {
            DeviceId = dci.DeviceId;
            CommandId = dci.CommandId;
            if(data == null) data = new byte[0];
            Data = data;
            IsLong = false;
            ResetsTimeout = true;
            RequestsResponse = true;
        }

        public byte DeviceId { get; private set; }

        public byte CommandId { get; private set; }

        public DeviceCommandId DeviceCommandId
        {
            get
            {
                // A new DeviceCommandId is built on each read from the current ids.
                return new DeviceCommandId(DeviceId, CommandId);
            }
        }

        public byte[] Data { get; private set; }

        public bool IsLong { get; set; }

        public bool ResetsTimeout { get; set; }

        public bool RequestsResponse { get; set; }

        public override string ToString()
        {   
            // Ids print in hex and data as dash-separated hex pairs; device 2, command 0x21, data
            // {0xFF} gives "[DeviceMessage: [2-21], Data=FF]".
            return string.Format("[DeviceMessage: [{0:X}-{1:X}], Data={2}]", DeviceId, CommandId, BitConverter.ToString(Data));
        }
    }
}
