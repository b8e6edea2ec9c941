using UnityEngine;

/// <summary>
/// Registers the app for push notifications about the connected robot, by its Bluetooth address.
/// There is no push service in this build: the registration is kept here and logged.
/// </summary>
public class PushControl : MonoBehaviour
{
    /// <summary>
    /// The address registered for push, or null while unregistered.
    /// </summary>
    public string RegisteredAddress { get; private set; }

    public void registerForPush(string bluetoothAddress)
    {
        RegisteredAddress = bluetoothAddress;
        DebugLogManager.LogInfo("Push: registered for " + bluetoothAddress, DebugLogManager.Category.Application);
    }

    public void UnregisterPush()
    {
        DebugLogManager.LogInfo("Push: unregistered " + RegisteredAddress, DebugLogManager.Category.Application);
        RegisteredAddress = null;
    }
}
