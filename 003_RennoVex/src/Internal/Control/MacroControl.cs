using RennoVex.Internal.Macros;
using RennoVex.Internal.Persistence;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using System;
using System.Collections.Generic;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// Builds, stores, runs and stops macros on the robot, and sends macros of more than 255 bytes
    /// in chunks.
    /// </summary>
    public class MacroControl
    {
        public delegate void MacroStatusReceivedDelegate(Robot robot, int macroId);
        public delegate void ReadyToExecuteDelegate();

        private MacroStatusReceivedDelegate _macroStatusReceivedInvoker;
        private ReadyToExecuteDelegate _readyToExecuteInvoker;
        private Robot _robot;
        private DeviceCommandId _reinitMacroExecCmd = new DeviceCommandId(0x02, 0x54);
        private DeviceCommandId _setMacroParameterCommandId = new DeviceCommandId(0x02, 0x57);
        private DeviceCommandId _getMacroStatusCommandId = new DeviceCommandId(0x02, 0x56);
        private DeviceCommandId _chunkingMacroCommand = new DeviceCommandId( 0x02, 0x58 );

        /// <summary>
        /// Event sent when the macro status is received
        /// </summary>
        public event MacroStatusReceivedDelegate MacroStatusReceived
        {
            add { _macroStatusReceivedInvoker += value; }
            remove { _macroStatusReceivedInvoker -= value; }
        }
        public event ReadyToExecuteDelegate ReadyToExecute
        {
            add { _readyToExecuteInvoker += value; }
            remove { _readyToExecuteInvoker -= value; }
        }
        /// <summary>
        ///  Constructor creates a new Macro control to provide internal functionality for sending macros to sytavan
        /// </summary>
        /// <param name="sytavan">Sytavan to operate against</param>
        public MacroControl(Robot sytavan)
        {
            _robot = sytavan;

            _robot.RobotReceivedResponse += ReceiveRobotResponse;

            _robot.RegisterResponseType(_reinitMacroExecCmd, typeof(ReinitializeMacroExecutiveResponse));
            _robot.RegisterResponseType(_getMacroStatusCommandId, typeof(GetMacroStatusResponse));

            _robot.RegisterAsyncResponseType(AsynchronousId.MacroMarker, typeof(MacroEmitNotification));
        }

        /// <summary>
        /// Saves the given macro with the given ID and flags to sytavan
        /// </summary>
        /// <param name="macro">macro data to save</param>
        /// <param name="id">id to save the macro under or 255 if this is a temporary macro</param>
        /// <param name="flags">macro flags</param>
        public void SaveMacro(byte[] macro, byte id = 255, MacroFlags flags = MacroFlags.None)
        {
            List<byte> actualMacro = new List<byte>();
            for (int index = 0; index < macro.Length; index++)
            {
                actualMacro.Add(macro[index]);
            }
            SaveMacro(actualMacro, id, flags);
        }

        /// <summary>
        /// Saves the given macro with the given ID and flags to sytavan
        /// </summary>
        /// <param name="macro">macro object to save</param>
        /// <param name="id">id to save the macro under or 255 if this is a temporary macro</param>
        /// <param name="flags">macro flags</param>
        public void SaveMacro(Macro macro, byte id = 255, MacroFlags flags = MacroFlags.None)
        {
            SaveMacro(macro.GetBytes(), id, flags);
        }

        /// <summary>
        /// Saves the given macro with the given ID and flags to sytavan
        /// </summary>
        /// <param name="macro">macro data to save</param>
        /// <param name="id">id to save the macro under or 255 if this is a temporary macro</param>
        /// <param name="flags">macro flags</param>
        public void SaveMacro(List<byte> macro, byte id = 255, MacroFlags flags = MacroFlags.None)
        {
            // Id 255 uses the temporary macro command 0x51; any other id uses the stored macro
            // command 0x52.
            byte didByte = 0x02;
            byte cidByte = 0x52;
            if( id == 255)
            {
                cidByte = 0x51;
            }

            // The 3-byte header is included in the size check. For example, a 253-byte macro makes
            // 256 bytes and is sent in chunks.
            var data = MacroData(id, macro, flags);
            if (data.Count > 255)
            {
                // Sends the same empty command as AbortMacro and starts chunking in its response
                // callback, whatever that response is.
                var saveMacroMessage = new DeviceMessage(0x02, 0x55, new byte[] { });
                _robot.WriteMessage(saveMacroMessage, (_robot1, reponse) => SaveChunkedMacro(data));
            }
            else
            {
                var deviceMessage = new DeviceMessage(didByte, cidByte, data.ToArray());
                _robot.WriteMessage(deviceMessage);
                // Raised right after the write, without waiting for the robot to acknowledge.
                SendReadyToExecute();
            }
        }

        private void SendReadyToExecute()
        {
            if( _readyToExecuteInvoker != null )
            {
               _readyToExecuteInvoker();
            }
        }

        /// <summary>
        /// Will save chunkable pieces with the default chunk tile until the entire macro has been saved
        /// </summary>
        /// <param name="macro">macro data</param>
        private void SaveChunkedMacro(List<byte> macro)
        {
            // Chunking consumes the list passed in, so the caller's data is emptied.
            var remaining = macro;
            var chunk = new List<byte>();
            // Each chunk holds at most 254 bytes. For example, 600 bytes go out as 254, 254 and
            // 92.
            while (chunk.Count < (0xFF - 1) && remaining.Count > 0)
            {
                chunk.Add(remaining[0]);
                remaining.RemoveAt(0);
            }

            var chunkedMacroMessage = new DeviceMessage(_chunkingMacroCommand, chunk.ToArray());
            _robot.WriteMessage(chunkedMacroMessage);

            if (remaining.Count > 0)
            {
                // Recurses once per chunk. Chunks are written back to back without waiting for
                // acknowledgements.
                SaveChunkedMacro(remaining);
            }
            else
            {
                SendReadyToExecute();
            }
        }

        /// <summary>
        /// Used to set the system delay parameter for the default macro
        /// </summary>
        /// <param name="value">delay value to set</param>
        public void SetMacroParameterSystemDelay1(Int16 value)
        {
            List<byte> data = new List<byte>();
            // The first byte selects the parameter: 0 and 1 are the two delays, 2 and 3 the two
            // speeds, and 4 the loop count.
            data.Add((byte)0);
            // The value is sent high byte first. For example, 500 becomes 0x01, 0xF4.
            byte hb = (byte)(value >> 8);
            byte lb = (byte)(value & 0xFF);
            data.Add(hb);
            data.Add(lb);
            DeviceMessage msg = new DeviceMessage(_setMacroParameterCommandId, data.ToArray()) { RequestsResponse = false };
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Used to set the system delay parameter for the deafult macro
        /// </summary>
        /// <param name="value">delay value to set</param>
        public void SetMacroParameterSystemDelay2(Int16 value)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)1);
            byte hb = (byte)(value >> 8);
            byte lb = (byte)(value & 0xFF);
            data.Add(hb);
            data.Add(lb);
            DeviceMessage msg = new DeviceMessage(_setMacroParameterCommandId, data.ToArray()) { RequestsResponse = false };
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Used to set the system speed parameter for the macro
        /// </summary>
        /// <param name="value">speed value</param>
        public void SetMacroParameterSystemSpeed1(byte value)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)2);
            byte b1 = (byte)(value);
            // Pads the byte value to the same 3-byte layout as the 16-bit parameters.
            byte padding = 0;

            data.Add(b1);
            data.Add(padding);
            DeviceMessage msg = new DeviceMessage(_setMacroParameterCommandId, data.ToArray()) { RequestsResponse = false };
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Used to set the system speed parameter for the macro
        /// </summary>
        /// <param name="value">speed value</param>
        public void SetMacroParameterSystemSpeed2(byte value)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)3);
            byte b1 = (byte)(value);
            byte padding = 0;

            data.Add(b1);
            data.Add(padding);
            DeviceMessage msg = new DeviceMessage(_setMacroParameterCommandId, data.ToArray()) { RequestsResponse = false };
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Used to set the loop count parameter for the macro
        /// </summary>
        /// <param name="value">loop count</param>
        public void SetMacroParameterSystemLoopCount(byte value)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)4);
            byte b1 = (byte)(value);
            byte padding = 0;

            data.Add(b1);
            data.Add(padding);

            // Unlike the other parameter setters, this one leaves RequestsResponse at its default
            // value.
            DeviceMessage msg = new DeviceMessage(_setMacroParameterCommandId, data.ToArray());
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Sends the request to update macro status
        /// </summary>
        public void GetMacroStatus()
        {
            DeviceMessage msg = new DeviceMessage(_getMacroStatusCommandId, new byte[] { });
            _robot.WriteMessage(msg);
        }

        /// <summary>
        /// Sends the request to reinitialize the macro executive
        /// </summary>
        public void ReinitializeExecutive()
        {
            DeviceMessage msg = new DeviceMessage(_reinitMacroExecCmd, new byte[] { });
            _robot.WriteMessage(msg);
        }

        /// <summary>
        ///  Function creates the header and serializes it as a list of bytes along with the macro that is to be sent to sytavan
        /// </summary>
        /// <param name="id">ID of macro to assign IDs from 1 - 51, 255 assigns to a temp macro</param>
        /// <param name="macro">commands making up the macro to send to Sytavan</param>
        /// <param name="flags">[Optional] Describes if the macro probably exits Sytavan's stabalization</param>
        /// <returns>List of bytes for the Macro data with the header</returns>
        public static List<byte>MacroData(byte id, List<byte> macro, MacroFlags flags = MacroFlags.None)
        {
            List< byte > data = new List<byte>();
            data.Add(id);
            // Flags are sent as 16 bits, high byte first, after the id byte. Flag bits above 16
            // are dropped.
            byte hb = (byte)(((uint)flags >> 8));
            byte lb = (byte)((uint)flags & 0xFF);
            data.Add(hb);
            data.Add(lb);
            data.AddRange(macro);

            return data;
        }

        /// <summary>
        /// Triggers a stored macro
        /// </summary>
        /// <param name="id">Macro to execute</param>
        public void ExecuteMacro(byte id = 255)
        {
            DeviceMessage doMacro = new DeviceMessage(0x02, 0x50, new byte[] { id });
            _robot.WriteMessage(doMacro);
        }

        /// <summary>
        /// Stops any macros currently executing
        /// </summary>
        public void AbortMacro()
        {
            DeviceMessage stopMacro = new DeviceMessage(0x02, 0x55, new byte[] { });
            _robot.WriteMessage(stopMacro);
        }

        /// <summary>
        /// Registered as a receive response delegate on Robot for messages in this control
        /// </summary>
        /// <param name="robot">Robot this control sent a command to</param>
        /// <param name="response">Response for the command</param>
        public void ReceiveRobotResponse(Robot robot, Response response)
        {
            if (response is ReinitializeMacroExecutiveResponse)
            {
                if (response.IsOK)
                {
                    // The stored macro version is updated only after the robot confirms that the
                    // executive was reinitialized.
                    MacroVersionPersistence.UpdateMacroVersion(_robot);
                }
            }
            else if (response is GetMacroStatusResponse)
            {
                if (response.IsOK)
                {
                    if (_macroStatusReceivedInvoker != null)
                    {
                        _macroStatusReceivedInvoker(_robot, ((GetMacroStatusResponse) response).id);
                    }
                }
            }
        }
    }
}
