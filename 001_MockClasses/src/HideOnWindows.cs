/*
 * Destroys its own GameObject at start when running on the Windows Phone 8, Windows desktop or
 * Windows Store players, so that object is removed on those platforms.
 */
using UnityEngine;

public class HideOnWindows : MonoBehaviour
{
	void
	Start ()
	{
		if( Application.platform == RuntimePlatform.WP8Player || 
		    Application.platform == RuntimePlatform.WindowsPlayer ||
		    Application.platform == RuntimePlatform.WSAPlayerARM ||
		    Application.platform == RuntimePlatform.WSAPlayerX64 || 
		    Application.platform == RuntimePlatform.WSAPlayerX86 )
		{
			
			Destroy(gameObject);
		}
	}
	
	void
	Update ()
	{
	}
}
