/*
 * Encodes a six-byte raw motor command: the ID, a mode byte and a speed byte for the left motor,
 * the same pair for the right motor, then a one-byte delay. It has no parameterless constructor,
 * so it is built either from explicit values or from bytes by Macro's parser.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroRawMotorCommand : IMacroCommand {
        public MacroRawMotorMode m_leftMode;
        public byte m_leftSpeed;

        public MacroRawMotorMode m_rightMode;
        public byte m_rightSpeed;

        public byte m_delay;

        public MacroRawMotorCommand(MacroRawMotorMode leftMode, byte leftSpeed, MacroRawMotorMode rightMode,
            byte rightSpeed,
            byte delay) {
            m_leftMode = leftMode;
            m_leftSpeed = leftSpeed;

            m_rightMode = rightMode;
            m_rightSpeed = rightSpeed;

            m_delay = delay;
        }
        
        public MacroRawMotorCommand(MacroRawMotorMode leftMode, byte leftSpeed, MacroRawMotorMode rightMode,
            byte rightSpeed) {
            m_leftMode = leftMode;
            m_leftSpeed = leftSpeed;

            m_rightMode = rightMode;
            m_rightSpeed = rightSpeed;

            // When no delay is passed, the delay is 0.
            m_delay = 0;
        }

        public MacroRawMotorCommand(List<byte> data) {
            // The mode byte is cast to the enum as it is, so a byte that matches no named
            // MacroRawMotorMode value is still kept.
            m_leftMode = (MacroRawMotorMode) data[1];
            m_leftSpeed = data[2];

            m_rightMode = (MacroRawMotorMode) data[3];
            m_rightSpeed = data[4];

            m_delay = data[5];
        }

        public static byte CommandID = 0x0A;
        public static int CommandLength = 6;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            // Modes are written back as their byte values, so a parsed command serializes to the
            // same six bytes.
            macroBytes.Add((byte) m_leftMode);
            macroBytes.Add(m_leftSpeed);
            macroBytes.Add((byte) m_rightMode);
            macroBytes.Add(m_rightSpeed);
            macroBytes.Add(m_delay);
            return macroBytes;
        }
    }
}
