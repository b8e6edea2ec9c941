using UnityEngine;

/// <summary>
/// Registers any clicks to this as a "dig" by the user.
/// </summary>
public class SupplyDropDigButton : MonoBehaviour
{
    private SupplyDrop m_supplyDrop;

    private void Start ()
    {
        m_supplyDrop = SupplyDrop.Instance;
    }

    /// <summary>
    /// Unlike the other controllers, a missing supply drop instance is not checked here and throws
    /// on click.
    /// </summary>
    private void OnClick ()
    {
        m_supplyDrop.DigForTreasure ();
    }
}
