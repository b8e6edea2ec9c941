/*
 * Table entry that passes the name, product and control straight to its serialized purchase
 * button.
 */
using UnityEngine;

public class CoreProductEntry : MonoBehaviour {

	[SerializeField] PurchaseCoreProductButton m_button;

	public void SetCoreProduct( string name, CoreProduct product, ConsumableControl control ) {
		m_button.SetCoreProduct( name, product, control );
	}

}
