using System.Text;
using UnityEngine;


/// <summary>
/// Allows colleagues from the app promotions team or SPC to configure a link for clicking in Unity.
/// The web link is configured to tell us at the end that it was opened from inside the app.
/// The button click on the menu gets passed down to this component from MainMenuEntry
/// using the delegate method.
/// </summary>
[RequireComponent(typeof(MainMenuEntry))]
public class PromoClickHandler : MonoBehaviour
{

	private const string kAppPromoNotifier = "#apppromo";
	private const string kSource = "?utm_source=inapp";
	private const string kMedium = "&utm_medium=Ollie";
	private const string kTerm = "&utm_term=Ollie";
	private const string kCampaign = "&utm_campaign=inapp";
	private const string kApplePayNotifier = "&applepay=1";

	[SerializeField]
	private string m_promotionLink;
	private string m_fullPromoUrl;

	private MainMenuEntry m_mainMenu;

	private void Awake()
	{
		m_mainMenu = GetComponent<MainMenuEntry>();

		// The tracking query goes straight after m_promotionLink, so that link must not already
		// contain '?'. The fragment is appended last so it stays after the query.
		StringBuilder builder = new StringBuilder();
		builder.Append(m_promotionLink);
		builder.Append(kSource).Append(kMedium).Append(kTerm).Append(kCampaign);
		// Apple Pay is checked only once, in Awake, and changes later are not picked up.
		if (ApplePayHelper.IsApplePayEnabled())
		{
			builder.Append(kApplePayNotifier);
		}
		builder.Append(kAppPromoNotifier);

		m_fullPromoUrl = builder.ToString();
	}

	private void Start()
	{
		if (m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked += HandlePromotionClicked;
		}
	}

	private void OnDestroy()
	{
		if(m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked -= HandlePromotionClicked;
		}
	}
 
	private void HandlePromotionClicked()
	{
		if (SpheroApp.Instance != null)
		{
			// m_mainMenu.name is the prefab name, because the pool renames its clones to match.
			SpheroApp.Instance.AnalyticsControl.Log("PromoButtonClicked: " + m_mainMenu.name, false);
		}
		ShowWebPage.Show(m_fullPromoUrl, 0.9f);
	}
}
