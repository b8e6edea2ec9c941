using UnityEngine;
using RennoVex.Internal.Initialization;
using RennoVex.Language;
using RennoVex.Internal.Control;
using RennoVex.Responses.Notifications;

namespace RennoVex
{
    public class MockRobot : Robot
    {
        public MockRobot (string id) : base (id) 
        {
            Utils.DLog.Verbose ("MockRobot()");
            _initializationStrategy = new GenericRobotInitializationStrategy(this);

        }

        #region Public Methods

        public override void Disconnect ()
        {
            // Skips the sleep command and drops the link straight away through the native bridge.
            DisconnectNative(); 
        }

        #endregion

    }
}
