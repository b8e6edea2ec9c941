/*
 * Shows the name of the trick on a linked trick select button in a label. It sets the text once in
 * Start, sets it again on every trick-changed event, and detaches the handler when destroyed.
 */
using UnityEngine;

// Attach to the label displaying the tricks name
[RequireComponent(typeof(UILabel))]
public class TrickSelectTrickLabel : MonoBehaviour {
	[SerializeField]
	private TrickSelectButton		m_trickSelectButton		 = null;
	private UILabel					m_label					= null;

	// ----------------------------------------------------------------
	private void Awake(){
		m_label = GetComponent<UILabel>();
	}

	private void Start(){
		// Without a linked button, the label keeps its existing text and no handler is attached.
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
		// A null trick clears the label rather than leaving the old name.
		m_label.text = trick != null ? trick.Name : string.Empty;
	}
}
