/*
 * Click handler that hides the consumables screen; the screen must already be loaded.
 */
using UnityEngine;

public class HidePurchaseConsumableButton : MonoBehaviour {

	void OnClick() {
		ConsumableUI.Hide();
	}
}
