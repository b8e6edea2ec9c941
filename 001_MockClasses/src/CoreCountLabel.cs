/*
 * Shows the current core count in a StringReplaceLabel and keeps it current. Start takes the
 * ConsumableControl from the app, subscribes to its cores-changed event and writes the current
 * count once. Each change event rewrites the label, and OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class CoreCountLabel : MonoBehaviour {

	StringReplaceLabel m_label;
	ConsumableControl m_control;

	void Awake() {
		m_label = GetComponent<StringReplaceLabel>();
		GameUtils.EditorAssert( m_label != null, "Cannot find UILabel" );
	}


	// Use this for initialization
	void Start() {

		var spheroApp = SpheroApp.Instance;
		GameUtils.EditorAssert( spheroApp != null, "Cannot find SpheroApp" );
		// If the app is missing, m_control stays null, so registering, the initial count and
		// unregistering all do nothing.
		if( spheroApp != null ) {
			m_control = spheroApp.ConsumableControl;
			GameUtils.EditorAssert( m_control != null, "Cannot find ConsumableControl" );
		}

		RegisterEventHandlers();

		if( m_control != null ) {
			SetCoreCount( m_control.Cores );
		}

	}

	void OnDestroy() {
		UnregisterEventHandlers();
	}

	void RegisterEventHandlers() {
		if( m_control != null ) {
			m_control.CoresChangedEvent += OnCoresChanged;
		}
	}

	void UnregisterEventHandlers() {
		if( m_control != null ) {
			m_control.CoresChangedEvent -= OnCoresChanged;
		}
	}

   

	void SetCoreCount( uint count ) {
		m_label.SetValue( count );
	}

	void OnCoresChanged( object sender, CoresNotificationEventArgs args ) {
		// Checks in the editor that the event came from the control this label subscribed to.
		GameUtils.EditorAssert( sender == m_control, "Wrong sender for OnCoresChanged" );
		SetCoreCount( args.Cores );
	}


}
