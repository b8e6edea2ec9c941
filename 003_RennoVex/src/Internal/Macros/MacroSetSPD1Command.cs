/*
 * Encodes a two-byte command that holds one speed value, scaled from 0–1 to a byte, after ID 0x0F.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroSetSPD1Command : IMacroCommand {
        public float m_speed;

        public MacroSetSPD1Command() {
        }

        public MacroSetSPD1Command(List<byte> data) {
            // 255 reads as 1.0 and 0 reads as 0.
            m_speed = (float) data[1]/255f;
        }

        public MacroSetSPD1Command(float speed) {
            m_speed = speed;
        }

        public static byte CommandID = 0x0F;
        public static int CommandLength = 2;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // The cast truncates, so 0.5 is written as 127.
            macroBytes.Add((byte) (m_speed*255));
            return macroBytes;
        }
    }
}
