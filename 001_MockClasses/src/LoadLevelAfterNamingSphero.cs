/*
 * Loads the configured level once the linked submit button reports a submitted name. It subscribes
 * in Start, unsubscribes in OnDestroy, and ignores the name itself.
 */
using UnityEngine;

public class LoadLevelAfterNamingSphero : MonoBehaviour
{
	[SerializeField]
	private string m_levelToLoad;
	[SerializeField]
	private SubmitNameButton m_submitButton;

	private void Start()
	{
		m_submitButton.onSpheroNameSubmitted += OnSpheroNameSubmitted;
	}

	private void OnDestroy()
	{
		if ( m_submitButton != null )
		{
			m_submitButton.onSpheroNameSubmitted -= OnSpheroNameSubmitted;
		}
	}

	private void OnSpheroNameSubmitted( string newName )
	{
		GameUtils.LoadLevel( m_levelToLoad );
	}
}
