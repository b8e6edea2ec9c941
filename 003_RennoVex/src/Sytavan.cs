using System;
using RennoVex.AsyncMessages;
using RennoVex.Internal.Control;
using RennoVex.Internal.Initialization;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;

namespace RennoVex
{
    /// <summary>
    /// The soul-carrying robot (model numbers 1 to 9). Its initialization reads the soul, from the
    /// robot's own soul bank when the firmware has one, otherwise from the web and the local file.
    /// </summary>
    public class Sytavan : Robot, ISoulControlManager
    {
        /// <summary>
        /// Robots of this model number and above keep their soul in firmware.
        /// </summary>
        private const int FirstFirmwareSoulModelNumber = 3;

        public Sytavan(string id)
            : base(id)
        {
            SoulManager = new SoulManager(this);
            _soulControl = new SoulGameplayManager(this);
            RobotReceivedResponse += RelayAsyncMessage;
            _initializationStrategy = new SytavanInitializationStrategy(this);
        }

        public ISoulManager SoulManager { get; private set; }

        /// <summary>
        /// The game's view of the soul. Its handlers exist once initialization has read the soul.
        /// </summary>
        public ISoulControl SoulControl
        {
            get
            {
                _soulControl.Bind();
                return _soulControl;
            }
        }

        private readonly SoulGameplayManager _soulControl;

        /// <summary>
        /// The robot's own messages as the game receives them: what an OrbBasic program prints.
        /// </summary>
        public event Action<Robot, AsyncMessage> ReceivedAsyncMessage;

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

        private void RelayAsyncMessage(Robot robot, Response response)
        {
            var printed = response as OrbBasicPrintMessageNotification;
            if (printed != null && ReceivedAsyncMessage != null)
            {
                ReceivedAsyncMessage(this, new OrbBasicPrintMessageMessage { Message = printed.Message });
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
