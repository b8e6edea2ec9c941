using UnityEngine;

/// <summary>
/// Listener on a UIInput's object. Get finds the one on the object or adds it, as UIEventListener.Get does.
/// </summary>
public class OnInputChangedListener : MonoBehaviour
{
	public static OnInputChangedListener Get(GameObject go)
	{
		return go.GetOrCreateComponent<OnInputChangedListener>();
	}
}
