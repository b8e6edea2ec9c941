using UnityEngine; 

/// <summary>
/// Advanced rotating sample.
/// </summary>
public class RotateSample : MonoBehaviour
{	
	/// <summary>
	/// Starts after 0.4 seconds, and pingPong makes it loop with no end.
	/// </summary>
	void Start ()
	{
		//rotate the object 90 degree (.25 of 360 degree) on the x-axis in a ping pong motion.
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
		
	}
}
