using UnityEngine;

/// <summary>
/// The app object's supply drop loader, held by SpheroApp by serialized field: on waking it puts up
/// the supply drop from its prefab, kept across scene loads, so the drive scene's supply-drop
/// pieces find SupplyDrop.Instance when they wake.
/// </summary>
public class SupplyDropLoader : MonoBehaviour
{
    [SerializeField]
    private string m_supplyDropResource = "SupplyDrop";

    private void Awake()
    {
        if (SupplyDrop.Instance != null)
        {
            return;
        }

        SupplyDrop prefab = Resources.Load<SupplyDrop>(m_supplyDropResource);
        if (prefab == null)
        {
            DebugLogManager.LogError("No supply drop prefab at " + m_supplyDropResource);
            return;
        }

        DontDestroyOnLoad(Instantiate(prefab).gameObject);
    }
}
