using UnityEngine;
using System;

/// <summary>
/// Attached to Backbutton, used to prevent immediate scene switch after clicking back.
/// Specifically, this happens when the user triggers a button, we want to wait for the click animation
/// to happen before switching to the back state.
/// </summary>
public class ChangeStateAfterAnimationDelay : MonoBehaviour
{
    /// <summary>
    /// State to switch to once the animation delay has passed.
    /// </summary>
    [SerializeField]
    private UIStateManager.States m_targetState;

    /// <summary>
    /// Delegate method fired when the back button is clicked.
    /// </summary>
    private void OnClick()
    {
        // Both singletons are dereferenced without null checks.
        var manager = SingletonBehaviour<UIStateManager>.Instance;
        var controller = LazySingletonBehaviour<AnimationController>.Instance;
        // The state change is deferred by the controller's level-load delay, so the click
        // animation can play before the screen switches.
        manager.ChangeState(m_targetState, controller.DelayBeforeLevelLoad);
    }
}
