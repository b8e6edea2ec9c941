/*
 * Keeps a UILabel's pivot in step with UI handedness. Left-handed uses the pivot recorded when the
 * label was assigned, and right-handed uses that pivot mirrored left to right. Setting Label
 * records the pivot, setting UIRoot moves the HandednessChanged subscription to the new root and
 * applies its current handedness, and later changes arrive through the event.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class HandednessSwapUILabelAlign : MonoBehaviour
{
    UILabel m_label;
    UIWidget.Pivot m_originalPivot;
    HandednessAwareUIRoot m_uiRoot;

    public UILabel Label
    {
        get
        {
            if (m_label == null)
                Label = GetComponent<UILabel>();

            return m_label;
        }
        set
        {
            m_label = value;
            // Every later swap is computed from this recorded pivot rather than from the current
            // one, so repeated handedness changes never compound.
            m_originalPivot = value.pivot;

            //call to force reset alignment if the label is changed
            if (UIRoot != null)
                SetHandedness(UIRoot.IsRightHanded);
        }
    }

    public HandednessAwareUIRoot UIRoot
    {
        private get
        {
            return m_uiRoot;
        }
        set
        {
            UnregisterEventHandlers();
            m_uiRoot = value;
            RegisterEventHandlers();

            SetHandedness(m_uiRoot.IsRightHanded);
        }
    }

    void UnregisterEventHandlers()
    {
        if (UIRoot != null)
            UIRoot.HandednessChanged -= HandleHandednessChanged;
    }

    void RegisterEventHandlers()
    {
        if (UIRoot != null)
            UIRoot.HandednessChanged += HandleHandednessChanged;
    }
    
    void HandleHandednessChanged(object sender, SettingsControl.HandednessChangedEventArgs e)
    {
        SetHandedness(e.IsRightHanded);
    }

    void SetHandedness(bool isRightHanded)
    {
        if (Label != null)
        {
            // The position read before the pivot change is written back after it, so the label
            // keeps its local position and only its pivot changes.
            var position = Label.transform.localPosition;

            Label.pivot = isRightHanded ? SwapPivotHorizontal(m_originalPivot) : m_originalPivot;
            Label.transform.localPosition = position;
        }
    }

    /// <summary>
    /// Corner and side pivots trade left for right, so TopLeft becomes TopRight. Centre-column
    /// pivots and any other value come back unchanged.
    /// </summary>
    static UIWidget.Pivot SwapPivotHorizontal(UIWidget.Pivot original)
    {
        switch (original)
        {
            case UIWidget.Pivot.TopLeft: return UIWidget.Pivot.TopRight;
            case UIWidget.Pivot.Top: return UIWidget.Pivot.Top;
            case UIWidget.Pivot.TopRight: return UIWidget.Pivot.TopLeft;

            case UIWidget.Pivot.Left: return UIWidget.Pivot.Right;
            case UIWidget.Pivot.Center: return UIWidget.Pivot.Center;
            case UIWidget.Pivot.Right: return UIWidget.Pivot.Left;

            case UIWidget.Pivot.BottomLeft: return UIWidget.Pivot.BottomRight;
            case UIWidget.Pivot.Bottom: return UIWidget.Pivot.Bottom;
            case UIWidget.Pivot.BottomRight: return UIWidget.Pivot.BottomLeft;
        }

        return original;
    }
}
