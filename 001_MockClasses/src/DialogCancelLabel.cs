/*
 * Shows a dialog's localized cancel text on this object's UILabel. Start applies the dialog's
 * current configuration if it has one and subscribes to OnDialogShown so each later configuration
 * updates the text; OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class DialogCancelLabel : MonoBehaviour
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
    
    // Use this for initialization
    private void Start()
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
    	// Uses the configuration's CancelKey with the default localizer taken in Awake.
    	m_label.text = m_localizer.Localize(currentConfiguration.CancelKey);
    }

    private void HandleDialogShown (Dialog.Configuration config)
    {
    	SetFromConfiguration(config);
    }

}
