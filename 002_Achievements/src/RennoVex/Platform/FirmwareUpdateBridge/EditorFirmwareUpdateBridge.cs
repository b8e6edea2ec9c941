using RennoVex.Internal.Bridge;
using RennoVex.Internal.FirmwareUpdate;

namespace RennoVex.Platform.FirmwareUpdateBridge
{
    /// <summary>
    /// Firmware bridge for the Unity editor: the mock robot's firmware is always the latest, so a
    /// check answers up to date and a flash reports its progress and succeeds.
    /// </summary>
    public class EditorFirmwareUpdateBridge : IFirmwareUpdateBridge
    {
        public string GetUpdateVersion(string robotId)
        {
            foreach(var robot in RobotProvider.Instance.Robots)
            {
                if(robot.Identifier == robotId && robot.ConfigurationControl.Version != null)
                {
                    return robot.ConfigurationControl.Version.MainSytavanApp.ToString();
                }
            }
            return null;
        }

        public void CheckForUpdate(string robotId, bool useRemote)
        {
            BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateFirmwareNotificationUpdate(robotId, (byte)FirmwareNotification.UpToDate));
        }

        public void FlashLatestImage(string robotId, bool useRemote)
        {
            for(int step = 0; step <= 4; step++)
            {
                BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateFirmwareProgressUpdate(robotId, step / 4f));
            }
            BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateFirmwareNotificationUpdate(robotId, (byte)FirmwareNotification.Success));
        }

        public void SetAccessCode(string robotId, string accessCode)
        {
        }

        public void SetLocalFirmwareVersioningPath(string robotId, string path)
        {
        }

        public void SetFirmwareServerRootUrl(string url)
        {
        }
    }
}
