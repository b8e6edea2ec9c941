using UnityEngine;

public class AbortLastTrickOnClick : MonoBehaviour
{
	private TrickControl m_trickControl;

	private void Start()
	{
		m_trickControl = LazySingletonBehaviour<TrickControl>.Instance;
	}

	/// <summary>
	/// NGUI sends OnPress on both press and release. The second call finds no trick left to abort.
	/// </summary>
	private void OnPress(bool pressed)
	{
		m_trickControl.AbortLastTrick();
	}
}
