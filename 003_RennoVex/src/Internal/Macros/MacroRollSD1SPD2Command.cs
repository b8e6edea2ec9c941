/*
 * Encodes a three-byte command with the same layout as MacroRollSD1SPD1Command under ID 0x12: the
 * ID followed by a 16-bit heading, with no speed or delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroRollSD1SPD2Command : IMacroCommand {
        public ushort m_heading;

        public MacroRollSD1SPD2Command() {
        }

        public MacroRollSD1SPD2Command(List<byte> data) {
            // The heading starts directly after the ID, at offset 1, in the form
            // ConvertToByteArray writes.
            m_heading = BitUtils.ToUInt16(data.ToArray(), 1);
        }

        public MacroRollSD1SPD2Command(ushort heading) {
            m_heading = heading;
        }

        public static byte CommandID = 0x12;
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
