using RennoVex.Internal.Initialization;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Utils;

namespace RennoVex
{
    /// <summary>
    /// The soul-carrying robot (model numbers 1 to 9). Its initialization reads the soul, from the
    /// robot's own soul bank when the firmware has one, otherwise from the web and the local file.
    /// </summary>
    public class Sytavan : Robot
    {
        /// <summary>
        /// Robots of this model number and above keep their soul in firmware.
        /// </summary>
        private const int FirstFirmwareSoulModelNumber = 3;

        public Sytavan(string id)
            : base(id)
        {
            SoulManager = new SoulManager(this);
            _initializationStrategy = new SytavanInitializationStrategy(this);
        }

        public ISoulManager SoulManager { get; private set; }

        /// <summary>
        /// Known once the versioning reply has arrived; false before that.
        /// </summary>
        public bool HasFirmwareSoul
        {
            get
            {
                var version = ConfigurationControl.Version;
                return version != null && version.ModelNumber >= FirstFirmwareSoulModelNumber;
            }
        }

        public override void Disconnect()
        {
            if(!IsConnected)
            {
                DLog.Warn("Disconnect called on robot with invalid state: "+State);
                return;
            }

            DLog.Verbose("Sytavan.Disconnect()");

            if(MaintainBackgroundConnection)
            {
                DLog.Warn("Maintain background connection is set, disconnecting without sleep");
                DisconnectNative();
                return;
            }

            // The robot drops the link when it goes to sleep; the state follows the native
            // notifications.
            Sleep();
        }
    }
}
