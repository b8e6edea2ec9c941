/*
 * Encodes a three-byte rotate command that carries only a signed 16-bit angle after the ID; it has
 * no time field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroRotateSD1Command : IMacroCommand {
        public short m_angle;

        public MacroRotateSD1Command() {
        }

        public MacroRotateSD1Command(List<byte> data) {
            // Taking the unsigned value as a short maps 65535 to -1 and 32768 to -32768.
            m_angle = (short) BitUtils.ToUInt16(data.ToArray(), 1);
        }

        public MacroRotateSD1Command(short angle) {
            m_angle = angle;
        }

        public static byte CommandID = 0x21;
        public static int CommandLength = 3;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            byte[] angle = BitUtils.ConvertToByteArray(m_angle, 2);
            macroBytes.Add(angle[0]);
            macroBytes.Add(angle[1]);
            return macroBytes;
        }
    }
}
