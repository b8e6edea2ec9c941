/*
 * Requests L1 diagnostics from a robot and uploads the reply. SaveDiagnosticsForSphero stores the
 * robot, which moves the response subscription onto it. After a 0.2 second delay it asks the
 * robot's ConfigurationControl for L1 diagnostics. When the diagnostics notification arrives, a
 * coroutine Base64-encodes the UTF-8 text and posts it to a web endpoint keyed by the robot's
 * identifier, then logs either success or the request error.
 */
using RennoVex;
using System.Collections;
using UnityEngine;
using System;
using System.Text;

public class L1SpheroVerseLogger : MonoBehaviour {
    private Sytavan m_sphero = null;
    private Sytavan Sphero {
        get { return m_sphero; }

        // Unsubscribing from the previous robot before the swap stops a replaced robot's responses
        // from reaching this logger; assigning null, as OnDestroy does, only detaches.
        set {
            if (m_sphero != null) {
                m_sphero.RobotReceivedResponse -= HandleRobotReceivedResponse;
            }

            m_sphero = value;

            if (m_sphero != null) {
                m_sphero.RobotReceivedResponse += HandleRobotReceivedResponse;
            }
        }
    }

    private void HandleRobotReceivedResponse( RennoVex.Robot robot, RennoVex.Responses.Response response ) {
        // Uses an exact type comparison, so only L1DiagnosticsNotification itself is handled and
        // its subclasses are not.
        if (response.GetType().Equals(typeof(RennoVex.Responses.Notifications.L1DiagnosticsNotification))) {
            var notification = (RennoVex.Responses.Notifications.L1DiagnosticsNotification)response;
            StartCoroutine(PushDiags(notification.L1Diagnostics, Sphero.Identifier));
        }
    }
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SaveDiagnosticsForSphero(Sytavan sphero) {
        Sphero = sphero;
        StartCoroutine(DelayedDiagCall());
	}

    private IEnumerator DelayedDiagCall() {
        yield return new WaitForSeconds(0.2f);
        // The robot may have been cleared during the delay.
        if (Sphero != null) {
            DebugLogManager.LogInfo("L1SpheroVerseLogger - Sending L1 diagnostic command", DebugLogManager.Category.CONNECTIVITY);
            Sphero.ConfigurationControl.GetL1Diagnostics();
        }
    }

    void OnDestroy() {
        Sphero = null;
    }

    IEnumerator PushDiags(string diags, string address) {
        String diagsAsString = Convert.ToBase64String(Encoding.UTF8.GetBytes(diags));
        string url = "https://diagnostics.example/api/v1/stats/diag/" + address;
        string payload = WWW.EscapeURL(diagsAsString);
        WWW www = new WWW (url, Encoding.UTF8.GetBytes(diagsAsString));
        yield return www;
        if (www.error != null) {
            DebugLogManager.LogError("L1SpheroVerseLogger - Unable to save diagnostics: " + www.error, DebugLogManager.Category.CONNECTIVITY);
        } 
        else {
            DebugLogManager.LogInfo("L1SpheroVerseLogger - Saved diagnostics successfully", DebugLogManager.Category.CONNECTIVITY);
        }
    }

}
