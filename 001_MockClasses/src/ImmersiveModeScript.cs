/*
 * Puts the Android activity into fullscreen view by passing the current activity to a static
 * method on a Java bridge class, at start and each time the app gains focus (OnApplicationFocus
 * receives true then). The object survives scene loads, so one instance keeps doing this for the
 * whole session.
 */
using UnityEngine;

class
ImmersiveModeScript : MonoBehaviour
{
    void
    Start ()
    {
        DontDestroyOnLoad( gameObject );

        SetImmersiveMode();
    }
    
    void OnApplicationFocus(bool paused)
    {
        if( paused )
        {
            SetImmersiveMode();
        }
    }

    void
    SetImmersiveMode()
    {
        using ( var unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        using ( var unityBridge = new AndroidJavaClass( "com.ixdeno.unity.UnityBridge" ) )
        using ( var activity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" ) ) 
        {
            unityBridge.CallStatic("setFullscreenView", activity);
        }
    }
}
