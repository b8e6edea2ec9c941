/*
 * Mirrors the drive controller's auto heading adjust flag in a UIToggle checkbox and writes user
 * changes back. Start copies the flag into the checkbox, then subscribes OnCheckboxStateChanged to
 * the toggle's onChange; OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class AutoHeadingAdjustCheckbox : MonoBehaviour
{
    UIToggle m_checkbox;
    DriveControl m_driveControl;

    void Awake()
    {
        m_checkbox = GetComponent<UIToggle>();
        GameUtils.EditorAssert(m_checkbox != null, "Cannot find UIToggle");
    }

	void Start ()
    {
		SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");

        m_driveControl = app.DriveControl;
        GameUtils.EditorAssert(m_driveControl != null, "Cannot find DriveControl");

        // Done before subscribing, so this first write cannot call back into the drive controller.
        SyncCheckboxToDriveControl();

        EventDelegate.Add(m_checkbox.onChange, OnCheckboxStateChanged);
	}
    
    void OnDestroy()
    {
        if (m_checkbox != null)
        {
            EventDelegate.Remove(m_checkbox.onChange, OnCheckboxStateChanged);
        }
    }

	private void SyncCheckboxToDriveControl()
    {
        m_checkbox.value = m_driveControl.AutoHeadingAdjust;
	}

    void OnCheckboxStateChanged()
    {
        m_driveControl.AutoHeadingAdjust = m_checkbox.value;
    }
}
