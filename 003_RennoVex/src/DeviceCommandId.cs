/*
 * Identifies one command by a device byte and a command byte; Robot uses these pairs to register
 * response types, and equality compares hash codes built from both bytes, device first.
 */
using RennoVex.Utils;

namespace RennoVex
{
    public class DeviceCommandId
    {
        public DeviceCommandId(byte deviceId, byte commandId)
        {
            CommandId = commandId;
            DeviceId = deviceId;
        }

        public byte CommandId { get; private set; }

        public byte DeviceId { get; private set; }

        public override string ToString()
        {
            // Command id is printed before device id, so device 2 with command 3 gives "3-2".
            return string.Format("{0}-{1}", CommandId, DeviceId);
        }

        public override bool Equals (object obj)
        {
            // Two ids count as equal whenever their hash codes match, so obj must not be null.
            return obj.GetHashCode() == GetHashCode ();
        }

        public override int GetHashCode ()
        {
            int index = 0;
            return BitUtils.ConvertToSigned32Bit(new[] {DeviceId, CommandId}, ref index, 2);
        }
    }
}
