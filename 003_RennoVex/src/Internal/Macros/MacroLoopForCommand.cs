/*
 * Encodes a two-byte loop start command with a one-byte repeat count, default 128. BoostMacro uses
 * 255 and closes the loop with a loop end command.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroLoopForCommand : IMacroCommand {
        public byte m_count = 128;

        public MacroLoopForCommand() {
        }

        public MacroLoopForCommand(List<byte> data) {
            // The count is the single byte after the ID.
            m_count = data[1];
        }

        public MacroLoopForCommand(byte count) {
            m_count = count;
        }

        public static byte CommandID = 0x1E;
        public static int CommandLength = 2;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            macroBytes.Add(m_count);
            return macroBytes;
        }
    }
}
