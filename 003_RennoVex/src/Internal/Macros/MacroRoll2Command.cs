/*
 * Encodes a six-byte roll command: the ID, speed scaled from 0–1 to a byte, a 16-bit heading and a
 * 16-bit delay. It is the wider-delay counterpart of the five-byte roll command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroRoll2Command : IMacroCommand {
        public float m_speed;
        public ushort m_heading;
        public ushort m_delay = 128;

        public MacroRoll2Command() {
        }

        public MacroRoll2Command(List<byte> data) {
            m_speed = (float) data[1]/255f;
            // The heading sits at offsets 2–3 and the delay at 4–5, the same order GetBytes writes
            // them.
            m_heading = BitUtils.ToUInt16(data.ToArray(), 2);
            m_delay = BitUtils.ToUInt16(data.ToArray(), 4);
        }

        public MacroRoll2Command(float speed, ushort heading, ushort delay) {
            m_speed = speed;
            m_heading = heading;
            m_delay = delay;
        }

        public static byte CommandID = 0x1D;
        public static int CommandLength = 6;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // Scaling truncates, so speed 0.5 is written as 127.
            macroBytes.Add((byte) (m_speed*255));
            byte[] heading = BitUtils.ConvertToByteArray(m_heading, 2);
            macroBytes.Add(heading[0]);
            macroBytes.Add(heading[1]);
            byte[] delay = BitUtils.ConvertToByteArray(m_delay, 2);
            macroBytes.Add(delay[0]);
            macroBytes.Add(delay[1]);
            return macroBytes;
        }
    }
}
