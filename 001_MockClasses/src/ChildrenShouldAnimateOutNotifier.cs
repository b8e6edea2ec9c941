using UnityEngine;

/// <summary>
/// Some views may have difference leaf nodes when animation out is necessary.
/// Use this class as a notifier to  ask children if they need to animate out.
/// </summary>
public class ChildrenShouldAnimateOutNotifier : MonoBehaviour
{
    /// <summary>
    /// Delegate type for OnAnimateOutNotification.
    /// </summary>
    public delegate void AnimateOutNotificationDelegate();

    /// <summary>
    /// Event that is fired when the element is requested to
    /// animate out in relation to a UI change.
    /// </summary>
    public event AnimateOutNotificationDelegate OnAnimateOutNotification;

    /// <summary>
    /// Calls the OnAnimateOutNotification event.
    /// </summary>
    public void NotifyShouldAnimateOut()
    {
        // The null check avoids an exception when there are no subscribers. The invocation runs
        // synchronously, on every listener, in subscription order.
        if (OnAnimateOutNotification != null)
        {
            OnAnimateOutNotification();
        }
    }
}
