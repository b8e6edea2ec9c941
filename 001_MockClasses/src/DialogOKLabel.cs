/*
 * Shows a dialog's localized OK text on this object's UILabel. Start applies the dialog's current
 * configuration if any, then subscribes to OnDialogShown for later ones; OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class DialogOKLabel : MonoBehaviour
{
	[SerializeField]
	private Dialog m_dialog;
	private UILabel m_label;
	private Localizer m_localizer;

    private void Awake()
    {
        m_localizer = Localizer.DefaultLocalizer;
        m_label = GetComponent<UILabel>();
    }

	private void Start ()
	{
		if (m_dialog != null)
		{
			m_dialog.OnDialogShown += HandleDialogShown;
			if (m_dialog.CurrentConfiguration != null)
				SetFromConfiguration(m_dialog.CurrentConfiguration);
		}
	}
	
	private void OnDestroy()
	{
		if (m_dialog != null)
			m_dialog.OnDialogShown -= HandleDialogShown;
	}
	
	private void SetFromConfiguration(Dialog.Configuration currentConfiguration)
	{
		// Uses the configuration's OKKey with the default localizer taken in Awake.
		m_label.text = m_localizer.Localize(currentConfiguration.OKKey);
	}

	private void HandleDialogShown (Dialog.Configuration config)
	{
		SetFromConfiguration(config);
	}
}
