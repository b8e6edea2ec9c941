using System;
using RennoVex.Language;
using RennoVex.Messaging;
namespace RennoVex.Internal.Initialization.Step {
    /// <summary>
    /// Custom initialization step to reset the Oval Virtual Machine running on the robot.
    /// </summary>
    internal class ResetOvmInitializationStep : AbstractInitializationStep {
		
        /// <summary>
        /// Set only once the handler is attached, so Abort detaches it only if Perform got that
        /// far.
        /// </summary>
        private bool _registered;
        private IOvalMessenger _ovalControl;
		
        public ResetOvmInitializationStep(Robot robot)
            : base(robot) {
        }
        /// <summary>
        /// Throws ArgumentException for robots that are not IOvalControlManager; otherwise waits
        /// for the robot to confirm the reset.
        /// </summary>
        public override void Perform() {
            // check specified robot is IOvalControlManager
            var ovalControlManager = _robot as IOvalControlManager;
            if (ovalControlManager == null) {
                throw new ArgumentException("ResetOvmInitializationStep can only be performed on robots that support Oval");
            }
			
            // lookup messenger
            _ovalControl = ovalControlManager.OvalControl;
			
            // register
            _ovalControl.OvmDidReset += OvalControl_OvmDidReset;
            _registered = true;
			
            // ask robot to reset VM
            _ovalControl.ResetOvm();
        }
		
        /// <summary>
        /// Detaches the reset handler if Perform attached it, then runs the base abort.
        /// </summary>
        public override void Abort() {
            if (_registered) {
                _ovalControl.OvmDidReset -= OvalControl_OvmDidReset;
            }
            base.Abort();
        }
		
        /// <summary>
        /// Detaches itself first so a later reset event cannot mark this step done a second time.
        /// </summary>
        void OvalControl_OvmDidReset(Robot robot) {
            _ovalControl.OvmDidReset -= OvalControl_OvmDidReset;
            MarkDone();
        }
    }
}
