/*
 * Encodes a three-byte set-speed command: the ID, speed scaled from 0–1 to a byte, and a one-byte
 * delay. BoostMacro starts its macro with speed 1.0 and delay 0.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroSetSpeedCommand : IMacroCommand {
        public float m_speed;
        public byte m_delay = 128;

        public MacroSetSpeedCommand() {
        }

        public MacroSetSpeedCommand(List<byte> data) {
            m_speed = (float) data[1]/255f;
            m_delay = data[2];
        }

        public MacroSetSpeedCommand(float speed, byte delay) {
            m_speed = speed;
            m_delay = delay;
        }

        public static byte CommandID = 0x25;
        public static int CommandLength = 3;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // 1.0 becomes 255; values are truncated, so 0.5 becomes 127.
            macroBytes.Add((byte) (m_speed*255));
            macroBytes.Add(m_delay);
            return macroBytes;
        }
    }
}
