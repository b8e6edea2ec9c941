/*
 * Gates a name-entry button on the UTF-8 byte length of the text in a linked UIInput. The input's
 * validator refuses newlines and any character that would push the name past m_nameMaxByteLength,
 * and it enables the button on the first accepted character. A submit on the input rechecks the
 * length. A click with a valid name stores it in settings and on the device, then raises
 * onSpheroNameSubmitted.
 */
using System;
using UnityEngine;

public class SubmitNameButton : MonoBehaviour
{
	public delegate void SpheroNameSubmittedDelegate( string name );
	public event SpheroNameSubmittedDelegate onSpheroNameSubmitted;

	private delegate int ByteLengthCheckDelegate( string s );

	[SerializeField]
	private int m_nameMaxByteLength;
	[SerializeField]
	private UIInput m_nameInput;
	private OnInputChangedListener m_nameInputEventListener;
	private ByteLengthCheckDelegate m_byteLengthCheck;
	private UIButton m_button;
	private PaletteButton m_paletteButton;
	private SettingsControl m_settings;
	private bool m_canClick;

	private bool CanClick
	{
		get 
		{
			return m_canClick;
		}
		// Mirrors the flag onto whichever of UIButton and PaletteButton are present on this
		// object.
		set
		{
			m_canClick = value;
			if ( m_button != null )
			{
				m_button.isEnabled = m_canClick;
			}
			if ( m_paletteButton != null )
			{
				m_paletteButton.IsEnabled = m_canClick;
			}
		}
	}

	private void Awake()
	{
		m_button = GetComponent<UIButton>();
		m_paletteButton = GetComponent<PaletteButton>();
		// Counts bytes rather than characters, so "é" counts as 2 and an ASCII letter as 1.
		m_byteLengthCheck = System.Text.Encoding.UTF8.GetByteCount;
	}

	private void Start()
	{
		SpheroApp app = SpheroApp.Instance;
		GameUtils.EditorAssert( app != null, "Cannot find SpheroApp" );
		if ( app != null )
		{
			m_settings = app.SettingsControl;
			GameUtils.EditorAssert( m_settings != null, "Cannot find SettingsControl" );
		}

		// Starts disabled. The components were looked up in Awake, so this setter already reaches
		// them.
		CanClick = false;

		m_nameInputEventListener = OnInputChangedListener.Get( m_nameInput.gameObject );
		m_nameInput.onValidate = Validator;
		EventDelegate.Add( m_nameInput.onSubmit, OnSubmit );
	}

	private void OnDestroy()
	{
		if ( m_nameInput != null )
		{
			m_nameInput.onValidate = null;
			EventDelegate.Remove( m_nameInput.onSubmit, OnSubmit );
		}
	}

	private void OnClick()
	{
		if ( CanClick && NameIsValidLength( m_nameInput.value ) )
		{
			m_settings.SpheroName = m_nameInput.value;
			SpheroApp.Instance.Sphero.Name = m_nameInput.value;

			if ( onSpheroNameSubmitted != null )
			{
				onSpheroNameSubmitted( m_nameInput.value );
			}
		}
	}

	private void OnSubmit()
	{
		CanClick = NameIsValidLength( m_nameInput.value );
	}

	private bool NameIsValidLength( string name )
	{
		int byteLength = m_byteLengthCheck( name );
		// An empty name (0 bytes) fails. With a limit of 10, a 10-byte name passes and an 11-byte
		// name fails.
		return byteLength > 0 && byteLength <= m_nameMaxByteLength;
	}

	private char Validator( string currentText, int charIndex, char nextChar )
	{
		if ( nextChar == '\n' )
		{
			return '\0';
		}
		int currentSize = m_byteLengthCheck( currentText );
		int nextSize = m_byteLengthCheck( Convert.ToString( nextChar ) );
		// For example, with a limit of 4 and current text "abc" (3 bytes), typing "é" (2 bytes)
		// gives 5, so the character is refused by returning '\0'.
		if ( currentSize + nextSize > m_nameMaxByteLength )
		{
			return '\0';
		}
		else if ( !CanClick )
		{
			CanClick = true;
		}
		return nextChar;
	}
}
