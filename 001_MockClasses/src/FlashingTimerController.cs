/*
 * Runs a timed notification. StartNotification shows the objects in m_aObjectsToHide, activates
 * the palette elements and starts each NotifyWidget; a named coroutine then ends it all after
 * m_stopNotificationDelay seconds. The first instance to start in a launch shows the notification
 * with a random text, and later ones hide it at once, because starting sets
 * SettingsControl.HasShownTeaserThisLaunch. A click restarts it.
 */
using UnityEngine;
using System.Collections;

public class FlashingTimerController : MonoBehaviour
{
	[SerializeField] GameObject[] m_aObjectsToHide;
	[SerializeField] PaletteElementBase[] m_aObjectsToDisable;
	[SerializeField] NotifyWidget[] m_aObjectsToNotify;
	[SerializeField] float m_stopNotificationDelay;
	SettingsControl m_settingsControl;
	[SerializeField] RandomTextLabel m_randomTextLabel;

	/// <summary>
	/// Must match the coroutine method's name exactly, since the coroutine is started and stopped
	/// by string.
	/// </summary>
	const string kNotificationCoroutine = "StopNoficationAfterDelay";

	void Start()
	{
		SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
		GameUtils.EditorAssert( app != null, "Cannot find SpheroApp" );
		
		m_settingsControl = app.SettingsControl;
		GameUtils.EditorAssert( m_settingsControl != null, "Cannot find SettingsControl" );

        if(m_settingsControl.HasShownTeaserThisLaunch == false)
        {
            m_randomTextLabel.ApplyRandomString();
		    StartNotification();
        }
        else
        {
            StopNotification();
        }
	}
	
	void OnClick()
	{
		StartNotification();
	}

	public void StartNotification()
	{
		// Cancelling the pending stop first means the delay counts from the most recent start.
		StopCoroutine( kNotificationCoroutine );

		if(m_aObjectsToHide != null)
		{
			foreach(GameObject go in m_aObjectsToHide)
			{
				go.SetActive(true);
			}
		}

		if(m_aObjectsToDisable != null)
		{
			foreach(var paletteElement in m_aObjectsToDisable)
			{
				paletteElement.ElementActivated = true;
			}
        }

        if (m_aObjectsToNotify != null)
        {
            foreach (var notifyWidget in m_aObjectsToNotify)
            {
                notifyWidget.StartNotification();
            }
        }

		StartCoroutine( kNotificationCoroutine );

		m_settingsControl.HasShownTeaserThisLaunch = true;
	}

	public void StopNotification()
	{
		foreach(GameObject go in m_aObjectsToHide)
		{
			go.SetActive(false);
		}
		foreach(var paletteElement in m_aObjectsToDisable)
		{
			paletteElement.ElementActivated = false;
		}
        foreach (var notifyWidget in m_aObjectsToNotify)
        {
            notifyWidget.EndNotification();
        }
	}

	IEnumerator StopNoficationAfterDelay()
	{
		// Waits the configured seconds, then reverts everything StartNotification changed.
		yield return new WaitForSeconds( m_stopNotificationDelay );

		StopNotification();
	}
}
