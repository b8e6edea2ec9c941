/*
 * Encodes a three-byte command holding a 16-bit value, default 128, after ID 0x01. Its layout
 * matches the delay command under a different ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class MacroSetSD1Command : IMacroCommand {
        public ushort m_delay = 128;

        public MacroSetSD1Command() {
        }

        public MacroSetSD1Command(List<byte> data) {
            // Reads offsets 1–2 with BitUtils, the counterpart of the ConvertToByteArray call in
            // GetBytes.
            m_delay = BitUtils.ToUInt16(data.ToArray(), 1);
        }

        public MacroSetSD1Command(ushort delay) {
            m_delay = delay;
        }

        public static byte CommandID = 0x01;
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
