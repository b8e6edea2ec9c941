/*
 * Saves and loads program stashes on the robot and reports when each finishes. UpdateStash sends
 * the given programs through the communicator and, once they are acknowledged, queues a compiled
 * save program; LoadCodeLibrary queues a compiled load program. Each program's source calls
 * sendAsync with the stash id, the operation number and five key values.
 * HandleRobotReceivedResponse watches for that notification and unsubscribes itself; for a save it
 * fetches the stash hashes before clearing Updating and raising StashUpdated, and for a load it
 * raises StashLoaded.
 */
using System;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;

namespace RennoVex.Internal.Oval
{
    using RennoVex.Language;

    /// <summary>
    /// Manages stash operations.
    /// </summary>
    internal class OvalLibraryOperationManager
    {
        /// <summary>
        /// Numbered to match the second value of the completion notification, which the save and
        /// load calls write as the second sendAsync argument.
        /// </summary>
        private enum OvalLibraryOperation
        {
            Save = 0,
            Load = 1
        }

        internal delegate void StashHashReceivedDelegate(uint stashHash);
        public delegate void StashUpdatedDelegate(int stashId, uint stashHash);
        public delegate void StashLoadedDelegate(int stashId);

        StashUpdatedDelegate _stashUpdatedInvoker;
        StashLoadedDelegate _stashLoadedInvoker;

        public event StashUpdatedDelegate StashUpdated
        {
            add
            {
                _stashUpdatedInvoker += value;
            }
            remove 
            {
                _stashUpdatedInvoker -= value;
            }
        }
        
        public event StashLoadedDelegate StashLoaded
        {
            add
            {
                _stashLoadedInvoker += value;
            }
            remove 
            {
                _stashLoadedInvoker -= value;
            }
        }

        const string OvalSaveOperation = "save";
        const string OvalLoadOperation = "load";
        /// <summary>
        /// {0} is "save" or "load", {1} the stash id, {2} the operation number and {3} to {7} the
        /// key values, each sendAsync argument with one decimal: saving stash 3 gives
        /// sendAsync(3.0, 0.0, ...).
        /// </summary>
        const string OvalLibraryOperationFormat = "{0}CodeLibrary({1});\nsendAsync({1:F1}, {2:F1}, {3:F1}, {4:F1}, {5:F1}, {6:F1}, {7:F1});\n...";
        
        /// <summary>
        /// A completion notification carries 2 + 5 = 7 values: stash id and operation, then the
        /// key.
        /// </summary>
        const int OvalLibraryOperationPrefixLength = 2;
        const int OvalLibraryOperationKeyLength = 5;
        const int OvalLibraryOperationAsyncLength = OvalLibraryOperationPrefixLength + OvalLibraryOperationKeyLength;

        readonly OvalCommunicator _communicator;
        readonly IOvalCompiler _ovalCompiler;

        readonly IRobotReceivedResponseNotifier _responseNotifier;
        readonly IMessageSender _messageSender;

        readonly float[] _ovalLibraryOperationCompleteKey = new float[] { (float)'A', (float)'k', (float)'k', (float)'t', (float)'a' };
        /// <summary>
        /// Device 2, command 0x84; the reply is read as a list of hashes indexed by stash id.
        /// </summary>
        readonly DeviceCommandId _getOvalGetStashHashDci = new DeviceCommandId(2, 0x84);

        internal OvalLibraryOperationManager(IOvalCompiler ovalCompiler, IRobotReceivedResponseNotifier responseNotifier, IMessageSender messageSender, OvalCommunicator communicator)
        {
            _ovalCompiler = ovalCompiler;
            _responseNotifier = responseNotifier;
            _messageSender = messageSender;
            _communicator = communicator;
        }

        internal bool Updating { get; private set; }

        internal void UpdateStash(int stashId, CompiledOvalProgram[] programs)
        {
            // Updating stays true until the save's hash arrives or Reset runs, so overlapping
            // updates are refused rather than queued.
            if (Updating)
            {
                DLog.Warn("Skipping extra call to UpdateStash()");
                return;
            }
            Updating = true;
            // The save is queued only from the completion handler, so it follows the
            // acknowledgement of every message of these programs.
            _communicator.Submit(new ProgramBatch(programs), () => { SaveCurrentCodeLibrary(stashId); });
        }

        internal void LoadCodeLibrary(int stashId, bool clearLibrary = false)
        {
            // Subscribed per operation. The handler removes itself on the first completion notice
            // it sees.
            _responseNotifier.RobotReceivedResponse += HandleRobotReceivedResponse;

            var completeCommandString = string.Format(OvalLibraryOperationFormat, OvalLoadOperation, stashId, 1, _ovalLibraryOperationCompleteKey[0],
                                                      _ovalLibraryOperationCompleteKey[1], _ovalLibraryOperationCompleteKey[2], _ovalLibraryOperationCompleteKey[3],
                                                      _ovalLibraryOperationCompleteKey[4]);

            // Called before compiling the load program only; the save path does not call it.
            _ovalCompiler.ForceGlobalAllocationOnNextCompile();
            _communicator.Submit(new ProgramBatch(_ovalCompiler.CompileOval(completeCommandString)));
        }

        internal void SaveCurrentCodeLibrary(int stashId)
        {
            _responseNotifier.RobotReceivedResponse += HandleRobotReceivedResponse;

            // Operation 0 here and 1 in the load call match the enum, so the handler can tell the
            // two apart.
            var completeCommandString = string.Format(OvalLibraryOperationFormat, OvalSaveOperation, stashId, 0, _ovalLibraryOperationCompleteKey[0],
                                                      _ovalLibraryOperationCompleteKey[1], _ovalLibraryOperationCompleteKey[2], _ovalLibraryOperationCompleteKey[3],
                                                      _ovalLibraryOperationCompleteKey[4]);

            _communicator.Submit(new ProgramBatch(_ovalCompiler.CompileOval(completeCommandString)));
        }

        internal void GetStashHash(int stashId, StashHashReceivedDelegate onComplete = null)
        {
            _messageSender.WriteMessage(new DeviceMessage(_getOvalGetStashHashDci), (Robot robot, Response response) =>
            {
                var getHashResponse = (OvalGetStashHashesResponse)response;
                var hashes = getHashResponse.HashCodes;
                // An id outside the returned hash list is logged, and onComplete is not called.
                if (stashId < 0 || stashId >= hashes.Length)
                {
                    DLog.Error("Stash hash for id {0} failed: Stash id is out of range.", stashId);
                }
                else
                {
                    if (onComplete != null) onComplete(hashes[stashId]);
                }
            });
        }

        internal void Reset()
        {
            // Only unsubscribes while an update is in progress; a pending load keeps its
            // subscription until its completion notice arrives.
            if (Updating)
            {
                Updating = false;
                _responseNotifier.RobotReceivedResponse -= HandleRobotReceivedResponse;
            }
        }

        bool IsLibraryOperationCompleteNotification(float[] values)
        {
            if (values.Length != OvalLibraryOperationAsyncLength)
            {
                return false;
            }
            var possibleKey = new float[OvalLibraryOperationKeyLength];
            // The key follows the two prefix values: for [3, 0, k0..k4], indexes 2 to 6 are
            // compared with the stored key by exact float equality.
            Array.Copy(values, 2, possibleKey, 0, OvalLibraryOperationKeyLength);
            for (int i = 0; i < possibleKey.Length; i++)
            {
                if (possibleKey[i] != _ovalLibraryOperationCompleteKey[i])
                {
                    return false;
                }
            }
            return true;
        }

        public void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            if (response is OvalNotification)
            {
                var notificationResponse = (OvalNotification)response;
                if (IsLibraryOperationCompleteNotification(notificationResponse.values))
                {
                    // It unsubscribes only on a completion notice.
                    _responseNotifier.RobotReceivedResponse -= HandleRobotReceivedResponse;
                    var stashId = (int)notificationResponse.values[0];
                    // Index 0 is the stash id and index 1 the operation, both sent as floats and
                    // truncated by the casts.
                    var operation = (OvalLibraryOperation)(int)notificationResponse.values[OvalLibraryOperationPrefixLength - 1];
                    switch (operation)
                    {
                        case OvalLibraryOperation.Save:
                            GetStashHash(stashId, (uint stashHash) =>
                            {
                                // Updating is cleared only here, once the hash arrives, not when
                                // the save notice itself comes in.
                                Updating = false;
                                if (_stashUpdatedInvoker != null) _stashUpdatedInvoker(stashId, stashHash);
                            });
                            break;
                        case OvalLibraryOperation.Load:
                            if (_stashLoadedInvoker != null) _stashLoadedInvoker(stashId);
                            break;
                    }
                }
            }
        }
    }
}
