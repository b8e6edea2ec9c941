using UnityEngine;


/// <summary>
/// Load a Unity Scene based on whether or not you connect to a sphero.
/// This is intended to be attached to Game Objects in the connection scene, and leveraged
/// by the Connect Control in this same scene.
/// </summary>	
public class LoadSceneOnConnectionSuccess : MonoBehaviour
{		
	[SerializeField]
	private string m_sceneToLoad;

	private ConnectionControl ConnectionControl { get; set; }

	void Start()
	{
        ConnectionControl = SingletonBehaviour<SpheroApp>.Instance.ConnectionControl;
		// The handler is removed in OnDestroy, so it cannot fire after this object is gone.
		ConnectionControl.ConnectedEvent += LoadLevel;
	}

	void OnDestroy()
    {
        // ConnectionControl stays null if Start never ran, so there is nothing to detach.
        if (ConnectionControl != null)
        {
            ConnectionControl.ConnectedEvent -= LoadLevel;
        }
	}

    private void LoadLevel(object sender, ConnectedEventArgs args)
	{
		GameUtils.LoadLevel(m_sceneToLoad);
	}
}
