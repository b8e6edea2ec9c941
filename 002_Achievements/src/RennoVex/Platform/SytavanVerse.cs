/*
 * Application setup ignores its id and secret, logging an error instead of doing anything.
 */
using RennoVex.Utils;

namespace RennoVex.Platform
{
    public class SytavanVerse
    {
        public static void SetupApplication(string appId, string appSecret)
        {
            DLog.Error("Some dry comment about how setting up application isn't supported on Android anymore.");
        }
    }
}
