/*
 * Encodes the one-byte loop end command, which has no fields. The list constructor exists only so
 * Macro's parser can build it through reflection.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    public class MacroLoopEndCommand : IMacroCommand {
        public MacroLoopEndCommand() {
        }

        public MacroLoopEndCommand(List<byte> data) {
        }

        public static byte CommandID = 0x1F;
        public static int CommandLength = 1;

        public List<byte> GetBytes() {
            List<byte> macroBytes = new List<Byte>();
            macroBytes.Add(CommandID);
            return macroBytes;
        }
    }
}
