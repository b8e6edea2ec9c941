using UnityEngine;


/// <summary>
/// Sets this component's string replace label to the current firmware version
/// </summary>
[RequireComponent(typeof(StringReplaceLabel))]
public class FirmwareVersionLabel : MonoBehaviour
{
	/// <summary>
	/// The underlying label component
	/// </summary>
    private StringReplaceLabel label;

    /// <summary>
	/// Gets some of the references used by this component, and updates the label
	/// </summary>
    void Start()
    {
		SpheroApp app = SpheroApp.Instance;
        label = GetComponent<StringReplaceLabel>();

        GameUtils.EditorAssert(app != null, "App is null!");
        GameUtils.EditorAssert(label != null, "label is null");
        if (app == null || label == null)
        {
            return;
        }

        label.SetValue(app.StatusControl.FirmwareVersion);
    }
}
