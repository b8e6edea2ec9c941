using System.Collections.Generic;
using RennoVex.Language;

namespace RennoVex.Internal.Oval
{
    /// <summary>
    /// Represents an arbitrary number of CompiledOvalPrograms with the twinned interface of a standard DeviceMessage. This allows
    /// for programs to be queued in batches instead of one at a time.
    /// </summary>
    class ProgramBatch
    {
        List<DeviceMessage> _allMessages;

        internal ProgramBatch(CompiledOvalProgram program) : this(new CompiledOvalProgram[]{program}) { }

        internal ProgramBatch(CompiledOvalProgram[] programs)
        {
            _allMessages = new List<DeviceMessage>();
            for(int i = 0; i < programs.Length; i++)
            {
                // Messages are flattened in program order, so the batch sends them exactly as
                // submitted.
                _allMessages.AddRange(programs[i].GenerateDeviceMessages());
            }
        }

        internal bool Complete { get { return _allMessages.Count == 0; } }

        internal DeviceMessage GetNextDeviceMessage()
        {
            if (_allMessages.Count < 1)
            {
                return null;
            }

            // Only peeks. The message is removed by RemoveTopCommand once it is acknowledged.
            return _allMessages[0];
        }

        internal void RemoveTopCommand()
        {
            if (_allMessages.Count > 0)
            {
                _allMessages.RemoveAt(0);
            }
        }
    }
}
