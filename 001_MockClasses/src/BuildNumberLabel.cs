using UnityEngine;
using RennoVex;
using RennoVex.Internal.Control;

[RequireComponent(typeof(IntegerLabel))]
public class BuildNumberLabel : MonoBehaviour 
{
	void Start()
	{
		SpheroApp app = SpheroApp.Instance;
		IntegerLabel label = GetComponent<IntegerLabel>();
		GameUtils.EditorAssert(app != null, "App is null.");
		GameUtils.EditorAssert(label != null, "Label is null");

        // The asserts do not stop execution, so a null app or label leaves the label as it is.
        if (app == null || label == null) return;
        label.SetValue(app.StatusControl.BuildNumber);
	}
}
