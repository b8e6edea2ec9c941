/*
 * Purchase button for one consumable whose enabled state follows whether the ConsumableControl
 * reports it can be bought. SetConsumable passes the name and item to the label, moves the
 * cores-changed subscription to the given control, and recomputes purchasability. Each later cores
 * change recomputes it again. A click buys only while the button is purchasable and both the
 * control and the consumable are set.
 */
using UnityEngine;

public class PurchaseConsumableButton : MonoBehaviour {

	[SerializeField] PurchaseConsumableLabel m_label = null;

	ConsumableControl m_consumableControl = null;
	/// <summary>
	/// The setter unsubscribes from the old control before subscribing to the new one, so
	/// reassigning never stacks handlers and assigning null in OnDestroy detaches the handler.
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
	Consumable m_consumable = null;

	UIButton m_button = null;
	UIImageButton m_imageButton = null;

	bool m_isPurchasable = false;

	// Use this for initialization
	void Awake () {
		m_button = GetComponent<UIButton>();
		m_imageButton = GetComponent<UIImageButton>();

		// Starts disabled, because m_isPurchasable is false until SetConsumable runs.
		SetPurchasable( m_isPurchasable );
	}

	void OnDestroy() {
		ConsumableControl = null;
	}

	public void SetConsumable( string name, Consumable consumable, ConsumableControl control ) {
		if( m_label ) {
			m_label.SetConsumable( name, consumable );
		}
		
		m_consumable = consumable;
		ConsumableControl = control;
		UpdatePurchasability();
	}

	void UpdatePurchasability() {
		// A null control counts as not purchasable instead of failing.
		SetPurchasable( ConsumableControl != null && ConsumableControl.CanBuy( m_consumable ) );
	}

	void SetPurchasable( bool purchasable ) {
		m_isPurchasable = purchasable;
		if( m_button != null ) {
			m_button.isEnabled = purchasable;
		}

		if ( m_imageButton != null ) {
			m_imageButton.isEnabled = purchasable;
		}
	}

	void OnCoresChanged( object sender, CoresNotificationEventArgs args ) {
		UpdatePurchasability();
	}

	void OnClick() {
		if ( m_isPurchasable //is the button purchasable 
			&&(ConsumableControl != null)//only if the consumable control isn't null
			&& (m_consumable != null) ) { //only if the consumable isn't null
			
			DebugLogManager.LogInfo(string.Format("Buy consumable clicked. SoulConsumable: {0}", m_consumable), DebugLogManager.Category.GenericDebugInfo);

			ConsumableControl.BuyConsumable(m_consumable);
		}
	}

}
