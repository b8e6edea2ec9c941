/*
 * Encodes a two-byte goto command holding a one-byte target ID, default 255, with a parsing
 * constructor for the same layout.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroGotoCommand : IMacroCommand {
        public byte m_targetId = 255;

        public MacroGotoCommand() {
        }

        public MacroGotoCommand(List<byte> data) {
            // data[0] is the command ID; the target follows it.
            m_targetId = data[1];
        }

        public MacroGotoCommand(byte targetId) {
            m_targetId = targetId;
        }

        public static byte CommandID = 0x0C;
        public static int CommandLength = 2;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            macroBytes.Add(m_targetId);
            return macroBytes;
        }
    }
}
