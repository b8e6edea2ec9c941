/*
 * Encodes a five-byte LED color command: the ID, red, green and blue scaled from 0–1 to bytes, and
 * a one-byte delay, where the fade command has a 16-bit one.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroRGBLEDCommand : IMacroCommand {
        public float m_red;
        public float m_green;
        public float m_blue;
        public byte m_delay = 128;

        public MacroRGBLEDCommand() {
        }

        public MacroRGBLEDCommand(List<byte> data) {
            // Bytes 1 to 3 are the channels, each divided by 255, so 255 reads as 1.0.
            m_red = (float) data[1]/255f;
            m_green = (float) data[2]/255f;
            m_blue = (float) data[3]/255f;
            m_delay = data[4];
        }

        public MacroRGBLEDCommand(float red, float green, float blue, byte delay) {
            m_red = red;
            m_green = green;
            m_blue = blue;
            m_delay = delay;
        }

        public static byte CommandID = 0x07;
        public static int CommandLength = 5;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // The scaling truncates, so 0.5 is written as 127.
            macroBytes.Add((byte) (m_red*255));
            macroBytes.Add((byte) (m_green*255));
            macroBytes.Add((byte) (m_blue*255));
            macroBytes.Add(m_delay);
            return macroBytes;
        }
    }
}
