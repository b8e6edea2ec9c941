using System;
using RennoVex.Internal.FirmwareUpdate;
using RennoVex.Utils;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// The firmware control allows internal classes to interact
    /// with the actual firmware update system.
    /// </summary>
    public class FirmwareControl
    {
        /// <summary>
        /// The bridge to optimus, which actually handles request firmware.
        /// </summary>
        private IFirmwareUpdateBridge _bridge;
        /// <summary>
        /// The last access code passed to optimus.
        /// </summary>
        private string _lastAccessCode = string.Empty;
        /// <summary>
        /// The robot this control belongs to.
        /// </summary>
        private Robot _robot;

        /// <summary>
        /// The handlers receive the robot that this control belongs to.
        /// </summary>
        public delegate void FirmwareNeedsUpdateDelegate(Robot robot, bool needsUpdate);
        public delegate void FirmwareSuccessDelegate(Robot robot);
        public delegate void FirmwareFailureDelegate(Robot robot, FirmwareError error);
        public delegate void FirmwareProgressDelegate(Robot robot, float progress);

        /// <summary>
        /// Delegate invokers for the firmware update events.
        /// </summary>
        private FirmwareNeedsUpdateDelegate _firmwareNeedsUpdateInvoker;
        private FirmwareFailureDelegate _firmwareFailureInvoker;
        private FirmwareProgressDelegate _firmwareProgressInvoker;
        private FirmwareSuccessDelegate _firmwareSuccessInvoker;

        /// <summary>
        /// Event sent when firmware check for update has returned a result
        /// </summary>
        public event FirmwareNeedsUpdateDelegate OnFirmwareUpdateCheckForUpdateResponse
        {
            add { _firmwareNeedsUpdateInvoker += value; }
            remove { _firmwareNeedsUpdateInvoker -= value; }
        }

        /// <summary>
        /// Event sent when firmware update has failed
        /// </summary>
        public event FirmwareFailureDelegate OnFirmwareUpdateError
        {
            add { _firmwareFailureInvoker += value; }
            remove { _firmwareFailureInvoker -= value; }
        }

        /// <summary>
        /// Event sent when progress on firmware update has completed
        /// </summary>
        public event FirmwareProgressDelegate OnFirmwareUpdateProgressChanged
        {
            add { _firmwareProgressInvoker += value; }
            remove { _firmwareProgressInvoker -= value; }
        }

        /// <summary>
        /// Event sent when firmware update was successful
        /// </summary>
        public event FirmwareSuccessDelegate OnFirmwareUpdateSuccess
        {
            add { _firmwareSuccessInvoker += value; }
            remove { _firmwareSuccessInvoker -= value; }
        }

        /// <summary>
        /// True if the control is checking for an update.
        /// </summary>
        public bool IsCheckingForUpdate { get; private set; }

        /// <summary>
        /// True if the control is flashing a new image.
        /// </summary>
        public bool IsFlashing { get; private set; }

        /// <summary>
        /// The access code passed to the firmware update bridge.
        /// </summary>
        public string AccessCode
        {
            get
            {
                return _lastAccessCode;
            }
            set
            {
                _lastAccessCode = value;
                // The cached code is updated before the bridge call, so it keeps the new value
                // even if that call throws.
                _bridge.SetAccessCode(_robot.Identifier, value);
            }
        }

        /// <summary>
        /// Returns the current update version of the robot.
        /// </summary>
        public string UpdateVersion
        {
            get
            {
                return _bridge.GetUpdateVersion( _robot.Identifier );
            }
        }

        /// <summary>
        /// Constructor creates a FirmwareControl
        /// </summary>
        /// <param name="robot">Robot the control is for</param>
        public FirmwareControl(Robot robot)
        {
            _robot = robot;
            // Takes the bridge from the shared behaviour instance; every robot's control uses the
            // same bridge and is told apart by identifier.
            _bridge = LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance.FirmwareUpdateBridge;
            DLog.Verbose("FirmwareControl: Online");
        }

        /// <summary>
        /// Sets the root file path on disk for the XML file that specifies the current update info.
        /// </summary>
        /// <param name="path">Root file path on disk.</param>
        public void SetLocalFirmwareVersioningPath(string path)
        {
            _bridge.SetLocalFirmwareVersioningPath(_robot.Identifier, path);
        }

        /// <summary>
        /// Optional param to override the default root folder that is placed on the server.
        /// </summary>
        public void SetFirmwareServerRootUrl(string url)
        {
            _bridge.SetFirmwareServerRootUrl(url);
        }

        /// <summary>
        /// Checks for an update
        /// </summary>
        /// <param name="useRemote">checks the local or remote server</param>
        public void CheckForUpdate(bool useRemote = true)
        {
            DLog.Verbose("FirmwareControl.CheckForUpdate()");
            // Cleared only when a needs-update or up-to-date result arrives. An error does not
            // clear it.
            IsCheckingForUpdate = true;
            _bridge.CheckForUpdate(_robot.Identifier, useRemote);
        }

        /// <summary>
        /// Flash the robot to the latest update.
        /// </summary>
        /// <param name="useRemote">use local or remote server</param>
        public void FlashImage(bool useRemote = true)
        {
            DLog.Verbose("FirmwareControl.FlashImage()");
            // Cleared by an error, or by success only after the robot comes back online.
            IsFlashing = true;
            _bridge.FlashLatestImage(_robot.Identifier, useRemote);
        }

        #region Receive updates from Optimus

        /// <summary>
        /// Receive a notification from optimus.
        /// </summary>
        internal void ReceiveFirmwareNotification(FirmwareNotification notification)
        {
            // Notifications not listed here are ignored.
            switch (notification)
            {
                case FirmwareNotification.NeedsUpdate:
                    FirmwareCheckForUpdateResult(true);
                    break;
                case FirmwareNotification.UpToDate:
                    FirmwareCheckForUpdateResult(false);
                    break;
                case FirmwareNotification.Success:
                    HandleFirmwareUpdateSuccess();
                    break;
            }
        }

        /// <summary>
        /// Receive a firmware progress update from optimus.
        /// </summary>
        internal void ReceiveFirmwareProgressUpdate(float progress)
        {
            // Progress is expected in the range 0 to 1, so 0.42 is logged as 42%.
            DLog.Verbose("Received firmware progress update: " + (progress * 100) + "%");
            FirmwareProgress(progress);
        }

        /// <summary>
        /// Receive a firmware error update from optimus.
        /// </summary>
        internal void ReceiveFirmwareError(FirmwareError error)
        {
            IsFlashing = false;
            DLog.Verbose("Received firmware error: " + error);
            if( _firmwareFailureInvoker == null )
            {
                DLog.Warn("No listeners are registered for firmware failure event");
            }
            else
            {
                _firmwareFailureInvoker(_robot, error);
            }
        }

        /// <summary>
        /// Handler for when firmware update has successfully finished. Here, we
        /// re-init the robot so that all internal systems get an updated view
        /// of the robot.
        /// </summary>
        private void HandleFirmwareUpdateSuccess()
        {
            DLog.Verbose("Firmware update success!");

            // Subscribe to state changes so that we can send out a
            // more official success event, rather than relying on odd race
            // races from Optimus
            DLog.Verbose("Reinitializing robot...");
            // Subscribes before Initialize, so that a change to Online raised during
            // initialization is not missed.
            RobotProvider.Instance.RobotChangedState += HandleRobotChangedState;
            _robot.Initialize();
        }

        /// <summary>
        /// Handle changes in robot state. We use this to send the
        /// success event only after the robot has gone online after
        /// a firmware update.
        /// </summary>
        private void HandleRobotChangedState(Robot robot, RobotState previousState, RobotState newState)
        {
            // change to online after reinit
            if( robot.Equals(_robot) && (newState == RobotState.Online))
            {
                // we want to unsub from here
                RobotProvider.Instance.RobotChangedState -= HandleRobotChangedState;
                // send an event
                DLog.Verbose("Sending firmware update success event");
                FirmwareSuccess();
            }
        }

        #endregion

        #region Event Triggers

        /// <summary>
        /// Fires the firmware check for update event with the result
        /// passed in
        /// </summary>
        /// <param name="needsUpdate">True if new firmware is available</param>
        private void FirmwareCheckForUpdateResult(bool needsUpdate)
        {
            IsCheckingForUpdate = false;
            if (_firmwareNeedsUpdateInvoker == null)
            {
                DLog.Warn("No listeners are registered for firmware needs update response event");
            }
            else
            {
                _firmwareNeedsUpdateInvoker(_robot, needsUpdate);
            }
        }

        /// <summary>
        /// Fires the firmware success update event
        /// </summary>
        private void FirmwareSuccess()
        {
            IsFlashing = false;
            if (_firmwareSuccessInvoker == null)
            {
                DLog.Warn("No listeners are registered for firmware update success event");
            }
            else
            {
                _firmwareSuccessInvoker(_robot);
            }
        }

        /// <summary>
        /// Fires the firmware progress event
        /// </summary>
        /// <param name="progress">Progress 0-1</param>
        private void FirmwareProgress(float progress)
        {
            if (_firmwareProgressInvoker == null)
            {
                DLog.Warn("No listeners are registered for firmware progress event");
            }
            else
            {
                _firmwareProgressInvoker(_robot, progress);
            }
        }

        #endregion
    }
}
