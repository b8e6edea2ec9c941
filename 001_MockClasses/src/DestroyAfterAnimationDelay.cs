using UnityEngine;

/// <summary>
/// This component exists so that GameObjects which are going to get harvested are harvest after the completion the animation.
/// </summary>
public class DestroyAfterAnimationDelay : MonoBehaviour
{
    /// <summary>
    /// Start message.
    /// </summary>
    private void Start()
    {
        var controller = LazySingletonBehaviour<AnimationController>.Instance;
        // Destruction is delayed by the same interval the controller waits before loading a level,
        // so the object outlives the out animation.
        Destroy(gameObject, controller.DelayBeforeLevelLoad);
    }
}
