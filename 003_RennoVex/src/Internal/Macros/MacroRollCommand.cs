/*
 * Encodes a five-byte roll command: the ID, speed scaled from 0–1 to a byte, a 16-bit heading and
 * a one-byte delay, default 128.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroRollCommand : IMacroCommand {
        public float m_speed;
        public ushort m_heading;
        public byte m_delay = 128;

        public MacroRollCommand() {
        }

        public MacroRollCommand(List<byte> data) {
            m_speed = (float) data[1]/255f;
            // The heading is read from offsets 2–3 and the delay from offset 4.
            m_heading = BitUtils.ToUInt16(data.ToArray(), 2);
            m_delay = data[4];
        }

        public MacroRollCommand(float speed, ushort heading, byte delay) {
            m_speed = speed;
            m_heading = heading;
            m_delay = delay;
        }

        public static byte CommandID = 0x05;
        public static int CommandLength = 5;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // The cast truncates: speed 1.0 gives 255 and 0.5 gives 127.
            macroBytes.Add((byte) (m_speed*255));
            byte[] heading = BitUtils.ConvertToByteArray(m_heading, 2);
            macroBytes.Add(heading[0]);
            macroBytes.Add(heading[1]);
            macroBytes.Add(m_delay);
            return macroBytes;
        }
    }
}
