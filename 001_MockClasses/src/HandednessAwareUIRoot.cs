/*
 * Serves as the handedness source for a UI hierarchy. Start copies IsRightHanded from the app's
 * SettingsControl, subscribes to its HandednessChanged event, and adds a HandednessAwareUIAnchor
 * pointing at this root to each child UIAnchor. Each settings change, or a direct SetHandedness
 * call, stores the value and re-raises it through this root's own HandednessChanged event for its
 * listeners. SwapSide returns the left/right mirror of an anchor side.
 */
using System;
using UnityEngine;

public class HandednessAwareUIRoot : MonoBehaviour
{
    public event EventHandler<SettingsControl.HandednessChangedEventArgs> HandednessChanged;

    /// <summary>
    /// Stays false when no SpheroApp or SettingsControl is found, and in that case nothing is
    /// subscribed.
    /// </summary>
    public bool IsRightHanded { get; private set; }
    private SettingsControl m_settingsControl;

    void Start()
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app != null)
        {
            m_settingsControl = app.SettingsControl;
            if (m_settingsControl != null)
            {
                IsRightHanded = m_settingsControl.IsRightHanded;
            }
        }

        RegisterEventHandlers();
        ConfigureChildren();
    }

    private void ConfigureChildren()
    {
        // Only active objects are searched, and an anchor on this GameObject itself is included.
        UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>();
        foreach (UIAnchor anchor in anchors)
        {
            // Don't double add
            if (anchor.gameObject.GetComponent<HandednessAwareUIAnchor>() == null)
            {
                HandednessAwareUIAnchor aware = anchor.gameObject.AddComponent<HandednessAwareUIAnchor>();
                // Setting UIRoot subscribes the new anchor to this root's HandednessChanged event.
                aware.UIRoot = this;
            }
        }
    }

    void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_settingsControl != null)
        {
            m_settingsControl.HandednessChanged += OnHandednessChanged;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_settingsControl != null)
        {
            m_settingsControl.HandednessChanged -= OnHandednessChanged;
        }
    }

    public static UIAnchor.Side SwapSide(UIAnchor.Side origin)
    {
        // Sides with no left or right part fall to default and come back unchanged. For example,
        // TopLeft gives TopRight, and any other side gives itself.
        switch (origin)
        {
            case UIAnchor.Side.BottomLeft:
                return UIAnchor.Side.BottomRight;
            case UIAnchor.Side.Left:
                return UIAnchor.Side.Right;
            case UIAnchor.Side.TopLeft:
                return UIAnchor.Side.TopRight;
            case UIAnchor.Side.TopRight:
                return UIAnchor.Side.TopLeft;
            case UIAnchor.Side.Right:
                return UIAnchor.Side.Left;
            case UIAnchor.Side.BottomRight:
                return UIAnchor.Side.BottomLeft;
            default:
                return origin;
        }
    }

    public void SetHandedness(bool rightHanded)
    {
        IsRightHanded = rightHanded;

        // Raised even when the value did not change. The null check skips raising when there are
        // no subscribers.
        if (HandednessChanged != null)
            HandednessChanged(this, new SettingsControl.HandednessChangedEventArgs(rightHanded));
    }

    private void OnHandednessChanged(object sender, SettingsControl.HandednessChangedEventArgs e)
    {
        SetHandedness(e.IsRightHanded);
    }
}
