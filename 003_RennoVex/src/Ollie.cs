/*
 * Robot subtype with an oval messenger and its own initialization strategy, created by
 * RobotProvider for model number 0x0A. Its Disconnect either drops the native link directly when a
 * background connection is kept, or sends the sleep command through the base class.
 */
using System;
using System.Collections.Generic;
using RennoVex.Internal.Control;
using RennoVex.Internal.Initialization;
using RennoVex.Language;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;

namespace RennoVex
{
    public class Ollie : Robot, IOvalControlManager
    {
        private static readonly List<string> _darkSideSkus = new List<string>()
        {
            "BLE", "BV2", "BV3", "BFC"
        };

        public IOvalMessenger OvalControl { get; private set; }

        public bool IsDarkside
        {
            // True only when the Sku reported by ConfigurationControl is one of the four strings
            // in _darkSideSkus.
            get { return _darkSideSkus.Contains(ConfigurationControl.Sku); }
        }

        public Ollie(string id)
            : base(id) 
        {
            OvalControl = new OvalControl(this);
            // The base class runs this strategy once the versioning reply shows a valid main app.
            _initializationStrategy = new OllieInitializationStrategy(this);
        }

        #region IRobot implementation

        public override void Disconnect()
        {
            // Any state outside the connected range (before Connecting, or Disconnected and later)
            // is logged and ignored.
            if(!IsConnected)
            {
                DLog.Warn("Disconnect called on robot with invalid state: "+State);
                return;
            }

            DLog.Verbose ("Ollie.Disconnect()");

            //Don't sleep if we don't want to
            if(MaintainBackgroundConnection)
            {
                DLog.Warn("Maintain background connection is set, disconnecting without sleep");
                DisconnectNative();
                return;
            }

            // Sends the sleep command instead of closing the link itself.
            Sleep();
        }
        #endregion
    }
}
