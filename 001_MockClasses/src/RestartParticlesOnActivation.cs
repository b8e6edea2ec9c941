using UnityEngine;

/// <summary>
/// This component was designed for use with Unity's ShuriKun particle system, 
/// which often does not properly reset its particles when it is disabled and reactivated.
/// This class aids in clearing the particle system, preventing leftover and/or out of control
/// particles.
/// </summary>
public class RestartParticlesOnActivation : MonoBehaviour
{
    /// <summary>
    /// Call this instead of GameObject.SetActive.  This will add a RestartParticlesOnActivation component
    /// to the game object on which the particle system resides, setting its active state.
    /// </summary>
    /// <param name="obj">The object containing (or which will contain) the particle system</param>
    /// <param name="active">The desired active mode</param>
    public static void SetActive(GameObject obj, bool active)
    {
        // Adding the component before activation makes its OnEnable run on this very SetActive
        // call.
        if (!obj.GetComponent<RestartParticlesOnActivation>())
        {
            // Add the component if the GameObject doesn't already have it.
            obj.AddComponent<RestartParticlesOnActivation>();
        }

        obj.SetActive(active);
    }

    /// <summary>
    /// Restarts the game object's ParticleSystem when it becomes active.
    /// </summary>
    void OnEnable()
    {
        // GetComponentsInChildren skips inactive children, so systems on disabled children are not
        // restarted.
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems)
        {
            // Stop then Clear drops particles left from before deactivation; Play starts the
            // emission again from zero.
            system.Stop();
            system.Clear();
            system.Play();
        }
    }
}
