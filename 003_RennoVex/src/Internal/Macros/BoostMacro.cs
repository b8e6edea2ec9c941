/*
 * Builds the bytes of a looping color macro from a string of color letters. ToByteArray maps each
 * letter to a fade command and turns a letter that repeats the one before it into off. It then
 * wraps the first three fades in a set-speed command and a 255-count loop, puts a delay after each
 * fade, and serializes through Macro, which appends the zero end byte.
 */
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros {
    public class BoostMacro {
        /// <summary>
        /// The letter string; if it is null, the first ToByteArray call replaces it with "XXX" for
        /// good.
        /// </summary>
        private string colorCodes;

        public BoostMacro(string colorcode) {
            colorCodes = colorcode;
        }

        public byte[] ToByteArray() {
            DLog.Verbose("Generating Macro for " + colorCodes);
            // Traced through the rules below, "XXX" gives black, black and then a gray of 173 per
            // channel.
            if (colorCodes == null)
                colorCodes = "XXX";
            List<MacroFadeCommand> cmds = new List<MacroFadeCommand>();
            // Every fade and every delay in the macro uses this same value of 100.
            ushort length = 100;
            for (int i = 0; i < colorCodes.Length; i++) {
                char current = colorCodes[i];

                // The test compares against the original previous letter, not the replaced one.
                // "RRG" gives R, off, G; "GRR" gives G, R, off; "RRR" gives R, off, R, because the
                // third R matches both earlier letters and is left as it is.
                if (i > 0 && current == colorCodes[i - 1]) {
                    if (i == 2 && current == colorCodes[0] && current == colorCodes[1]) {
                        // no change
                    }
                    else if (i == 2 && current == colorCodes[0] && current != colorCodes[1]) {
                        current = 'A';
                    }
                        // else colorcode[i]==colorcode[i-1] //RRR
                    else {
                        current = 'A';
                    }
                }

                switch (current) {
                    case 'B':
                        cmds.Add(new MacroFadeCommand(0, 0, 1, length));
                        break;
                    case 'G':
                        cmds.Add(new MacroFadeCommand(0, 1, 0, length));
                        break;
                    case 'R':
                        cmds.Add(new MacroFadeCommand(1, 0, 0, length));
                        break;
                    case 'P':
                        cmds.Add(new MacroFadeCommand(1, 0, 1, length));
                        break;
                    case 'O':
                        cmds.Add(new MacroFadeCommand(1, 0.5f, 0, length));
                        break;
                    case 'Y':
                        cmds.Add(new MacroFadeCommand(1, 1, 0, length));
                        break;
                    case 'W':
                        cmds.Add(new MacroFadeCommand(1, 1, 1, length));
                        break;
                    case 'A':
                        cmds.Add(new MacroFadeCommand(0, 0, 0, length));
                        break;
                    default:
                        // An unknown letter becomes a gray set by its position: index 0 gives 0,
                        // index 1 gives 0.34 and index 2 gives 0.68, which is written as 173.
                        float c = i * 0.34f;
                        cmds.Add(new MacroFadeCommand(c, c, c, length));
                        break;
                }
            }

            Macro msg = new Macro();
            msg.AddCommand(new MacroSetSpeedCommand(1.0f, 0));
            msg.AddCommand(new MacroLoopForCommand(255));
            // Only the first three fades are used. With fewer than three letters this indexing
            // throws, and letters past the third are ignored.
            msg.AddCommand(cmds[0]);
            msg.AddCommand(new MacroDelayCommand(length));
            msg.AddCommand(cmds[1]);
            msg.AddCommand(new MacroDelayCommand(length));
            msg.AddCommand(cmds[2]);
            msg.AddCommand(new MacroDelayCommand(length));
            msg.AddCommand(new MacroLoopEndCommand());

            return msg.GetBytes().ToArray();
        }
    }
}
