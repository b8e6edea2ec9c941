using UnityEngine;

/// <summary>
/// Shows name, count and cost, and refreshes whenever the consumable's count changes.
/// </summary>
[RequireComponent(typeof(StringReplaceLabel))]
public class PurchaseConsumableLabel : MonoBehaviour {

	StringReplaceLabel m_label;
	Consumable m_consumable = null;
	string m_consumableName;

	// Use this for initialization
	void Awake () {
		m_label = GetComponent<StringReplaceLabel>();
		GameUtils.EditorAssert( m_label != null, "Cannot find StringReplaceLabel" );
	}

	void OnDestroy() {
		if( m_consumable != null ) {
			m_consumable.CountUpdatedEvent -= OnConsumableUpdated;
			m_consumable = null;
		}
	}

    /// <summary>
    /// Sets the consumable property to the soul consumable
    /// </summary>
	public void SetConsumable( string name, Consumable consumable ) {
		// Unhooks from the previous consumable so a reused label does not update from two sources.
		if(m_consumable != null ) {
			m_consumable.CountUpdatedEvent -= OnConsumableUpdated;
		}
		m_consumable = consumable;
		m_consumableName = name;
		if( m_consumable != null ) {
			m_consumable.CountUpdatedEvent += OnConsumableUpdated;
		}

		UpdateConsumableData();
	}

    /// <summary>
    /// Updates the Consumable count and cost of this button
    /// </summary>
	void UpdateConsumableData() {
		// Assumes a consumable has been set; a null consumable throws here.
		m_label.SetValue( m_consumableName, m_consumable.Count, m_consumable.Cost ); 
	}

    /// <summary>
    /// Fires when a consumable is updated.
    /// </summary>
	void OnConsumableUpdated( object sender, ConsumableUpdatedEventArgs evt ) {
		UpdateConsumableData();
	}

}
