/*
 * Drives an OrbBasic program on the robot through erase, chunked load and run, one device command
 * at a time. Public calls send a command and set _programState, and HandleRobotReceivedResponse
 * moves that state on when the matching response arrives. Steps that must wait for an earlier
 * command are pushed on _nextSteps. ProceedToNextStep pops them after an erase succeeds or after
 * the last chunk is acknowledged. For example, ExecuteProgram pushes Run, and from any state but
 * ProgramJustErased, LoadProgram then pushes Load above it, so the order is erase, load, run.
 */
using RennoVex.Language;
using RennoVex.Utils;
using System.Collections.Generic;
using RennoVex.Responses;

namespace RennoVex.Internal.Control
{
    public class OrbBasicControl
    {
        /// <summary>
        /// Only an OK erase response sets ProgramJustErased, and LoadProgram starts sending chunks
        /// only in that state.
        /// </summary>
        private enum OrbBasicProgramState
        {
            ProgramLoading,
            ProgramLoaded,
            ProgramNotLoaded,
            ProgramJustErased
        }

        /// <summary>
        /// Pending steps are kept on a stack, so the step pushed last runs first.
        /// </summary>
        private enum OrbBasicProgramNextStep
        {
            Erase,
            Load,
            Run
        }

        private Robot _robot;
        private readonly DeviceCommandId _eraseStorageCommandId = new DeviceCommandId(0x2, 0x60);
        private readonly DeviceCommandId AppendFragmentCommandId = new DeviceCommandId(0x2, 0x61);
        private readonly DeviceCommandId ExecuteProgramCommandId = new DeviceCommandId(0x2, 0x62);
        private readonly DeviceCommandId AbortProgramCommandId = new DeviceCommandId(0x2, 0x63);
        private readonly DeviceCommandId SubmitInputCommandId = new DeviceCommandId(0x2, 0x64);
        private readonly DeviceCommandId CommitRamProgramToFlashCommandId = new DeviceCommandId(0x2, 0x65);

        /// <summary>
        /// These two fields track the load in progress, which ends when _currentChunk reaches
        /// _totalChunks.
        /// </summary>
        private int _totalChunks;
        private int _currentChunk;
        private OrbBasicProgramState _programState;
        /// <summary>
        /// Holds the program for a Load step that is queued behind an erase, until
        /// ProceedToNextStep passes it to LoadProgram.
        /// </summary>
        private OrbBasicProgram _nextProgram;
        private Stack<OrbBasicProgramNextStep> _nextSteps;

        public OrbBasicControl(Robot robot)
        {
            _robot = robot;
            // Each command id is paired with a response type, and HandleRobotReceivedResponse
            // tells responses apart by these types.
            _robot.RobotReceivedResponse += HandleRobotReceivedResponse;

            _robot.RegisterResponseType(_eraseStorageCommandId, typeof (EraseStorageResponse));
            _robot.RegisterResponseType(AppendFragmentCommandId, typeof (AppendFragmentResponse));
            _robot.RegisterResponseType(ExecuteProgramCommandId, typeof (ExecuteProgramResponse));
            _robot.RegisterResponseType(AbortProgramCommandId, typeof (AbortProgramResponse));
            _robot.RegisterResponseType(SubmitInputCommandId, typeof (SubmitInputResponse));
            _robot.RegisterResponseType(CommitRamProgramToFlashCommandId, typeof (CommitRamProgramToFlashResponse));

            // The three OrbBasic print and error notifications are registered as asynchronous
            // response types; HandleRobotReceivedResponse does not test for them.
            _robot.RegisterAsyncResponseType(Responses.Notifications.AsynchronousId.OrbBASICPrintMessage, typeof(Responses.Notifications.OrbBasicPrintMessageNotification));
            _robot.RegisterAsyncResponseType(Responses.Notifications.AsynchronousId.OrbBASICErrorMessageASCII, typeof(Responses.Notifications.OrbBasicErrorMessageAsciiNotification));
            _robot.RegisterAsyncResponseType(Responses.Notifications.AsynchronousId.OrbBASICErrorMessageBinary, typeof(Responses.Notifications.OrbBasicErrorMessageBinaryNotification));

            _programState = OrbBasicProgramState.ProgramNotLoaded;
            _nextSteps = new Stack<OrbBasicProgramNextStep>();
        }

        public OrbBasicProgram CurrentProgram { get; private set; }

        /// <summary>
        /// Runs at most one queued step per call and does nothing when none is pending. It is
        /// called after a successful erase and after the last chunk is acknowledged, so each step
        /// starts only after the robot has answered the command before it.
        /// </summary>
        private void ProceedToNextStep()
        {
            if (_nextSteps.Count == 0)
            {
                return;
            }
            var nextStep = _nextSteps.Pop();
            switch (nextStep)
            {
                case OrbBasicProgramNextStep.Erase:
                    EraseProgram();
                    break;
                case OrbBasicProgramNextStep.Load:
                    LoadProgram(_nextProgram);
                    // LoadProgram has already stored the program in CurrentProgram, so the pending
                    // reference is dropped.
                    _nextProgram = null;
                    break;
                case OrbBasicProgramNextStep.Run:
                    ExecuteCurrentProgram();
                    break;
            }
        }

        #region Public API
        /// <summary>
        /// Erases any existing OrbBasic program on the robot.  Your future 
        /// then has a clean slate to write to, loaded, and run on the robot.
        /// </summary>
        public void EraseProgram()
        {
            // The state and CurrentProgram are cleared at once, before the robot answers; the
            // erase command carries a single zero byte.
            _programState = OrbBasicProgramState.ProgramNotLoaded;
            CurrentProgram = null;
            _robot.WriteMessage(new DeviceMessage(_eraseStorageCommandId, new byte[1]));
        }
        
        /// <summary>
        /// Load an OrbBasic language program to be sent and subsequently ran on the robot.
        /// This is just a "loading" process. The program will not begin until you call
        /// ExecuteProgram().
        /// </summary>
        /// <param name="program">Loaded OrbBasic program before sending to robot</param>
        public void LoadProgram(OrbBasicProgram program)
        {
            if (_programState == OrbBasicProgramState.ProgramJustErased) //we can load only after a program is erased
            {
                // While the state is ProgramLoading, further LoadProgram and ExecuteProgram calls
                // are refused until the last chunk is acknowledged.
                _programState = OrbBasicProgramState.ProgramLoading;
                CurrentProgram = program;

                // One append command is sent for each entry in ByteChunks. Only the first is sent
                // here; HandleRobotReceivedResponse sends each of the others as the previous one
                // is acknowledged.
                _totalChunks = CurrentProgram.ByteChunks.Count;
                _currentChunk = 0;
                SendNextChunk();
            }
            else if (_programState == OrbBasicProgramState.ProgramLoading) //we can't load while we're loading
            {
                DLog.Error("Could not load program because another program is loading");
            }
            else
            {
                // From ProgramNotLoaded or ProgramLoaded, the program waits in _nextProgram behind
                // an erase. The erase response then pops Load and calls LoadProgram again, now in
                // ProgramJustErased.
                _nextProgram = program;
                _nextSteps.Push(OrbBasicProgramNextStep.Load);
                EraseProgram();
            }
        }

        private void SendNextChunk()
        {
            // Each append payload is a leading zero byte followed by the chunk bytes, so a 40-byte
            // chunk goes out as 41 bytes.
            List<byte> chunkBytesList = CurrentProgram.ByteChunks[_currentChunk];
            List<byte> allBytes = new List<byte>(chunkBytesList.Count + 1);
            allBytes.Add(0x00);
            for (int i = 0; i < chunkBytesList.Count; i++)
            {
                allBytes.Add(chunkBytesList[i]);
            }
            _robot.WriteMessage(new DeviceMessage(AppendFragmentCommandId, allBytes.ToArray()));
        }

        /// <summary>
        /// Run the OrbBasic program that is currently loaded on the robot. You can 
        /// call LoadProgram() any time to prepare the program to run. This only runs
        /// a loaded program.
        /// </summary>
        public void ExecuteCurrentProgram()
        {
            // The abort is sent first, even when the checks below then refuse to run the program.
            AbortProgram();
            if (CurrentProgram == null || _programState != OrbBasicProgramState.ProgramLoaded)
            {
                DLog.Warn("OrbBASIC program not in a state to run");
                return;
            }

            List<byte> bytes = new List<byte>();
            bytes.Add(0x00);
            byte startingLineUpper = (byte)(CurrentProgram.StartingLineNumber >> 8);
            byte startingLineLower = (byte)(CurrentProgram.StartingLineNumber & 0xFF);
            bytes.Add(startingLineUpper);
            bytes.Add(startingLineLower);
            _robot.WriteMessage(new DeviceMessage(ExecuteProgramCommandId, bytes.ToArray()));
        }

        /// <summary>
        /// Load and run a program with the provided parsed program. This will overwrite any
        /// OrbBasic program that is presently loaded on the robot, so for best UX, send
        /// the EraseProgram() command first, or simply prompt the user first.
        /// </summary>
        /// <param name="program">Loaded OrbBasic program before sending to robot</param>
        public void ExecuteProgram(OrbBasicProgram program)
        {
            if (program == null)
            {
                return;
            }
            // A run requested during a load is logged and dropped, and no Run step is queued.
            if (_programState == OrbBasicProgramState.ProgramLoading)
            {
                DLog.Error("Could not execute program because another program is loading");
            }
            else if (_programState == OrbBasicProgramState.ProgramLoaded && CurrentProgram.ID == program.ID)
            {
                ExecuteCurrentProgram();
            }
            else
            {
                // Run is pushed before LoadProgram can push Load, so the load finishes first and
                // Run is popped after the last chunk is acknowledged.
                _nextSteps.Push(OrbBasicProgramNextStep.Run);
                LoadProgram(program);
            }
        }

        /// <summary>
        /// Terminate any actively-running OrbBasic program.
        /// </summary>
        public void AbortProgram()
        {
            _robot.WriteMessage(new DeviceMessage(AbortProgramCommandId, new byte[0] ));
        }

        public void SendProgramInput(int input)
        {
        }
        #endregion

        #region Messages
        /// <summary>
        /// Only erase, append and execute responses change anything here; responses to the other
        /// registered commands have no effect.
        /// </summary>
        private void HandleRobotReceivedResponse(Robot robot, Responses.Response response)
        {
            if (response is EraseStorageResponse)
            {
                // A failed erase leaves the state at ProgramNotLoaded, and any queued steps stay
                // on the stack.
                if (response.IsOK)
                {
                    _programState = OrbBasicProgramState.ProgramJustErased;
                    ProceedToNextStep();
                }
            }
            else if (response is AppendFragmentResponse)
            {
                if (response.IsOK)
                {
                    // On a failed append, no further chunk is sent and the state stays
                    // ProgramLoading. With three chunks, the third OK response makes _currentChunk
                    // 3, which equals _totalChunks, so the program is marked loaded and any queued
                    // Run starts.
                    _currentChunk++;
                    if (_currentChunk == _totalChunks)
                    {
                        _programState = OrbBasicProgramState.ProgramLoaded;
                        ProceedToNextStep();
                    }
                    else
                    {
                        SendNextChunk();
                    }
                }
            }
            else if (response is ExecuteProgramResponse)
            {
                // A failed execute is only logged, and the state stays ProgramLoaded.
                if (!response.IsOK)
                {
                    DLog.Error("OrbBASIC program failed to execute: " + ((ExecuteProgramResponse)response).ResponseCode);
                }
            }
        }
        #endregion
    }
}
