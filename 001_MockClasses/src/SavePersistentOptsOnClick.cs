/*
 * On click, tells the robot's configuration to save its persistent option flags.
 */
using UnityEngine;

public class SavePersistentOptsOnClick : MonoBehaviour {

	
	private void OnClick()
	{
		SpheroApp.Instance.Sphero.ConfigurationControl.SavePersistentOptionFlags();
	}
}
