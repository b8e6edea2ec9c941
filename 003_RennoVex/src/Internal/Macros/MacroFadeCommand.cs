/*
 * Encodes a six-byte fade command: the ID, then red, green and blue each scaled from 0–1 to a
 * byte, then a 16-bit delay. BoostMacro builds its color steps from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroFadeCommand : IMacroCommand {
        public float m_red;
        public float m_green;
        public float m_blue;
        public ushort m_delay = 128;

        public MacroFadeCommand() {
        }

        public MacroFadeCommand(List<byte> data) {
            // Each channel byte becomes a fraction of 255, so 128 reads as about 0.502.
            m_red = (float) data[1]/255f;
            m_green = (float) data[2]/255f;
            m_blue = (float) data[3]/255f;
            m_delay = BitUtils.ToUInt16(data.ToArray(), 4);
        }

        public MacroFadeCommand(float red, float green, float blue, ushort delay) {
            m_red = red;
            m_green = green;
            m_blue = blue;
            m_delay = delay;
        }

        public static byte CommandID = 0x14;
        public static int CommandLength = 6;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // Scaling truncates, so BoostMacro's orange green of 0.5 is written as 127, not 128.
            macroBytes.Add((byte) (m_red*255));
            macroBytes.Add((byte) (m_green*255));
            macroBytes.Add((byte) (m_blue*255));
            // The delay goes to offsets 4 and 5, the same place the parsing constructor reads it
            // from.
            byte[] delta = BitUtils.ConvertToByteArray(m_delay, 2);
            macroBytes.Add(delta[0]);
            macroBytes.Add(delta[1]);
            return macroBytes;
        }
    }
}
