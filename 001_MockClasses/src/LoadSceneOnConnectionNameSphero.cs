/*
 * Loads one of three configured scenes on each connection event. An unnamed robot gets the unnamed
 * scene. A named robot gets the normal scene when settings support the main menu, and the
 * no-main-menu scene otherwise. The handler is added on Start and removed on destroy.
 */
using UnityEngine;

public class LoadSceneOnConnectionNameSphero : MonoBehaviour
{
	[Tooltip("Scene to load if the sphero is unnamed")]
	[SerializeField]
	private string m_unnamedScene;

	[Tooltip("Scene to load if the sphero is named")]
	[SerializeField]
	private string m_normalScene;

	[Tooltip("Scene to load if this device doesn't support the main menu")]
	[SerializeField]
	private string m_noMainMenuScene;

	private ConnectionControl m_connectionControl;

	private SettingsControl m_settings;

	/// <summary>
	/// The asserts do not stop execution; with no app, nothing is registered.
	/// </summary>
	void Start ()
	{
		SpheroApp app = SpheroApp.Instance;
		GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");
		if (app == null) return;

        m_connectionControl = app.ConnectionControl;
        GameUtils.EditorAssert(m_connectionControl != null, "Cannot find ConnectionControl");

		m_settings = app.SettingsControl;
        GameUtils.EditorAssert(m_settings != null, "Cannot find SettingsControl");

		RegisterEventListeners ();
	}

	void OnDestroy()
	{
		UnregisterEventListeners ();
	}

	private void RegisterEventListeners()
	{
		m_connectionControl.ConnectedEvent += OnSpheroConnected;
	}

	private void UnregisterEventListeners()
	{
		if (m_connectionControl) {
			m_connectionControl.ConnectedEvent -= OnSpheroConnected;
		}
	}

	private void OnSpheroConnected (object sender, ConnectedEventArgs args)
	{
		LoadLevel (args.Sphero);
	}

	private void LoadLevel(RennoVex.Sytavan sphero)
	{
		// With no settings control, a named robot falls through to the no-main-menu scene.
		if (!IsSpheroNamed (sphero.Name)) {
			GameUtils.LoadLevel (m_unnamedScene);
		} else if (m_settings && m_settings.SupportsMainMenu) {
			GameUtils.LoadLevel (m_normalScene);
		} else {
			GameUtils.LoadLevel (m_noMainMenuScene);
		}
	}

	/// <summary>
	/// A name counts as unnamed only when splitting on '-' gives a first part equal to "sphero" in
	/// any case and a second part of exactly three characters. Traced: "SPHERO-A1B" is unnamed,
	/// "Sphero-A1B2" and "MyBall" are named, and "Sphero-A1B-x" is unnamed because only the second
	/// part is checked.
	/// </summary>
	static bool IsSpheroNamed(string name)
	{
		bool bIsSpheroNamed = true;
        Debug.Log("Sphero Name - " + name);
        string[] nameOptions = name.Split('-');
		if(nameOptions.Length > 1) {
			string namePrefix = nameOptions[0].ToLower();
			if(string.Compare(namePrefix, "sphero") == 0) {
				if(nameOptions[1].Length == 3) {
					bIsSpheroNamed = false;
				}
			}
		} 
		return bIsSpheroNamed;
	}

	/// <summary>
	/// Checks the robot currently selected in the app rather than one passed in by a connection
	/// event.
	/// </summary>
	public static bool IsSpheroNamed()
	{
		string selectedName = SpheroApp.Instance.Sphero.Name;
		return IsSpheroNamed (selectedName);
	}
}
