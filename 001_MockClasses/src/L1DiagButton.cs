/*
 * On click, requests level-one diagnostics from the robot. When the configuration control reports
 * them, opens an Android email composer with the diagnostics as the body and logs an analytics
 * event.
 */
using UnityEngine;
using RennoVex;
using RennoVex.Internal.Control;

public class L1DiagButton : MonoBehaviour
{
    Sytavan m_sphero;
    Sytavan Sphero
    {
        get
        {
            return m_sphero;
        }
        // Moves the diagnostics subscription from the old robot to the new one. Repeated clicks
        // therefore keep a single handler, and setting null on destroy removes it.
        set
        {
            if (m_sphero != null)
            {
                m_sphero.ConfigurationControl.L1DiagnosticsReceived -= Sphero_ConfigurationControl_L1DiagnosticsReceived;
            }

            m_sphero = value;

            if (m_sphero != null)
            {
                m_sphero.ConfigurationControl.L1DiagnosticsReceived += Sphero_ConfigurationControl_L1DiagnosticsReceived;
            }
        }
    }

    void Sphero_ConfigurationControl_L1DiagnosticsReceived(Robot robot, string l1Diags)
    {
        EtceteraAndroid.showEmailComposer("l1@diagnostics.example",
                                          "L1 Diagnostics from " + Sphero.SerialNumber,
                                          l1Diags,
                                          false);

        SpheroApp.Instance.AnalyticsControl.Log("L1Diags", false);
    }

    /// <summary>
    /// Called when the button is clicked by the user
    /// </summary>
    void OnClick()
    {
        // Assigned before the request so the handler is attached by the time the reply arrives.
        Sphero = SpheroApp.Instance.Sphero;
        Sphero.ConfigurationControl.GetL1Diagnostics();
    }

    void OnDestroy()
    {
        Sphero = null;
    }
}
