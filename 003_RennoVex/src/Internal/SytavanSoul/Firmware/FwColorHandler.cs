/*
 * Sets the robot's LED color from three channel values in the 0–1 range by sending one message
 * that requests no response.
 */
using UnityEngine;

namespace RennoVex.Internal.SytavanSoul.Firmware
{
    public class FwColorHandler : IColorHandler
    {
        Robot m_sytavan;

        public FwColorHandler(Robot sytavan)
        {
            m_sytavan = sytavan;
        }

        public void SetRGBLED(float red, float green, float blue)
        {
            red = Mathf.Clamp(red, 0f, 1f);
            green = Mathf.Clamp(green, 0f, 1f);
            blue = Mathf.Clamp(blue, 0f, 1f);
            // Each channel is clamped first, then scaled and truncated to a byte, e.g. 0.5 × 255 =
            // 127.5 gives 127.
            DeviceMessage setColorMessage = new DeviceMessage(0x02, 0x20, new byte[] { (byte)(red * 255), (byte)(green * 255), (byte)(blue * 255), 0x00 });
            setColorMessage.RequestsResponse = false;
            m_sytavan.WriteMessage(setColorMessage);
        }
    }
}
