/*
 * Encodes a five-byte rotate command: the ID, a signed 16-bit angle and an unsigned 16-bit time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroRotateCommand : IMacroCommand {
        public short m_angle;
        public ushort m_time;

        public MacroRotateCommand() {
        }

        public MacroRotateCommand(List<byte> data) {
            // The two bytes are read as unsigned and then taken as signed, so 0xFFFF becomes -1 in
            // the default unchecked context.
            m_angle = (short) BitUtils.ToUInt16(data.ToArray(), 1);
            // The time follows the angle, at offsets 3–4.
            m_time = BitUtils.ToUInt16(data.ToArray(), 3);
        }

        public MacroRotateCommand(short angle, ushort time) {
            m_angle = angle;
            m_time = time;
        }

        public static byte CommandID = 0x1A;
        public static int CommandLength = 5;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            byte[] angle = BitUtils.ConvertToByteArray(m_angle, 2);
            macroBytes.Add(angle[0]);
            macroBytes.Add(angle[1]);
            byte[] time = BitUtils.ConvertToByteArray(m_time, 2);
            macroBytes.Add(time[0]);
            macroBytes.Add(time[1]);
            return macroBytes;
        }
    }
}
