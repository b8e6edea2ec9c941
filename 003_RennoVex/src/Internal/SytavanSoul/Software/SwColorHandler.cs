/*
 * Sets the robot's RGB LED, scaling each channel by the soul's brightness tuning before sending
 * one colour message that asks for no reply.
 */
using RennoVex.Utils;

namespace RennoVex.Internal.SytavanSoul.Software
{
    public class SwColorHandler : IColorHandler
    {
        private Sytavan _sytavan;

        public SwColorHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;
        }

        public void SetRGBLED(float red, float green, float blue)
        {
            byte brightnessTuning = (byte)_sytavan.SoulManager.SoulModifiers.Brightness.GetTuningAtCurrentSkillLevel();
            // The tuning maps to a 0 to 1 multiplier: 255 gives full brightness and 51 gives 0.2.
            float multiplier = brightnessTuning / 255.0f;

            DLog.Verbose(string.Format("Setting RGB. Tuning: {0}, Multiplier: {1}", brightnessTuning, multiplier));

            // Various multipliers and conversions to make sure the r,g,b values are valid.
            red = UnityEngine.Mathf.Clamp(red, 0, 1) * multiplier;
            // Inputs are clamped to 0..1 before scaling, so 1.5 acts as 1; with multiplier 0.2,
            // red 0.5 becomes 0.1, and 0.1 × 255 = 25.5 is cast down to 25.
            green = UnityEngine.Mathf.Clamp(green, 0, 1) * multiplier;
            blue = UnityEngine.Mathf.Clamp(blue, 0, 1) * multiplier;

            DeviceMessage message = new DeviceMessage(0x02,
                                                      0x20,
                                                      new byte[]
                                                      {  
                                                          (byte)(red * 255),
                                                          (byte)(green * 255),
                                                          (byte)(blue * 255),
                                                          0x00
                                                      });

            // No reply is requested for this message.
            message.RequestsResponse = false;
            _sytavan.WriteMessage(message);
        }
    }
}
