using UnityEngine;

/// <summary>
/// The app object's supply drop loader, held by SpheroApp by serialized field. Supply drops are
/// brought into the build later; nothing reads from the loader yet.
/// </summary>
public class SupplyDropLoader : MonoBehaviour
{
}
