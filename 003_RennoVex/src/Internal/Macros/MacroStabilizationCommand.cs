/*
 * Encodes a three-byte stabilization command: the ID, an on/off flag byte and a one-byte delay. It
 * has no parameterless constructor.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroStabilizationCommand : IMacroCommand {
        public bool m_stabilization;
        public byte m_delay;

        public MacroStabilizationCommand(bool stabilization, byte delay) {
            m_stabilization = stabilization;
            m_delay = delay;
        }

        public MacroStabilizationCommand(bool stabilization) {
            m_stabilization = stabilization;
            // When no delay is passed, the delay is 0.
            m_delay = 0;
        }

        public MacroStabilizationCommand(List<byte> data) {
            // Any nonzero flag byte reads as on, so parsing 0x05 and then serializing writes 0x01.
            m_stabilization = data[1] >= 1;
            m_delay = data[2];
        }

        public static byte CommandID = 0x03;
        public static int CommandLength = 3;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // Only 1 or 0 is ever written for the flag.
            if (m_stabilization) {
                macroBytes.Add(0x01);
            } else {
                macroBytes.Add(0x00);
            }
            macroBytes.Add(m_delay);
            return macroBytes;
        }
    }
}
