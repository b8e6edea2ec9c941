/*
 * In Start, fills the required label with the app's build version string or its build number,
 * chosen by a serialized setting. Without an app or a label, it leaves the label unchanged.
 */
using UnityEngine;
using RennoVex;

[RequireComponent(typeof(StringReplaceLabel))]
public class VersionStringLabel : MonoBehaviour 
{
	enum VersionType
	{
		VersionNumber,
		BuildNumber
	}
	[SerializeField]
	private VersionType m_versionType;
	
	// Use this for initialization
	void Start () 
	{
		SpheroApp app = SpheroApp.Instance;
		StringReplaceLabel label = GetComponent<StringReplaceLabel>();
		
		GameUtils.EditorAssert(app != null, "App is null!");
		GameUtils.EditorAssert(label != null, "label is null");
		
		if(app == null || label == null)
		{
			return;
		}
		
		switch(m_versionType)
		{
		case VersionType.VersionNumber:
			label.SetValue(app.StatusControl.BuildVersionString);
			break;
		case VersionType.BuildNumber:
			// The number is wrapped in parentheses, so build 42 shows as "(42)".
			label.SetValue("(" + app.StatusControl.BuildNumber + ")");
			break;
		}
	}
}
