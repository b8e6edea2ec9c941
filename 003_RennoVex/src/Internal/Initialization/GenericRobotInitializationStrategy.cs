using System;
using UnityEngine;
using RennoVex.Internal.Initialization.Batch;
using RennoVex.Internal.Initialization.Step;
using RennoVex.Utils;

namespace RennoVex.Internal.Initialization
{
    /// <summary>
    /// Performs robot initialization calls needed for App to find
    /// correct idle state of the robot
    /// </summary>
    internal class GenericRobotInitializationStrategy : IRobotInitializationStrategy
    {
        protected Robot _robot;
        protected InitializationEngine _initEngine;
        private RobotProvider _robotProvider;
            
        private bool _running;
        
        #region Init / Destroy
        
        /// <summary>
        /// The provider is a shared instance, so this strategy hears state changes for every robot
        /// and filters by identifier.
        /// </summary>
        public GenericRobotInitializationStrategy(Robot robot)
        {
            this._robot = robot;
            
            // Listen for 'our' unique ID and uniqueness turns off, disconnects or
            // looses signal.
            this._robotProvider = RobotProvider.Instance;
            this._robotProvider.RobotChangedState += this.RobotProviderOnRobotChangedState;
            
            this._initEngine = new InitializationEngine();

            // Setup init events
            this._initEngine.AddStepBatch(new GeneralRobotInfoInitializationStepBatch(robot));
        }
        
        #endregion

        private void RobotProviderOnRobotChangedState(Robot robot, RobotState previousState, RobotState newState)
        {
            // Changes for other robots are ignored.
            if (!robot.Identifier.Equals(this._robot.Identifier))
            {
                return;
            }
            switch (newState)
            {
                case RobotState.Offline:
                case RobotState.Disconnecting:
                case RobotState.Disconnected:
                    // robot went offline
                    DLog.Warn("Robot went offline during initializtaion. Stopping engine...");
                    // Going offline, disconnecting or being disconnected stops the engine; the
                    // other known states leave it running.
                    this.Abort();
                    break;
                case RobotState.Visible:
                    // normal
                    break;
                case RobotState.Connecting:
                    // normal
                    break;
                case RobotState.Connected:
                    // normal
                    break;
                case RobotState.Online:
                    // normal, robot is done draining the buffer and is ready for
                    // more information to be sent
                    break;
                case RobotState.FailedConnect:
                    // normal
                    break;
                default:
                    // complain
                    throw new ArgumentOutOfRangeException("newState", newState, null);
            }
        }

        /// <summary>
        /// Stop perfroming robot initialization if it is running
        /// </summary>
        public void Abort()
        {
            // Makes Abort safe to call more than once or before Initialize.
            if (!this._running)
            {
                DLog.Verbose("Already stopped");
                return;
            }
            this._running = false;

            // Unhooked before aborting the engine, so the completion handler is not run for an
            // aborted run.
            this._initEngine.AllInitializationStepsCompleted -= this.InitEngine_InitializationStepsCompleted;
            this._initEngine.Abort();
        }

        #region Implementation of IRobotInitializationStrategy
        public virtual void Initialize()
        {
            if (this._running)
            {
                DLog.Warn("Initialization engine is already running. Ignoring call.");
                return;
            }

            // Subscribed before Run, because Run can finish all steps at once and raise completion
            // straight away.
            this._initEngine.AllInitializationStepsCompleted += this.InitEngine_InitializationStepsCompleted;

            this._running = true;

            this._initEngine.Run();
        }
        
        #endregion

        private void InitEngine_InitializationStepsCompleted()
        {
            // Unsubscribe so a later Initialize does not add a second handler.
            this._initEngine.AllInitializationStepsCompleted -= this.InitEngine_InitializationStepsCompleted;
            this._running = false;
            
            // Hand off robot to the command system
            ((IRobotInitializationListener)this._robot).InitializationCompleted(this._robot);
        }
    }
}
