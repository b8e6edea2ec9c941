using UnityEngine;

/// <summary>
/// Allows a mailing list link to be configured for clicking in Unity.
/// The web link needs to be configured with the styling passed to Mailchimp
/// </summary>
[RequireComponent(typeof(MainMenuEntry))]
public class JoinedMailingListClickHandler : MonoBehaviour
{
	[SerializeField]
	private string m_mailingListLink;
	private string m_finalMailingListLink;
	private MainMenuEntry m_mainMenu;

	private SettingsControl m_settingsControl;
	private void Awake()
	{
		m_mainMenu = GetComponent<MainMenuEntry>();
	}

	private void Start()
	{
		RennoVex.Sytavan sphero = null;
		SpheroApp app = SpheroApp.Instance;
		if (app != null)
		{
			m_settingsControl = app.SettingsControl;
			sphero = app.Sphero;
		}

		if (m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked += HandlePromotionClicked;
		}

		ConfigureFinalLink(sphero);
	}

	private void OnDestroy()
	{
		if (m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked -= HandlePromotionClicked;
		}
	}

	private void ConfigureFinalLink(RennoVex.Sytavan sphero)
	{
		// Placeholder {0} takes the robot's Bluetooth address, or "FAILED" when there is none, and
		// {1} takes this object's name. The link is built once in Start.
		m_finalMailingListLink = string.Format(
										m_mailingListLink,
										sphero == null ? "FAILED" : sphero.SerialNumber,
										name);
	}

	private void HandlePromotionClicked()
	{
		if (m_settingsControl != null)
		{
			// Marking the user as joined raises JoinedMailingListChanged, and the cycler then
			// disables email tiles for later rotations.
			m_settingsControl.JoinedMailingList = true;
		}
		ShowWebPage.Show(m_finalMailingListLink, 0.9f);
	}
}
