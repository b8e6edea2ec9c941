/*
 * Builds a color from the first three bytes without checking the code; shorter replies leave the
 * default color.
 */
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Responses
{
    /// <summary>
    /// Response from GetRGBLED API
    /// </summary>
    public class GetRGBLEDResponse : Response
    {
        public Color CurrentRGBColor;

        public GetRGBLEDResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (data == null || data.Length < 3)
                return;
            // Dividing by 255 maps each byte to 0–1, so 255, 128, 0 gives about 1, 0.5, 0.
            float r = (data[0] / 255f);
            float g = (data[1] / 255f);
            float b = (data[2] / 255f);

            CurrentRGBColor = new Color(r, g, b);
        }
    }
}
