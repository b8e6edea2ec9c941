using System.Collections;
using UnityEngine;

/// <summary>
/// This class provides a way for prefabs to change their container's group whilst animating.
/// Useful for preventing interaction while animating.
/// </summary>
public class SetGroupDuringAnimation : MonoBehaviour 
{
    /// <summary>
    /// State to put the ElementGroupManager into whilst animating.
    /// </summary>
    [SerializeField]
    ElementGroupManager.GroupStates m_stateWhilstAnimating;

    /// <summary>
    /// State to put the ElementGroupManager into after animating.
    /// </summary>
    [SerializeField]
    ElementGroupManager.GroupStates m_stateAfterAnimating;

    /// <summary>
    /// The ElementGroupManager.
    /// </summary>
    private ElementGroupManager m_groupManager;

    /// <summary>
    /// The AnimationController.
    /// </summary>
    private AnimationController m_animationController;

    /// <summary>
    /// Start message.
    /// This class is very simple, changing the group state at the appropriate times.
    /// </summary>
    void Start()
    {
        m_groupManager = LazySingletonBehaviour<ElementGroupManager>.Instance;
        m_animationController = LazySingletonBehaviour<AnimationController>.Instance;
        // Both singletons are assumed to exist.
        StartCoroutine(ChangeGroupAFterDelay(m_animationController.DelayBeforeLevelLoad));
    }

    /// <summary>
    /// Wait for a level animation and restore the correct group state after.
    /// </summary>
    /// <param name="delayBeforeLevelLoad">
    /// A <see cref="System.Single"/> - The amount of time before the scene load.
    /// </param>
    /// <returns>A coroutine.</returns>
    IEnumerator ChangeGroupAFterDelay(float delayBeforeLevelLoad)
    {
        // The group state is applied immediately and restored after the level-load delay. If the
        // object is disabled or destroyed before then, the restore never runs.
        m_groupManager.SetState(m_stateWhilstAnimating);
        yield return new WaitForSeconds(delayBeforeLevelLoad);
        m_groupManager.SetState(m_stateAfterAnimating);
    }
}
