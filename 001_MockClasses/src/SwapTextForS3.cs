/*
 * Chooses one of two localization keys for its label from the model number in the Sphero's
 * ConfigurationControl version. Start reaches it through SpheroApp and its Sphero. The choice is
 * made once, so the text does not follow later device changes.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SwapTextForS3 : MonoBehaviour
{
    #region Fields

    private Localizer m_localizer;
    private UILabel m_label;
    [SerializeField] private String m_s2key;
    [SerializeField] private String m_s3key;
    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        m_label = GetComponent<UILabel>();
        GameUtils.EditorAssert(m_label != null, "Cannot find UILabel");
    }

    private void Start()
    {
        var app = SingletonBehaviour<SpheroApp>.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");

        var Sphero = app.Sphero;
        GameUtils.EditorAssert(Sphero != null, "Cannot find Sphero");

        var configuration = Sphero.ConfigurationControl;
        GameUtils.EditorAssert(configuration != null, "Cannot find ConfigurationControl");

        // The localizer must be set before the call below, because both text setters use it.
        m_localizer = Localizer.DefaultLocalizer;

        ConfigureFromConfiguration(configuration);
    }

    #endregion

    /// <summary>
    /// Model numbers below 3 get the S2 key; 3 and above, including any higher model, get the S3
    /// key.
    /// </summary>
    private void ConfigureFromConfiguration(
        RennoVex.Internal.Control.ConfigurationControl configuration)
    {
        // Check the SDK we're talking to
        if (configuration.Version.ModelNumber < 3)
        {
            SetToS2Text();
        }
        else
        {
            SetToS3Text();
        }
    }

    private void SetToS3Text()
    {
        m_label.text = m_localizer.Localize(m_s3key);
    }

    private void SetToS2Text()
    {
        m_label.text = m_localizer.Localize(m_s2key);
    }
}
