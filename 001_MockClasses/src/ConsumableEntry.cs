using UnityEngine;

/// <summary>
/// Root of the consumable entry prefab: hands the consumable to its purchase button.
/// </summary>
public class ConsumableEntry : MonoBehaviour {

	[SerializeField] PurchaseConsumableButton m_button;

	public void SetConsumable( string name, Consumable consumable, ConsumableControl control ) {
		m_button.SetConsumable( name, consumable, control );
	}

}
