using UnityEngine;

/// <summary>
/// Script that can be attached to a scene which must have bloom enabled.
/// </summary>
public class RequestBloom : MonoBehaviour 
{
	/// <summary>
    /// Start message.
    /// </summary>
    void Start () 
	{
        // Instantiate it.
        SpheroBloom bloom = LazySingletonBehaviour<SpheroBloom>.Instance;
        // Reading Instance creates the singleton. A null result is only logged.
        if (bloom == null)
        {
            DebugLogManager.LogWarning("Failed to create Bloom!", DebugLogManager.Category.UI);
        }
	}
}
