/*
 * Shows queued native alert popups one at a time and reports which button closed each one. Each
 * Add method builds a notification, enqueues it and tries to show it. A new notification is shown
 * only when none is current. When an alert button or cancel event arrives, the current
 * notification is cleared and its handler is called with the result. Then the next queued
 * notification is shown. The alert events are subscribed while a notification is shown and
 * unsubscribed when it is dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues three raw messages at start; the first appears and the other two wait in the queue until
/// each earlier one is dismissed.
/// </summary>
public class TestNotification : MonoBehaviour 
{
    private void Start()
    {
        var notificationManager = UserNotificationManager.Instance;

        notificationManager.AddRawConfirmationNotification("I'm a notification");
        notificationManager.AddRawConfirmationNotification("I don't eat babies though");
        notificationManager.AddRawConfirmationNotification("Except tasty babies, I like those");
    }
}

public class UserNotificationManager : LazySingletonBehaviour<UserNotificationManager>
{
    #region Notification Definition

    /// <summary>
    /// Yes and No come from matching the clicked button's label. Cancel comes from dismissing the
    /// alert without a button. Ignored covers a clicked label that matches neither.
    /// </summary>
    public enum NotificationResultType
    {
        Yes,
        No,
        Cancel,
        Ignored,
    }

    /// <summary>
    /// The id matches the one returned by the Add call that queued the notification.
    /// </summary>
    public delegate void NotificationResultHandler(ulong notificationId, NotificationResultType result);

    public enum NotificationType
    {
        Confirmation,
        YesNoCancel,
    }

    /// <summary>
    /// Shared by every notification and never reset. Each constructor call takes the current value
    /// and then increments it, so ids run 0, 1, 2 in creation order.
    /// </summary>
    private static ulong s_nextId = 0;

    /// <summary>
    /// These are localization keys, not display text; the factory methods pass them through the
    /// default localizer to get button labels.
    /// </summary>
    private const string kDefaultOkKey = "BTN_OK";
    private const string kDefaultYesKey = "YES";
    private const string kDefaultNoKey = "NO";
    private const string kDefaultCancelKey = "BTN_CANCEL";

    // Notification Definition
    //
    private struct Notification
    {
        /// <summary>
        /// Calling this() lets the struct constructor assign its auto-properties.
        /// </summary>
        public Notification(string messageText, string yesText, string noText, string cancelText, NotificationResultHandler resultHandler, NotificationType type)
            : this()
        {
            NotificationId = s_nextId++;
            MessageText = messageText;
            YesText = yesText;
            NoText = noText;
            CancelText = cancelText;
            ResultHandler = resultHandler;
            Type = type;
        }

        public ulong NotificationId { get; private set; }
        public string MessageText { get; private set; }
        public string YesText { get; private set; }
        public string NoText { get; private set; }
        public string CancelText { get; private set; }
        public NotificationResultHandler ResultHandler { get; private set; }

        public NotificationType Type { get; private set; }

        // Create Confirm Notification
        //
        public static Notification CreateConfirmationNotification(string messageKey, NotificationResultHandler resultHandler, string confirmationKey)
        {
            var localizer = Localizer.DefaultLocalizer;
            return new Notification (
                messageKey != null ? localizer.Localize(messageKey) : null,
                confirmationKey != null ? localizer.Localize(confirmationKey) : null,
                null,
                null,
                resultHandler,
                NotificationType.Confirmation);
        }

        // Create Raw Confirm Notification
        //
        public static Notification CreateRawConfirmationNotification(string messageText, NotificationResultHandler resultHandler, string confirmationKey)
        {
            var localizer = Localizer.DefaultLocalizer;
            return new Notification (
                messageText,
                confirmationKey != null ? localizer.Localize(confirmationKey) : null,
                null, null,
                resultHandler,
                NotificationType.Confirmation);
        }

        // Create Yes/No/Cancel Notification
        //
        public static Notification CreateYesNoCancelNotification(string messageKey, NotificationResultHandler resultHandler, string yesKey, string noKey, string cancelKey)
        {
            var localizer = Localizer.DefaultLocalizer;
            return new Notification (
                messageKey != null ? localizer.Localize(messageKey) : null,
                yesKey != null ? localizer.Localize(yesKey) : null,
                noKey != null ? localizer.Localize(noKey) : null,
                cancelKey != null ? localizer.Localize(cancelKey) : null,
                resultHandler,
                NotificationType.YesNoCancel);
        }

    }
    #endregion

    #region Private Data Members
    /// <summary>
    /// Null while no alert is on screen. At most one notification is current, and the rest wait in
    /// the queue in order.
    /// </summary>
    private Notification? m_currentNotification;
    private Queue<Notification> m_notificationQueue = new Queue<Notification>();
    #endregion


    // Add Notification for Confirmation (OK)
    //
    public ulong AddConfirmationNotification(string messageKey, NotificationResultHandler resultHandler = null, string confirmationKey = kDefaultOkKey)
    {
        Notification notification = Notification.CreateConfirmationNotification(messageKey, resultHandler, confirmationKey);
        m_notificationQueue.Enqueue(notification);
        ShowNextNotification();
        return notification.NotificationId;
    }

    // Add Notification for Confirmation (OK)
    //
    public ulong AddRawConfirmationNotification(string message, NotificationResultHandler resultHandler = null, string confirmationKey = kDefaultOkKey)
    {
        Notification notification = Notification.CreateRawConfirmationNotification(message, resultHandler, confirmationKey);
        m_notificationQueue.Enqueue(notification);
        ShowNextNotification();
        return notification.NotificationId;
    }

    // Add Notification for Yes/No/Cancel
    //
    public ulong AddYesNoCancelNotification(string messageKey, NotificationResultHandler resultHandler = null, string yesKey = kDefaultYesKey, string noKey = kDefaultNoKey, string cancelKey = kDefaultCancelKey)
    {
        Notification notification = Notification.CreateYesNoCancelNotification(messageKey, resultHandler, yesKey, noKey, cancelKey);
        m_notificationQueue.Enqueue(notification);
        ShowNextNotification();
        return notification.NotificationId;
    }

    // Show Next Notification
    //
    private void ShowNextNotification()
    {
        // Showing is skipped while an alert is current, so adding during a visible alert only
        // queues.
        if (!m_currentNotification.HasValue && m_notificationQueue.Count > 0)
        {
            m_currentNotification = m_notificationQueue.Dequeue();
            ShowNotification(m_currentNotification.Value);
        }
    }

    // Dismiss Current Notification
    //
    private void HandleNotificationDismissed(NotificationResultType result)
    {
        // Ignores dismiss events when nothing is current.
        if (m_currentNotification.HasValue)
        {
            var notification = m_currentNotification.Value;
            // Cleared before the handler runs, so a handler that adds a notification gets it shown
            // at once; the later ShowNextNotification then finds one current and does nothing.
            m_currentNotification = null;

            // Unsubscribing here, before any next ShowNotification subscribes again, keeps a
            // single subscription to each alert event.
            DismissNotification(notification, result);
            if (notification.ResultHandler != null)
            {
                notification.ResultHandler(notification.NotificationId, result);
            }

            ShowNextNotification();
        }
    }

    // Show Popup
    //
    private void ShowNotification(Notification notification)
    {
        EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;
        EtceteraAndroidManager.alertCancelledEvent += OnAlertButtonCancelled;

        // A confirmation alert gets one button labeled with YesText; a YesNoCancel alert gets
        // buttons labeled with YesText and NoText.
        switch (notification.Type)
        {
            case NotificationType.Confirmation:
                EtceteraAndroid.showAlert ("Alert", notification.MessageText, notification.YesText);
                break;
            case NotificationType.YesNoCancel:
                EtceteraAndroid.showAlert ("Alert", notification.MessageText, notification.YesText, notification.NoText);
                break;
        }
    }

    // Dimiss Popup
    //
    private void DismissNotification(Notification notification, NotificationResultType result)
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
        EtceteraAndroidManager.alertCancelledEvent -= OnAlertButtonCancelled;
    }

    // On AlertButton Clicked
    //
    private void OnAlertButtonClicked(string result)
    {
        if (m_currentNotification.HasValue)
        {
            var notification = m_currentNotification.Value;
            if (notification.YesText != null && result.Equals(notification.YesText))
            {
                HandleNotificationDismissed(NotificationResultType.Yes);
            }
            else if (notification.NoText != null && result.Equals(notification.NoText))
            {
                HandleNotificationDismissed(NotificationResultType.No);
            }
            else
            {
                HandleNotificationDismissed(NotificationResultType.Ignored);
            }
        }
    }

    // On Alert Button Cancel
    //
    private void OnAlertButtonCancelled()
    {
        // Dismissing the alert without a button counts as Cancel.
        HandleNotificationDismissed(NotificationResultType.Cancel);
    }

}
