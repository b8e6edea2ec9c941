/*
 * Runs a list of initialization steps strictly one after another, starting each only when the
 * previous one reports completion, and raises AllInitializationStepsCompleted once none remain.
 * Steps are added before Run. Progress is tracked as a count of remaining steps, from which the
 * current step's index is derived. Abort clears the running flag and aborts the current step,
 * whose completion callback then finds the engine stopped and goes no further.
 */
using System.Collections.Generic;
using RennoVex.Internal.Initialization.Step;
using RennoVex.Utils;

namespace RennoVex.Internal.Initialization
{
    internal class InitializationEngine
    {
        #region Delegates and Events
        public delegate void AllInitializationStepsCompletedHandler();
        public delegate void InitializationStepCompletedHandler(string lastCompletedCommandDci);
        
        public event AllInitializationStepsCompletedHandler AllInitializationStepsCompleted
        {
            add { this._allInitializationStepsCompletedInvoker += value; }
            remove { this._allInitializationStepsCompletedInvoker -= value; }
        }
        
        public event InitializationStepCompletedHandler InitializationStepCompleted
        {
            add { this._initializationStepCompletedInvoker += value; }
            remove { this._initializationStepCompletedInvoker -= value; }
        }
        
        #endregion
        
        private AllInitializationStepsCompletedHandler _allInitializationStepsCompletedInvoker;
        private InitializationStepCompletedHandler _initializationStepCompletedInvoker;
        
        private int _remainingTasks;
        private bool _running;

        private IList<AbstractInitializationStep> _initializationSteps = new List<AbstractInitializationStep>();

        public InitializationEngine() { }
        public void AddStep(AbstractInitializationStep step)
        {
            this._initializationSteps.Add(step);
        }

        public void AddStepBatch(RennoVex.Internal.Initialization.Batch.IInitializationStepBatch batch)
        {
            IList<AbstractInitializationStep> steps = batch.Steps;
            for (int i = 0; i < steps.Count; i++)
            {
                this.AddStep(steps[i]);
            }
        }

        /// <summary>
        /// Starts running initialization steps.
        /// </summary>
        public void Run()
        {
            this._running = true;
            // Run restarts from the first step every time, and steps added after this line are not
            // counted until the next Run; with an empty list the completion event is raised at
            // once.
            this._remainingTasks = this._initializationSteps.Count;
            this.PerformNextStep();
        }

        /// <summary>
        /// Stops performing initialization steps,
        /// </summary>
        public void Abort()
        {
            DLog.Verbose("Aborting init engine");
            this._running = false;
            // Aborting a step marks it done by default, so its completion callback still runs,
            // decrements the count and then stops in PerformNextStep because the flag is already
            // false.
            AbstractInitializationStep step = this.GetCurrentInitializationStep();
            if (step != null)
            {
                step.Abort();
            }
        }

        private void PerformNextStep()
        {
            if (!this._running)
            {
                DLog.Verbose("Init engine is not running. Stopping step.");
                return;
            }
            AbstractInitializationStep step = this.GetCurrentInitializationStep();
            if (step == null)
            {
                this._allInitializationStepsCompletedInvoker();
                return;
            }

            // Subscribing before Perform means a step that completes inside Perform itself is
            // still seen.
            step.InitializationStepComplete += this.Step_InitializationStepComplete;

            DLog.Verbose("Performing next initialization step: " + step);
            step.Perform();
        }
        
        private void Step_InitializationStepComplete(AbstractInitializationStep step)
        {
            // Unsubscribing here keeps a step object run again by a later Run from being counted
            // twice.
            step.InitializationStepComplete -= this.Step_InitializationStepComplete;

            DLog.Verbose("Initializtion step complete: " + step);
            
            this._remainingTasks--;
            this.PerformNextStep();
        }

        private AbstractInitializationStep GetCurrentInitializationStep()
        {
            if (this._remainingTasks == 0)
            {
                return null;
            }
            // With 6 steps, remaining 6 gives index 0 and remaining 1 gives index 5; remaining 0
            // is caught above.
            int currentTaskIndex = this._initializationSteps.Count - this._remainingTasks;
            return this._initializationSteps[currentTaskIndex];
        }        
    }
}
