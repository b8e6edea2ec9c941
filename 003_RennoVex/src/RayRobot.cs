/*
 * Robot subtype created for model numbers 0x1E and 0x28, adding an oval messenger, persistent page
 * control and its own initialization strategy. Disconnect marks the robot as Disconnecting and
 * then either closes the native link or sends the sleep command, depending on
 * MaintainBackgroundConnection.
 */
using RennoVex.Internal.Control;
using RennoVex.Internal.Initialization;
using RennoVex.Language;
using RennoVex.Responses.Notifications;

namespace RennoVex
{
    public class RayRobot : Robot, IOvalControlManager
    {
        public RayRobot (string id) : base (id) 
        {
            OvalControl = new OvalControl(this);
            PersistentPageControl = new PersistentPageControl(this);
            
            // The base class runs this strategy after a valid versioning reply arrives.
            _initializationStrategy = new RayRobotInitializationStrategy(this);
        }

        public IOvalMessenger OvalControl { get; private set; }

        public IPersistentPageControl PersistentPageControl { get; private set; }

        #region Overrides

        public override void Disconnect()
        {
            if(!IsConnected)
            {
                Utils.DLog.Warn("Disconnect called on robot with invalid state: "+State);
                return;
            }

            Utils.DLog.Verbose("RayRobot.Disconnect()");

            // Going to Disconnecting from Connected makes the State setter abort this strategy,
            // and RobotProvider.StartDiscovery postpones discovery while any connected robot is in
            // this state.
            State = RobotState.Disconnecting;

            //Dont sleep if we don't want to
            if(MaintainBackgroundConnection)
            {
                Utils.DLog.Warn("Maintain background connection is set, disconnecting without sleep");
                DisconnectNative();
                return;
            }

            // Sends the sleep command; the link is left for the device to drop.
            Sleep(); 
        }

        #endregion
    }
}
