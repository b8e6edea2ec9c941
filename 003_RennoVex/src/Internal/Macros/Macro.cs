/*
 * Holds an ordered list of macro commands and converts it to and from bytes. Commands are added
 * one at a time or replaced as a whole list, and GetBytes joins each command's own bytes and
 * appends a zero end byte. The byte[] constructor does the reverse: it fills a table from command
 * ID to type and length, then walks the data, cutting out each command by its table length and
 * building it through that type's List<byte> constructor. Each cut keeps the ID byte at index 0,
 * which is why every command reads its fields from index 1 onward.
 */
using System;
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Macros {
    /// <summary>
    /// Container class for a Sytavan macro.
    /// </summary>
    public class Macro {
        /// <summary>
        /// Maps a command ID byte to the type and byte length used to parse it; only the byte[]
        /// constructor fills it.
        /// </summary>
        internal Dictionary<byte, MacroCommandInfo> commandTypes = new Dictionary<byte, MacroCommandInfo>();

        private List<IMacroCommand> commands = new List<IMacroCommand>();

        /// <summary>
        /// Set by the flags constructor; defaults to None.
        /// </summary>
        public MacroFlags Flags = MacroFlags.None;

        public Macro() {
        }

        public Macro(MacroFlags flags) {
            this.Flags = flags;
        }

        public Macro(byte[] macroData) {
            // Null or empty data leaves an empty macro and an unfilled table.
            if (macroData == null || macroData.Length == 0)
                return;
            registerCommands();
            List<byte> dataList = new List<byte>();
            for (int i = 0; i < macroData.Length; i++) {
                dataList.Add(macroData[i]);
            }

            int positon = 0;
            // Parsing stops at the first byte with no table entry. No registered command has ID 0,
            // so the zero end byte written by GetBytes ends the loop, and any bytes after it are
            // ignored.
            while (positon < dataList.Count) {
                byte firstbyte = dataList[positon];
                MacroCommandInfo info = null;
                commandTypes.TryGetValue(firstbyte, out info);
                if (info == null)
                    break;

                // GetRange throws if fewer than info.Length bytes remain, so cut-short data fails
                // here rather than yielding a partial command. Example: fade ID 0x14 followed by
                // only three bytes asks for six.
                object[] args = {dataList.GetRange(positon, info.Length)};
                // Reflection selects the constructor that takes one List<byte>. Every registered
                // type declares one, so any type added to the table needs one too.
                IMacroCommand cmd = (IMacroCommand) Activator.CreateInstance(info.Type, args);
                commands.Add(cmd);

                // Example: a delay command, three bytes long, at position 0 moves the cursor to 3,
                // where the next ID is expected.
                positon += info.Length;                
            }
        }

        /// <summary>Get or set the list of commands used within this macro.</summary>
        public List<IMacroCommand> Commands {
            get { return commands; }
            set { commands = value;  }
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each type registered here needs its own
        /// CommandID. This runs once for each parsed macro.
        /// </summary>
        private void registerCommands() {
            commandTypes.Add(MacroRGBLEDCommand.CommandID,
                new MacroCommandInfo(typeof(MacroRGBLEDCommand), MacroRGBLEDCommand.CommandLength));
            commandTypes.Add(MacroRollCommand.CommandID,
                new MacroCommandInfo(typeof(MacroRollCommand), MacroRollCommand.CommandLength));
            commandTypes.Add(MacroRoll2Command.CommandID,
                new MacroCommandInfo(typeof(MacroRoll2Command), MacroRoll2Command.CommandLength));
            commandTypes.Add(MacroRollSD1Command.CommandID,
                new MacroCommandInfo(typeof(MacroRollSD1Command), MacroRollSD1Command.CommandLength));
            commandTypes.Add(MacroRollSD1SPD1Command.CommandID,
                new MacroCommandInfo(typeof(MacroRollSD1SPD1Command), MacroRollSD1SPD1Command.CommandLength));
            commandTypes.Add(MacroRollSD1SPD2Command.CommandID,
                new MacroCommandInfo(typeof(MacroRollSD1SPD2Command), MacroRollSD1SPD2Command.CommandLength));
            commandTypes.Add(MacroFadeCommand.CommandID,
                new MacroCommandInfo(typeof(MacroFadeCommand), MacroFadeCommand.CommandLength));
            commandTypes.Add(MacroSetSpeedCommand.CommandID,
                new MacroCommandInfo(typeof(MacroSetSpeedCommand), MacroSetSpeedCommand.CommandLength));
            commandTypes.Add(MacroLoopForCommand.CommandID,
                new MacroCommandInfo(typeof(MacroLoopForCommand), MacroLoopForCommand.CommandLength));
            commandTypes.Add(MacroLoopEndCommand.CommandID,
                new MacroCommandInfo(typeof(MacroLoopEndCommand), MacroLoopEndCommand.CommandLength));
            commandTypes.Add(MacroDelayCommand.CommandID,
                new MacroCommandInfo(typeof(MacroDelayCommand), MacroDelayCommand.CommandLength));
            commandTypes.Add(MacroRawMotorCommand.CommandID,
                new MacroCommandInfo(typeof(MacroRawMotorCommand), MacroRawMotorCommand.CommandLength));
            commandTypes.Add(MacroStabilizationCommand.CommandID,
                new MacroCommandInfo(typeof(MacroStabilizationCommand), MacroStabilizationCommand.CommandLength));
            commandTypes.Add(MacroBackLEDCommand.CommandID,
                new MacroCommandInfo(typeof(MacroBackLEDCommand), MacroBackLEDCommand.CommandLength));
            commandTypes.Add(MacroWaitUntilStopCommand.CommandID,
                new MacroCommandInfo(typeof(MacroWaitUntilStopCommand), MacroWaitUntilStopCommand.CommandLength));
            commandTypes.Add(MacroGotoCommand.CommandID,
                new MacroCommandInfo(typeof(MacroGotoCommand), MacroGotoCommand.CommandLength));
            commandTypes.Add(MacroSetSD1Command.CommandID,
                new MacroCommandInfo(typeof(MacroSetSD1Command), MacroSetSD1Command.CommandLength));
            commandTypes.Add(MacroSetSD2Command.CommandID,
                new MacroCommandInfo(typeof(MacroSetSD2Command), MacroSetSD2Command.CommandLength));
            commandTypes.Add(MacroSetSPD1Command.CommandID,
                new MacroCommandInfo(typeof(MacroSetSPD1Command), MacroSetSPD1Command.CommandLength));
            commandTypes.Add(MacroSetSPD2Command.CommandID,
                new MacroCommandInfo(typeof(MacroSetSPD2Command), MacroSetSPD2Command.CommandLength));
            commandTypes.Add(MacroRotateCommand.CommandID,
                new MacroCommandInfo(typeof(MacroRotateCommand), MacroRotateCommand.CommandLength));
            commandTypes.Add(MacroRotateSD1Command.CommandID,
                new MacroCommandInfo(typeof(MacroRotateSD1Command), MacroRotateSD1Command.CommandLength));
            commandTypes.Add(MacroRotateSD2Command.CommandID,
                new MacroCommandInfo(typeof(MacroRotateSD2Command), MacroRotateSD2Command.CommandLength));
        }
        
        public void AddCommand(IMacroCommand command) {
            commands.Add(command);
        }

        /// <summary>
        /// Returns a new list on each call; an empty macro yields only the single 0 byte.
        /// </summary>
        public List<byte> GetBytes() {
            var bytes = new List<byte>();
            foreach (var command in commands) {
                bytes.AddRange(command.GetBytes());
            }

            // kSBPMacroCommandEnd
            bytes.Add(0);

            return bytes;
        }
    }

    /// <summary>
    /// Pairs a command type with its fixed byte length, ID byte included, for the parser.
    /// </summary>
    internal class MacroCommandInfo {
        public readonly Type Type;
        public readonly int Length;
        
        public MacroCommandInfo(Type type, int length) {
            this.Type = type;
            this.Length = length;
        }
    }
}
