using UnityEngine;

/// <summary>
/// Simple wrapper for the main menu button to act on the menu cycler's currently active promo
/// </summary>
public class MainMenuPromoButton : MonoBehaviour {
	
	[SerializeField]
	private MainMenuCycler m_cycler;

	private void OnClick()
	{
		// The click is forwarded to whichever tile is current. If no tile is current, nothing
		// happens.
		m_cycler.PromoButtonClicked();
	}
}
