/*
 * On a click message, switches the shared color scheme configurator to a named scheme: at once
 * when the delay is zero or negative, otherwise after waiting that many seconds in a coroutine.
 */
using System;
using System.Collections;

using UnityEngine;

public class ChangeColorSchemeOnClick : MonoBehaviour
{
    [SerializeField]
    private float m_delay;
    [SerializeField]
    private String m_schemeName;

    private void OnClick()
    {
        if( m_delay <= 0.0f )
        {
            ColorSchemeConfigurator.Instance.SwitchColorScheme( m_schemeName );
        }
        else
        {
            StartCoroutine( SwitchDelayed( m_schemeName ) );
        }
    }

    private IEnumerator SwitchDelayed( String schemeName )
    {
        yield return new WaitForSeconds( m_delay );
        // The name is passed in when the coroutine starts.
        ColorSchemeConfigurator.Instance.SwitchColorScheme( schemeName );
    }
}
