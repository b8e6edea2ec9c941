/*
 * Encodes a three-byte back LED macro command: the ID, an intensity scaled from 0–1 to a byte, and
 * a one-byte delay. A second constructor reads the same layout back.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroBackLEDCommand : IMacroCommand {
        public byte m_delay = 0;
        public float m_intensity = 1;

        public MacroBackLEDCommand() {
        }

        public MacroBackLEDCommand(List<byte> data) {
            // Index 0 holds the ID; byte 255 reads as intensity 1.0.
            m_intensity = (float) data[1]/255f;
            m_delay = data[2];
        }

        public MacroBackLEDCommand(float intensity, byte delay) {
            m_intensity = intensity;
            m_delay = delay;
        }

        public static byte CommandID = 0x09;
        public static int CommandLength = 3;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // The cast truncates, so 0.5 is written as 127.
            macroBytes.Add((byte) (m_intensity*255));
            macroBytes.Add(m_delay);
            return macroBytes;
        }
    }
}
