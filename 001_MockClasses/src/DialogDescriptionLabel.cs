/*
 * Shows a dialog's localized description on this object's UILabel, from the current configuration
 * in Start and from each configuration passed to OnDialogShown afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class DialogDescriptionLabel : MonoBehaviour
{
	[SerializeField]
	private Dialog m_dialog;
	private Localizer m_localizer;
	private UILabel m_label;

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
	
	void SetFromConfiguration (Dialog.Configuration config)
	{
		// Awake must run first so the localizer and label are set before this is called.
		m_label.text = m_localizer.Localize(config.DescriptionKey);
	}

	void HandleDialogShown (Dialog.Configuration config)
	{
		SetFromConfiguration(config);
	}
}
