/*
 * Singleton screen that lists purchasable items. Show loads the consumables scene additively when
 * no instance exists, and otherwise shows the existing screen through its ShowHideRoot. Start
 * takes the ConsumableControl from the app and adds one table entry for the boost core product and
 * one for each of two consumables, using serialized display strings. When a hide completes and
 * destroy-on-hide is enabled, the screen root object is destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(ShowHideRoot))]
public class ConsumableUI : SingletonBehaviour<ConsumableUI> {
	private static string kConsumableScene = "ConsumablesScene";

	[SerializeField] GameObject m_consumableScreenRoot = null;
	ShowHideRoot m_showHideRoot;

	[SerializeField] ConsumableEntry m_consumablePrefab = null;
	[SerializeField] CoreProductEntry m_coreProductPrefab = null;

	[SerializeField] UITable m_purchasableTable = null;

	ConsumableControl m_consumableControl = null;

	[SerializeField] bool m_destroyOnHide = true;

    //Texts for the buttons
    [SerializeField] string m_boostDisplayTest = "Boost";
	[SerializeField] string m_shieldsDisplayText = "Shields";
	[SerializeField] string m_rainbowDriveDisplayText = "Rainbow Drive";
	[SerializeField] string m_flipTrickDisplayText = "Spaz Trick";

	public static void Show() {
		if( Instance == null ) {
			GameUtils.LoadLevelAdditive( kConsumableScene );
		}
		else {
			Instance.m_showHideRoot.Show();
		}
	}

	/// <summary>
	/// Requires a loaded instance; Instance is dereferenced without a null check.
	/// </summary>
	public static void Hide() {
		Instance.m_showHideRoot.Hide();
	}

	public override void Awake() {
		base.Awake();

		m_showHideRoot = GetComponent<ShowHideRoot>();
		GameUtils.EditorAssert( m_showHideRoot != null, "Cannot find ShowHideroot" );
		// Subscribed here and removed in OnDestroy, so the handler stays attached exactly as long
		// as this component exists.
		m_showHideRoot.OnHideCompleteEvent += DestroyOnHide;
	}
	
	// Use this for initialization
	void Start () {
		var spheroApp = SpheroApp.Instance;
		GameUtils.EditorAssert( spheroApp != null, "Cannot find SpheroApp" );

		m_consumableControl = spheroApp.ConsumableControl;
		GameUtils.EditorAssert( m_consumableControl != null, "Cannot find ConsumableControl" );

		RegisterConsumables();
	}

	public override void OnDestroy() {
		base.OnDestroy();

		if( m_showHideRoot != null ) {
			m_showHideRoot.OnHideCompleteEvent -= DestroyOnHide;
		}
	}

	/// <summary>
	/// Call order sets the order in which entries are added to the table: boost, then rainbow
	/// drive, then flip trick.
	/// </summary>
	void RegisterConsumables() {

        RegisterBoost();
		RegisterRainbowDrive();
		RegisterFlipTrick();
	}

    
    void RegisterBoost() {
        AddCoreProductEntry(m_boostDisplayTest, m_consumableControl.CoreProducts.BoostRefill );
    }

    void RegisterRainbowDrive() {
		AddConsumableButton( m_rainbowDriveDisplayText, m_consumableControl.Consumables.RainbowDrive );
	}

	void RegisterFlipTrick() {
		AddConsumableButton( m_flipTrickDisplayText, m_consumableControl.Consumables.FlipTrick );
	}

	void AddConsumableButton( string name, Consumable consumable ) {
		// Each entry becomes a child of the table's transform; setting repositionNow makes the
		// table lay out its children again so the new entry is placed.
		var entry = GameUtils.Instantiate( m_purchasableTable.transform, m_consumablePrefab );
		entry.SetConsumable( name, consumable, m_consumableControl );
		m_purchasableTable.repositionNow = true;
	}

	void AddCoreProductEntry( string name, CoreProduct product ) {
		var entry = GameUtils.Instantiate( m_purchasableTable.transform, m_coreProductPrefab );
		entry.SetCoreProduct( name, product, m_consumableControl );
		m_purchasableTable.repositionNow = true;
	}

	void DestroyOnHide() {
		// The root is destroyed only when the flag is set and a root was assigned in the
		// inspector; otherwise the hidden screen stays loaded for the next Show.
		if( m_destroyOnHide && m_consumableScreenRoot != null ) {
			Destroy( m_consumableScreenRoot );
		}
	}

}
