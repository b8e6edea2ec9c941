/*
 * Sends queued program batches to the robot one message at a time, in submission order. Submit
 * appends a batch and starts sending when idle. Each message waits for an acknowledgement, an API
 * response or a radio ack as UseApiResponses selects, before HandleCommandSent removes it and
 * SendTopCommand writes the next. A batch leaves the queue and its completion handler runs once
 * its last message is acknowledged; when the queue empties, the queue-finished event fires and
 * sending stops.
 */
using System.Collections.Generic;
using RennoVex.Responses;
using RennoVex.Utils;

namespace RennoVex.Internal.Oval
{
    /// <summary>
    /// Responsible for sending ordered streams of ProgramBatches. Prevents program batches from interrupting each other.
    /// </summary>
    class OvalCommunicator
    {
        internal delegate void OvalCommunicatorQueueFinishedDelegate();
        internal delegate void ProgramBatchSendCompletedDelegate();
        
        /// <summary>
        /// Pairs a batch with the callback to run once its last message is acknowledged.
        /// </summary>
        sealed class ProgramBatchCompletionHandlerPair
        {
            public ProgramBatch Batch;
            public ProgramBatchSendCompletedDelegate CompletionHandler;
        }

        OvalCommunicatorQueueFinishedDelegate _ovalCommunicatorQueueFinishedInvoker;

        IMessageSender _robotMessageSender;
        IRadioAckNotifier _radioAckNotifier;

        /// <summary>
        /// True from the first Submit until the queue drains or Reset runs; while true, Submit only
        /// appends and leaves sending to the acknowledgement path.
        /// </summary>
        bool _sending;
        List<ProgramBatchCompletionHandlerPair> _programBatches = new List<ProgramBatchCompletionHandlerPair>();

        internal event OvalCommunicatorQueueFinishedDelegate OvalCommunicatorQueueFinished
        {
            add
            {
                _ovalCommunicatorQueueFinishedInvoker += value;
            }
            remove
            {
                _ovalCommunicatorQueueFinishedInvoker -= value;
            }
        }

        internal OvalCommunicator(IMessageSender robotMessageSender, IRadioAckNotifier radioAckNotifier)
        {
            _robotMessageSender = robotMessageSender;
            _radioAckNotifier = radioAckNotifier;
            _radioAckNotifier.RobotReceivedRadioAck += HandleRobotReceivedRadioAck;
        }

        /// <summary>
        /// With true, the response callback of each write advances the queue; with false, the
        /// radio-ack event does, and writes pass no callback.
        /// </summary>
        public bool UseApiResponses { get; set; }
        
        object _lock = new object();

        /// <summary>
        /// Submits a program batch to the robot for immediate sending. The program batch will be sent after all previous 
        /// program batches are complete, and in the order of submission.
        /// </summary>
        /// <param name="batch">The batch to send</param>
        internal void Submit(ProgramBatch batch, ProgramBatchSendCompletedDelegate onCompletion = null)
        {
            lock(_lock)
            {
				_programBatches.Add(new ProgramBatchCompletionHandlerPair() { Batch = batch, CompletionHandler = onCompletion });
                if (!_sending)
                {
                    _sending = true;
                    SendTopCommand();
                }
            }
        }

        /// <summary>
        /// Clears the current command queue.
        /// </summary>
        internal void Reset()
        {
            lock(_lock)
            {
                _programBatches.Clear();
                _sending = false;
            }
        }

        private void SendTopCommand()
        {
            lock(_lock)
            {
                if (_programBatches.Count == 0)
                {
                    _ovalCommunicatorQueueFinishedInvoker();
                    _sending = false;
                    return;
                }
                // Only peeks; the batch stays at the head until every one of its messages is
                // acknowledged, so batches never interleave.
                var batch = _programBatches[0];

                if (UseApiResponses)
                {
                    _robotMessageSender.WriteMessage(batch.Batch.GetNextDeviceMessage(), (Robot robot, RennoVex.Responses.Response Response) => { HandleCommandSent(); });
                }
                else
                {
                    _robotMessageSender.WriteMessage(batch.Batch.GetNextDeviceMessage(), null);
                }
            }
        }

        void HandleRobotReceivedRadioAck(Robot robot)
        {
            if (!UseApiResponses)
            {
                HandleCommandSent();
            }
        }

        void HandleCommandSent()
        {
            lock(_lock)
            {
                // An acknowledgement that arrives after Reset has emptied the queue is ignored.
                if (_programBatches.Count < 1)
                    return;
                
                var batch = _programBatches[0];
                batch.Batch.RemoveTopCommand();

                if (batch.Batch.Complete)
                {
					_programBatches.RemoveAt(0);
					// This runs inside the lock, which is reentrant, so a Submit from the handler
					// on this thread only appends, and the SendTopCommand below sends the new
					// batch.
					if (batch.CompletionHandler != null) { batch.CompletionHandler(); }
				}
            }
            SendTopCommand();
        }
    }
}
