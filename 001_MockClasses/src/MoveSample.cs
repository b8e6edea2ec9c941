using UnityEngine; 

/// <summary>
/// Advanced moving sample.
/// </summary>
public class MoveSample : MonoBehaviour
{		
	/// <summary>
	/// pingPong replays the 2-unit x move in reverse, looping forever.
	/// </summary>
	void Start ()
	{	
		//moves a cube back and fourth on the x-axis.
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
		
	}
}
