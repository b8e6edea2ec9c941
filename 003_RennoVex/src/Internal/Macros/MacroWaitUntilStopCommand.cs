/*
 * Encodes a three-byte wait-until-stop command: the ID followed by a 16-bit delay, default 128, in
 * the two-byte form BitUtils produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroWaitUntilStopCommand : IMacroCommand {
        public ushort m_delay = 128;

        public MacroWaitUntilStopCommand() {
        }

        public MacroWaitUntilStopCommand(List<byte> data) {
            // Reads the two bytes after the ID. The parsing and writing paths must share BitUtils'
            // byte order for a round trip to work.
            m_delay = BitUtils.ToUInt16(data.ToArray(), 1);
        }

        public MacroWaitUntilStopCommand(ushort delay) {
            m_delay = delay;
        }

        public static byte CommandID = 0x19;
        public static int CommandLength = 3;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            byte[] delta = BitUtils.ConvertToByteArray(m_delay, 2);
            macroBytes.Add(delta[0]);
            macroBytes.Add(delta[1]);
            return macroBytes;
        }
    }
}
