/*
 * Encodes a three-byte roll command that carries only a 16-bit heading after the ID; it has no
 * speed or delay field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroRollSD1SPD1Command : IMacroCommand {
        public ushort m_heading;

        public MacroRollSD1SPD1Command() {
        }

        public MacroRollSD1SPD1Command(List<byte> data) {
            // Reads offsets 1–2. A round trip depends on BitUtils reading and writing the same
            // byte order.
            m_heading = BitUtils.ToUInt16(data.ToArray(), 1);
        }

        public MacroRollSD1SPD1Command(ushort heading) {
            m_heading = heading;
        }

        public static byte CommandID = 0x11;
        public static int CommandLength = 3;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            byte[] heading = BitUtils.ConvertToByteArray(m_heading, 2);
            macroBytes.Add(heading[0]);
            macroBytes.Add(heading[1]);
            return macroBytes;
        }
    }
}
