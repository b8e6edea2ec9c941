/*
 * Compiles Oval source through a compiler class found by reflection, then sends the compiled
 * programs to the robot. They go either as batches through OvalCommunicator or as a stored code
 * library through OvalLibraryOperationManager. SynchronizePrograms compares the robot's stash hash
 * with the caller's hash, then either loads the stored stash or rewrites it. While the library
 * manager is updating, SendOval keeps the source in _queuedOval, and that queue is replayed once a
 * stash finishes loading or updating. Robot notifications and the communicator, reset and stash
 * events reach subscribers through the public events, and a disconnect resets the communicator,
 * library manager and compiler.
 */
using System;
using RennoVex.Language;
using RennoVex.Platform;
using RennoVex.Responses;
using RennoVex.Internal.Oval;
using RennoVex.Internal.Utils;
using System.Reflection;
using RennoVex.Utils;
using RennoVex.Responses.Notifications;

namespace RennoVex.Internal.Control
{
	public class OvalControl : IOvalCompiler, IOvalMessenger
	{
		/// <summary>
		/// Each event keeps its handlers in a private delegate field, which the class checks for
		/// null and invokes directly.
		/// </summary>
		public event OvalNotificationReceivedDelegate OvalNotificationReceived
		{
			add { _ovalNotificationReceivedInvoker += value; }
			remove { _ovalNotificationReceivedInvoker -= value; }
		}
		public event OvalAckReceivedDelegate OvalAckReceived
		{
			add { _ovalAckReceivedInvoker += value; }
			remove { _ovalAckReceivedInvoker -= value; }
		}
		public event OvalQueueEmptiedDelegate OvalQueueEmptied
		{
			add { _ovalQueueEmptiedInvoker += value; }
			remove { _ovalQueueEmptiedInvoker -= value; }
		}	
		public event OvmDidResetDelegate OvmDidReset
		{
			add { _ovmDidResetInvoker += value; }
			remove { _ovmDidResetInvoker -= value; }
		}
		public event OvalStashHashChangedDelegate OvalStashHashChanged
		{
			add { _ovalStashHashChangedInvoker += value; }
			remove { _ovalStashHashChangedInvoker -= value; }
		}
		public event SynchronizeProgramsCompleteDelegate SynchronizeProgramsComplete
		{
			add { _synchronizeProgramsCompleteInvoker += value; }
			remove { _synchronizeProgramsCompleteInvoker -= value; }
		}

		public OvmVersionInformation OvmVersionInfo { get; private set; }
		/// <summary>
		/// Reads and writes the communicator's flag; this class keeps no copy of it.
		/// </summary>
		public bool UseApiResponses
		{
			get { return _communicator.UseApiResponses; }
			set { _communicator.UseApiResponses = value; }
		}

		private OvalNotificationReceivedDelegate _ovalNotificationReceivedInvoker;	
		private OvalAckReceivedDelegate _ovalAckReceivedInvoker;
		private OvalQueueEmptiedDelegate _ovalQueueEmptiedInvoker;
		private OvmDidResetDelegate _ovmDidResetInvoker;
		private SynchronizeProgramsCompleteDelegate _synchronizeProgramsCompleteInvoker;
		private OvalStashHashChangedDelegate _ovalStashHashChangedInvoker;

		private readonly Robot _robot;
		private readonly IMessageSender _messageSender;

		/// <summary>
		/// Holds source text waiting for a library update to finish; it is compiled only when
		/// replayed.
		/// </summary>
		private readonly SynchronizedQueue<string> _queuedOval;
		private readonly MethodInfo _compileOvalMethodInfo;
		private readonly MethodInfo _resetOvmMethodInfo;
		private readonly MethodInfo _forceGlobalAllocationMethodInfo;
		
		private OvalCommunicator _communicator;
		private OvalLibraryOperationManager _libraryManager;
		
		/// <summary>
		/// True while UpdateStash has HandleStashUpdated attached, so a disconnect knows to detach
		/// it.
		/// </summary>
		private bool _isMonitoringStashUpdate;

		private readonly DeviceCommandId _appendCompleteToStreamDci = new DeviceCommandId(0x02, 0x80);
		private readonly DeviceCommandId _resetOvmCommandDci = new DeviceCommandId(0x02, 0x81);
		private readonly DeviceCommandId _appendFragmentToStreamDci = new DeviceCommandId(0x02, 0x83);
		private readonly DeviceCommandId _getOvalGetStashHashDci = new DeviceCommandId(0x02, 0x84);
		
		/// <summary>
		/// The assembly-qualified type name and the method names are resolved in the constructor.
		/// The methods are invoked with a null target, so they must be static.
		/// </summary>
		private const string OvalCompilerTypeIdentifier = "RennoVex.Platform.OvalCompiler, Assembly-CSharp-firstpass";
		private const string OvalCompilerCompileOvalMethodIdentifier = "CompileOval";
		private const string OvalCompilerResetOvmMethodIdentifier = "ResetOvalCompiler";
		private const string OvalCompilerForceGlobalAllocationMethodIdentifier = "ForceGlobalAllocationOnNextCompile";

		public OvalControl(Robot robot)
		{
			_robot = robot;
			_communicator = new OvalCommunicator(robot, robot);
			_communicator.OvalCommunicatorQueueFinished += HandleOvalCommunicatorQueueFinished;
			_libraryManager = new OvalLibraryOperationManager(this, _robot, _robot, _communicator);

			_queuedOval = new SynchronizedQueue<string>();

			_robot.RegisterResponseType(_appendCompleteToStreamDci, typeof(OvmAppendCompleteChunkToStreamResponse));
			_robot.RegisterResponseType(_resetOvmCommandDci, typeof(OvmResetResponse));
			_robot.RegisterResponseType(_appendFragmentToStreamDci, typeof(OvmAppendFragmentChunkToStreamResponse));
			_robot.RegisterResponseType(_getOvalGetStashHashDci, typeof(OvalGetStashHashesResponse));

			_robot.RegisterAsyncResponseType(AsynchronousId.OVMAsynchronousMessage, typeof(OvalNotification));
			_robot.RegisterAsyncResponseType(AsynchronousId.OVMErrorNotification, typeof(OvmRuntimeExceptionNotification));

			// Type.GetType returns null when the type cannot be loaded, and calling GetMethod on
			// that null would then throw, so construction depends on that assembly being present.
			var compilerType = Type.GetType(OvalControl.OvalCompilerTypeIdentifier);
			_compileOvalMethodInfo = compilerType.GetMethod(OvalControl.OvalCompilerCompileOvalMethodIdentifier);
			_resetOvmMethodInfo = compilerType.GetMethod(OvalControl.OvalCompilerResetOvmMethodIdentifier);
			_forceGlobalAllocationMethodInfo = compilerType.GetMethod(OvalControl.OvalCompilerForceGlobalAllocationMethodIdentifier);

			_robot.RobotReceivedResponse += HandleRobotReceivedResponse;
			// RobotProvider raises state changes for every robot, so HandleRobotChangedState
			// filters them by Identifier.
			RobotProvider.Instance.RobotChangedState += HandleRobotChangedState;
		}

		private void HandleRobotChangedState(Robot robot, RobotState previousState, RobotState newState)
		{
			if(robot.Identifier.Equals(_robot.Identifier) && newState == RobotState.Disconnected) 
            {
                DLog.Verbose("Handle robot changed state: " + robot);

                // When this robot disconnects, the communicator, the library manager and the
                // compiler's static state are all reset.
                _communicator.Reset();
                _libraryManager.Reset();

                _resetOvmMethodInfo.Invoke(null, null);

                if (_isMonitoringStashUpdate)
                {
                    _isMonitoringStashUpdate = false;
                    _libraryManager.StashUpdated -= HandleStashUpdated;
                }
            }
		}

		private void HandleRobotReceivedResponse(Robot robot, Response response)
		{
			// Only OvalNotification responses are forwarded, with their values array; all other
			// responses are ignored here.
			if(response is OvalNotification)
			{
				OvalNotification notif = (OvalNotification)response;
				if(_ovalNotificationReceivedInvoker != null)
				{
					_ovalNotificationReceivedInvoker(robot, notif.values);
				}
			}
		}

        public void SynchronizePrograms(int stashId, uint stashHash, string[] programs)
		{
			// A call made while an update is running is dropped, not queued.
			if(_libraryManager.Updating)
			{
				DLog.Warn("Library is already updating, ignoring call to LoadPrograms");
				return;
			}

			// Every program is compiled before anything is sent to the robot, so one compile error
			// stops the whole synchronization.
			CompiledOvalProgram[] compiledPrograms = CompileOval(programs);
			if(compiledPrograms == null)
			{
				DLog.Error("Compile failed, stopping library update process");
				return;
			}

			// A zero hash skips the hash query and rewrites the stash.
			if(stashHash == 0)
			{
				DLog.Warn("Forcing stash update due to 0 hash value");
				UpdateStash(stashId, compiledPrograms);
				return;
			}

			DLog.Verbose("Checking if stash needs to be updated");

			// Get the stash hash, and check it against the stashHash
			// which was passed in as an argument. If these two match 
			// we tell the libraryManager to load this stash without 
			// updating it.
	
			_libraryManager.GetStashHash(stashId, (uint hash) => 
            {
                // If the caller passes 0x1234 and the robot reports 0x1234, the stored stash is
                // loaded without rewriting; any other reported value leads to UpdateStash.
                if(hash == stashHash)
                {
                    // Subscribing before LoadCodeLibrary lets HandleStashLoaded catch a completion
                    // that is raised during the call.
                    _libraryManager.StashLoaded += HandleStashLoaded;
                    _libraryManager.LoadCodeLibrary(stashId, false);
                }
				else
				{
                    UpdateStash(stashId, compiledPrograms);
				}
            });
		}

		private void HandleStashLoaded(int stashId)
		{
			// The handler detaches itself first, so it runs once for each subscription made in
			// SynchronizePrograms.
			_libraryManager.StashLoaded -= HandleStashLoaded;
			SendAllQueuedOval();
			if(_synchronizeProgramsCompleteInvoker != null)
			{
				_synchronizeProgramsCompleteInvoker(_robot);
			}
		}

		public void SendOval(string program)
		{
			SendOval(new string[] { program });
		}

		public void SendOval(string[] programs)
		{
			// Programs sent to a robot that is not online are logged and dropped, not queued.
			if(_robot.State != RobotState.Online)
			{
				DLog.Error("Attempted to send oval to an offline robot. Don't do that silly goose.");
				return;
			}

			if(!QueueIfNecessary(programs))
			{
				// Compilation is all-or-nothing: if any program fails, none is sent.
				CompiledOvalProgram[] newPrograms = CompileOval(programs);
				if(newPrograms == null)
				{
					DLog.Error("Skipping send since one or more programs did not compile");
					return;
				}

				ProgramBatch batch = new ProgramBatch(newPrograms);

				// The completion callback raises OvalQueueEmptied, and
				// HandleOvalCommunicatorQueueFinished raises the same event as well.
				_communicator.Submit(batch, () =>
                {
                    if(_ovalQueueEmptiedInvoker != null)
					{
						_ovalQueueEmptiedInvoker(_robot);
					}
				});
			}
		}

		public void ResetOvm()
		{
			// The compiler's static state is reset locally before the reset command, with a data
			// byte of 1, is written.
			_resetOvmMethodInfo.Invoke(null, null);
			byte[] data = new byte[] {1};
			_robot.WriteMessage(new DeviceMessage(_resetOvmCommandDci, data), 
                (Robot robot, Response response) =>
                {
                    // OvmDidReset fires from the response callback, so listeners must subscribe
                    // before ResetOvm is called.
                    if(_ovmDidResetInvoker != null)
				    {
					    _ovmDidResetInvoker(_robot);
				    }
				    else
				    {
					    DLog.Warn("No listeners registered for ovm reset event, possible race contition when waiting for reset");
				    }
                });

		}

		/// <summary>
		/// Returns whatever the reflected CompileOval returns; the array overload treats a null
		/// result as a failed compile.
		/// </summary>
		public CompiledOvalProgram CompileOval(string oval)
		{
            return (CompiledOvalProgram)_compileOvalMethodInfo.Invoke(null, new[] { oval } );
		}

        public CompiledOvalProgram[] CompileOval(string[] ovalPrograms)
		{
			// For three programs where the second fails, null is returned and the third is never
			// compiled; an empty array gives an empty result.
			var results = new System.Collections.Generic.List<CompiledOvalProgram>();
			for(int i=0; i<ovalPrograms.Length; i++)
			{
				CompiledOvalProgram result = CompileOval(ovalPrograms[i]);
				if(result == null)
				{
					DLog.Error("One or more oval programs did not compile. Stopping list compile");
					return null;
				}
				results.Add(result);
			}
			return results.ToArray();
		}

		public void ForceGlobalAllocationOnNextCompile()
		{
			_forceGlobalAllocationMethodInfo.Invoke(null, null);
		}

		/// <summary>
		/// Returns true when the programs were queued, in which case the caller neither compiles
		/// nor sends them now.
		/// </summary>
		private bool QueueIfNecessary(string[] ovalPrograms)
		{
			if(_libraryManager.Updating)
			{
				DLog.Warn("Queueing request because oval library is updating");
				for(int i=0; i<ovalPrograms.Length; i++)
				{
					_queuedOval.Enqueue(ovalPrograms[i]);
				}
				return true;
			}
			return false;
		}

		private void UpdateStash(int stashId, CompiledOvalProgram[] programs)
		{
			// The handler is attached before UpdateStash is called, so a completion raised during
			// that call is not missed.
			_isMonitoringStashUpdate = true;
			_libraryManager.StashUpdated += HandleStashUpdated;

			_libraryManager.UpdateStash(stashId, programs);
		}

		private void HandleOvalCommunicatorQueueFinished()
		{
			if(_ovalQueueEmptiedInvoker != null)
			{
				_ovalQueueEmptiedInvoker(_robot);
			}
		}
		
		private void HandleStashUpdated(int stashId, uint stashHash)
		{
			// The handler is detached once per update. The new hash goes to OvalStashHashChanged
			// before queued source is replayed and SynchronizeProgramsComplete is raised.
			_isMonitoringStashUpdate = false;
			_libraryManager.StashUpdated -= HandleStashUpdated;
			if(_ovalStashHashChangedInvoker != null)
			{
				_ovalStashHashChangedInvoker(_robot, stashId, stashHash);
			}
			SendAllQueuedOval();
			if(_synchronizeProgramsCompleteInvoker != null)
			{
				_synchronizeProgramsCompleteInvoker(_robot);
			}
		}

		private void SendAllQueuedOval()
		{
			if(_queuedOval.Count > 0)
			{
				DLog.Verbose("Catching up on queued oval during stash update");

				// Each queued program is dequeued and sent on its own through the single-program
				// SendOval, so each becomes a separate batch. If the robot is offline by then,
				// that program is dropped after being dequeued.
				while(_queuedOval.Count > 0)
				{
					string oval = _queuedOval.Dequeue();
					SendOval(oval);
				}
			}
		}
	}
}
