using RennoVex.Utils;

namespace RennoVex.Internal.Initialization.Step
{
    /// <summary>
    /// Base for one initialization step. A subclass must call MarkDone exactly once when its work
    /// is finished.
    /// </summary>
    internal abstract class AbstractInitializationStep
    {
        public abstract void Perform();
        public delegate void InitializationStepCompleteHandler(AbstractInitializationStep step);

        public event InitializationStepCompleteHandler InitializationStepComplete
        {
            add { this._initializationStepCompleteInvoker += value; }
            remove { this._initializationStepCompleteInvoker -= value; }
        }

        protected Robot _robot;
        private InitializationStepCompleteHandler _initializationStepCompleteInvoker;

        public AbstractInitializationStep(Robot robot)
        {
            this._robot = robot;
        }

        /// <summary>
        /// Override to provide asynchronous implementation of the initialization step
        /// </summary>
        public virtual void Abort()
        {
            // By default aborting counts as finishing, which makes the engine move on to the next
            // step.
            this.MarkDone();
        }

        /// <summary>
        /// This method must be called by the specific initialization step once the step
        /// has finished its work
        /// </summary>
        protected void MarkDone()
        {
            // Throws if nobody is listening; the engine subscribes before calling Perform.
            this._initializationStepCompleteInvoker(this);
        }
    }
}
