/*
 * Encodes one three-byte macro command, the ID 0x22 followed by a two-byte signed angle; it is
 * built from an angle or parsed from bytes that start with the ID, and GetBytes writes that same
 * layout back out.
 */
using System.Collections.Generic;
using RennoVex.Language;
using RennoVex.Utils;

namespace RennoVex.Internal.Macros
{
    public class MacroRotateSD2Command : IMacroCommand
    {
        public static byte CommandID = 0x22;
        public static int CommandLength = 3; //includes CommandID

        public short m_angle;		// angle to rotate

        public MacroRotateSD2Command()
        {

        }

        public MacroRotateSD2Command(List<byte> data)
        {
            // Index 0 holds the command ID, so the angle starts at index 1; the unsigned value is
            // reinterpreted as signed, so 0xFFFF becomes -1.
            m_angle = (short) BitUtils.ToUInt16(data.ToArray(), 1);
        }

        public MacroRotateSD2Command(short angle)
        {
            m_angle = angle;
        }

        /// <summary>
        /// Concatenates this command into a list of bytes for sending to the robot.
        /// </summary>
        public List<byte> GetBytes()
        {
            var commandList = new List<byte>();
            commandList.Add(CommandID);
            
            var bytes = BitUtils.ConvertToByteArray(m_angle, 2); 
            commandList.Add(bytes[0]);
            commandList.Add(bytes[1]);
             
            return commandList;
        }

    }
}
