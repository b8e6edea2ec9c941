using System.Collections;
using RennoVex.Internal;
using RennoVex.Internal.Bridge;
using RennoVex.Internal.FirmwareUpdate;
using UnityEngine;

namespace RennoVex.Platform.FirmwareUpdateBridge
{
    /// <summary>
    /// Firmware bridge for the Unity editor: the mock robot's firmware is always the latest, so a
    /// check answers up to date. A flash takes the image in steps over game time, as the device
    /// does: progress 0 to 1, a step every StepSeconds, then success, while the robot is online.
    /// </summary>
    public class EditorFirmwareUpdateBridge : IFirmwareUpdateBridge
    {
        private const int Steps = 4;
        private const float StepSeconds = 0.5f;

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
            LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance.StartCoroutine(Flash(robotId));
        }

        private static IEnumerator Flash(string robotId)
        {
            for(int step = 0; step <= Steps; step++)
            {
                // A robot whose link is lost takes no more of the image: the flash ends unanswered.
                if(!RobotProvider.Instance.ConnectedRobots.Exists(r => r.Identifier == robotId && r.IsOnline)) yield break;
                BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateFirmwareProgressUpdate(robotId, step / (float)Steps));
                yield return new WaitForSeconds(StepSeconds);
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
