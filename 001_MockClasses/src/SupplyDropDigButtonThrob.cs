/*
 * Replays a scale tween on the dig button from its start whenever the assigned notification widget
 * pings.
 */
using UnityEngine;

/// <summary>
/// Throbs the dig button whenever the notification pings.
/// </summary>
public class SupplyDropDigButtonThrob : MonoBehaviour
{
    [SerializeField]
    private NotifyWidget m_notification;

    [SerializeField]
    private TweenScale m_tween;

    private void Start ()
    {
        m_notification.NotificationPing += HandleNotificationPing;
    }

    /// <summary>
    /// Unsubscribes so the widget does not keep calling a destroyed component.
    /// </summary>
    private void OnDestroy ()
    {
        m_notification.NotificationPing -= HandleNotificationPing;
    }

    private void HandleNotificationPing ()
    {
        m_tween.ResetToBeginning ();
        m_tween.PlayForward ();
    }
}
