/*
 * On click, adds the serialized drive minutes as experience to the app's robot, or does nothing
 * when no app instance exists.
 */
using UnityEngine;
using RennoVex;

public class AddXP : MonoBehaviour {
	
	[SerializeField]
	int m_driveMinutes = 0;
	
	void OnClick()
	{
		SpheroApp app = SpheroApp.Instance;
		
		if(app == null)
		{
			return;
		}
		
		Sytavan sphero = app.Sphero;
		
		sphero.SoulControl.AddExperienceMinutes( (uint)m_driveMinutes );
		
	}
}
