using RennoVex.Responses;
using RennoVex.Responses.Notifications;

namespace RennoVex
{
    /// <summary>
    /// Called once with the reply to the message it was given with.
    /// </summary>
    public delegate void CompletionHandlerDelegate(Robot robot, Response response);

    /// <summary>
    /// Called when the gyro reports that one or more axes went past their limit.
    /// </summary>
    public delegate void GyroLimitExceededDelegate(Robot robot, GyroAxisLimitExceededMask mask);

    /// <summary>
    /// Sends a message to the robot; the handler, if any, receives its reply.
    /// </summary>
    public interface IMessageSender
    {
        void WriteMessage(DeviceMessage message, CompletionHandlerDelegate handler = null);
    }

    /// <summary>
    /// Sets the back LED, intensity from 0 to 1.
    /// </summary>
    public interface IBackLEDHandler
    {
        void SetBackLED(float intensity);
    }

    /// <summary>
    /// Sets the main LED, each channel from 0 to 1.
    /// </summary>
    public interface IColorHandler
    {
        void SetRGBLED(float red, float green, float blue);
    }

    /// <summary>
    /// Heading in degrees, speed from 0 to 1.
    /// </summary>
    public interface IDriveable
    {
        void SetHeading(int heading);

        void Roll(int heading, float speed);

        void Stop();
    }

    public interface IGyroNotifier
    {
        event GyroLimitExceededDelegate GyroLimitExceeded;
    }
}
