/*
 * Purchase button for a core product, enabled only while the ConsumableControl reports that the
 * product can be bought, and rechecked on each cores change. SetCoreProduct stores the product,
 * moves the cores-changed subscription to the given control through the property setter, fills the
 * label and updates the enabled state.
 */
using UnityEngine;

public class PurchaseCoreProductButton : MonoBehaviour {

	[SerializeField] PurchaseCoreProductLabel m_label;

	bool m_isPurchasable = false;
	UIButton m_button;
	UIImageButton m_imageButton;

	CoreProduct m_product = null;
	ConsumableControl m_consumableControl = null;
	/// <summary>
	/// The setter unsubscribes from the old control before subscribing to the new one, so
	/// reassigning never stacks handlers.
	/// </summary>
	ConsumableControl ConsumableControl {
		get {
			return m_consumableControl;
		}
		set {
			if( m_consumableControl != null ) {
				m_consumableControl.CoresChangedEvent -= OnCoresChanged;
			}

			m_consumableControl = value;

			if( m_consumableControl != null ) {
				m_consumableControl.CoresChangedEvent += OnCoresChanged;
			}
		}
	}

	// Use this for initialization
	void Awake () {
		m_button = GetComponent<UIButton>();
		m_imageButton = GetComponent<UIImageButton>();

		SetPurchasable( m_isPurchasable );
	}

	void OnClick() {
		// Requires SetCoreProduct to have run first, since m_product starts null.
		m_product.Buy();
	}

	public void SetCoreProduct( string name, CoreProduct product, ConsumableControl control ) {
		m_product = product;
		ConsumableControl = control;

		m_label.SetCoreProduct( name, product );

		UpdatePurchasability();
	}

	void UpdatePurchasability() {
		// Needs a non-null control, which SetCoreProduct must have supplied.
		SetPurchasable( ConsumableControl.CanBuy( m_product ) );
	}

	void SetPurchasable( bool purchasable ) {
		m_isPurchasable = purchasable;
		if( m_button != null ) {
			m_button.isEnabled = m_isPurchasable;
		}

		if ( m_imageButton != null ) {
			m_imageButton.isEnabled = m_isPurchasable;
		}
	}

	void OnCoresChanged( object sender, CoresNotificationEventArgs args ) {
		UpdatePurchasability();
	}
}
