using UnityEngine;
using RennoVex.Internal.Initialization;
using RennoVex.Language;
using RennoVex.Internal.Control;
using RennoVex.Responses.Notifications;

namespace RennoVex
{
    /// <summary>
    /// The editor's robot: a Sytavan whose soul is the software one, kept in a local file.
    /// </summary>
    public class MockRobot : Sytavan
    {
        public MockRobot (string id) : base (id) 
        {
            Utils.DLog.Verbose ("MockRobot()");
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
