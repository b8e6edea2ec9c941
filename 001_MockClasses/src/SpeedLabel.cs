/*
 * Shows the drive speed scale on the attached StringReplaceLabel: Start finds DriveControl through
 * SpheroApp, displays its current SpeedScale and subscribes to SpeedScaleChanged, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class SpeedLabel : MonoBehaviour {
    
    private StringReplaceLabel m_label;
    private DriveControl m_driveControl;
    
    /// <summary>
    /// Set in Awake so the label exists before Start or any event calls UpdateSpeedLabel.
    /// </summary>
    private void Awake() {
        m_label = GetComponent<StringReplaceLabel>();
    }

    private void Start() {
        SpheroApp app = SpheroApp.Instance;

        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");

        if (app != null) {
            m_driveControl = app.DriveControl;

            GameUtils.EditorAssert(m_driveControl != null, "Cannot find DriveControl");
        }

        // Does nothing if DriveControl was not found, so the label keeps its initial text.
        RegisterEventHandlers();

        if (m_driveControl != null) {
            UpdateSpeedLabel(m_driveControl.SpeedScale);
        }
    }

    private void OnDestroy() {
        // Removes the delegate so DriveControl stops calling into this destroyed component.
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers() {
        if (m_driveControl != null) {
            m_driveControl.SpeedScaleChanged += OnSpeedScaleChanged;
        }
    }

    private void UnregisterEventHandlers() {
        if (m_driveControl != null) {
            m_driveControl.SpeedScaleChanged -= OnSpeedScaleChanged;
        }
    }

    private void OnSpeedScaleChanged(object sender, SpeedScaleEventArgs args) {
        UpdateSpeedLabel(args.SpeedScale);
    }

    private void UpdateSpeedLabel(float speed) {
        m_label.SetValue(speed);
    }
    
}
