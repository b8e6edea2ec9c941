/*
 * Click handler that opens the consumables screen, loading its scene first when no instance
 * exists.
 */
using UnityEngine;

public class ShowPurchaseConsumableButton : MonoBehaviour {

	void OnClick() {
		ConsumableUI.Show();
	}
}
