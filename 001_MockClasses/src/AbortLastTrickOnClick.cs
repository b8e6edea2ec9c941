using UnityEngine;

public class AbortLastTrickOnClick : MonoBehaviour
{
	private TrickControl m_trickControl;

	private void Start()
	{
		m_trickControl = LazySingletonBehaviour<TrickControl>.Instance;
	}

	/// <summary>
	/// NGUI sends OnPress on both press and release. Only the press aborts a trick.
	/// </summary>
	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			m_trickControl.AbortLastTrick();
		}
	}
}
