/*
 * Keeps a sprite's icon matching the trick on a linked trick select button. Start applies the
 * button's current trick and subscribes to its trick-changed event, and OnDestroy unsubscribes.
 */
using UnityEngine;

// Attach to the sprite displaying the tricks icon token
[RequireComponent(typeof(UISprite))]
public class TrickSelectTrickIcon : MonoBehaviour {
	[SerializeField]
	private TrickSelectButton		m_trickSelectButton		 = null;
	private UISprite				m_sprite				= null;

	// ----------------------------------------------------------------
	private void Awake(){
		// Cached in Awake, which Unity runs before Start, so the sprite is ready for the first
		// update and for every later handler call.
		m_sprite = GetComponent<UISprite>();
	}

	private void Start(){
		if(m_trickSelectButton == null){
			return;
		}

		SetFromTrickEntry( m_trickSelectButton.Trick );
		m_trickSelectButton.OnTrickChanged += HandleTrickChanged;
	}

	private void OnDestroy(){
		if(m_trickSelectButton != null){
			m_trickSelectButton.OnTrickChanged -= HandleTrickChanged;
		}
	}

	// ----------------------------------------------------------------
	private void HandleTrickChanged( TrickSelectButton sender, TrickIndex.Entry trick ){
		SetFromTrickEntry( trick );
	}

	// ----------------------------------------------------------------
	private void SetFromTrickEntry( TrickIndex.Entry trick ){
		if(trick != null){
			// A null trick leaves the sprite showing its previous icon.
			trick.IconData.ApplyToSprite( ref m_sprite );
		}
	}
}
