/*
 * Relays a controller action to this object as OnPress messages, plus OnClick when that action is
 * released, but only while the button is enabled and active.
 */
using UnityEngine;

/// <summary>
/// Requires the PaletteButton (script) to be attached.
/// </summary>
[RequireComponent( typeof( PaletteButton ) )]
public class PaletteButtonSignalWithButtonPress : MonoBehaviour
{
	[SerializeField]
	Controller.Action m_action;

	PaletteButton m_button;
	bool m_wasBegun;

	// Use this for initialization
	void Awake()
	{
		m_button = GetComponent<PaletteButton>();
	}

	void Start()
	{
		Controller.OnActionPerformed += HandleActionPerformed;
	}

	void OnDestroy()
	{
		// Unsubscribing from the static event stops it calling a handler on a destroyed object.
		Controller.OnActionPerformed -= HandleActionPerformed;
	}

	void HandleActionPerformed( Controller sender, Controller.Action action, bool begun )
	{
		if( action != m_action || !m_button.IsEnabled || !gameObject.activeInHierarchy )
			return;
		gameObject.SendMessage( "OnPress", begun );

		// Begun true followed by false sends one OnClick.
		if( m_wasBegun && !begun ) // released
			gameObject.SendMessage( "OnClick" );
		m_wasBegun = begun;
	}
}
