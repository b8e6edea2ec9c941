/*
 * Encodes a four-byte roll command that carries only a speed, scaled from 0–1 to one byte, and a
 * 16-bit heading; it has no delay field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroRollSD1Command : IMacroCommand {
        public float m_speed;
        public ushort m_heading;

        public MacroRollSD1Command() {
        }

        public MacroRollSD1Command(List<byte> data) {
            // Byte 255 reads as speed 1.0; the heading follows at offsets 2–3.
            m_speed = (float) data[1]/255f;
            m_heading = BitUtils.ToUInt16(data.ToArray(), 2);
        }

        public MacroRollSD1Command(float speed, ushort heading) {
            m_speed = speed;
            m_heading = heading;
        }

        public static byte CommandID = 0x06;
        public static int CommandLength = 4;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // The scaling truncates, so 0.5 is written as 127.
            macroBytes.Add((byte) (m_speed*255));
            byte[] heading = BitUtils.ConvertToByteArray(m_heading, 2);
            macroBytes.Add(heading[0]);
            macroBytes.Add(heading[1]);
            return macroBytes;
        }
    }
}
