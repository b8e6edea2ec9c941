/*
 * Displays a core product's name and cost and refreshes the label when the product reports a cost
 * update. The CoreProduct property moves the cost-updated subscription from the old product to the
 * new one, and OnDestroy sets it to null to detach the handler.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class PurchaseCoreProductLabel : MonoBehaviour {

	StringReplaceLabel m_label;
	CoreProduct m_product = null;
	string m_productName;

	CoreProduct CoreProduct {
		get {
			return m_product;
		}
		set {
			if( m_product != null ) {
				m_product.CostUpdatedEvent -= OnCoreProductUpdated;
			}

			m_product = value;

			if( m_product != null ) {
				m_product.CostUpdatedEvent += OnCoreProductUpdated;
			}
		}
	}

	// Use this for initialization
	void Awake () {
		m_label = GetComponent<StringReplaceLabel>();
		GameUtils.EditorAssert( m_label != null, "Cannot find StringReplaceLabel" );
	}

	void OnDestroy() {
		CoreProduct = null;
	}

	public void SetCoreProduct( string name, CoreProduct product ) {
		CoreProduct = product;
		m_productName = name;

		UpdateLabel();
	}

	void UpdateLabel() {
		// Needs a non-null product, which SetCoreProduct must have passed.
		m_label.SetValue( m_productName, m_product.Cost );
	}

	void OnCoreProductUpdated( object sender, CoreProductUpdatedEventArgs args ) {
		UpdateLabel();
	}
}
