using UnityEngine;

/// <summary>
/// Attaches to a GameObject that requires centering upon a UITable Reaching.
/// This is really only required when werking with Show and hide alpha and
/// scale elements that are at differing positions in a table.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/Custom/CenterOnReposition")]
public class CenterOnReposition : MonoBehaviour
{
  /// <summary>
    /// Cached reference to an internal UITable component.
    /// Repositioning is expensive, so this serves as a local cache, updated occassionally.
    /// </summary>
    private UITable m_table;

    [SerializeField]
    private AxesToCenter m_axesToCenter;
    public enum AxesToCenter
    {
        None = 0x0,
        X = 0x1,
        Y = 0x2,
        Z = 0x4,
        XY = X | Y,
        XZ = X | Z,
        YZ = Y | Z,
        XYZ = X | Y | Z
    }

  	/// <summary>
    /// Start message.
    /// </summary>
    void Start()
    {
        m_table = NGUITools.FindInParents<UITable>(gameObject);
        if (m_table != null)
        {
            // The handler runs on every table reposition, including in edit mode because of
            // ExecuteInEditMode. It only works if a UITable exists among the parents at Start.
            m_table.onReposition += OnReposition;
        }
    }

    /// <summary>
    /// OnDestroy message.
    /// </summary>
    void OnDestroy()
    {
        if (m_table != null)
        {
            m_table.onReposition -= OnReposition;
        }
    }

    /// <summary>
    /// Handles the on reposition delegate. Ensures the repositioned object is centered.
    /// </summary>
    void OnReposition()
    {
        // Ensure the item repositioned is centered.
        Vector3 localPosition = transform.localPosition;
        // The enum is a bit mask. Each flagged axis is zeroed independently. For example, XZ
        // zeroes x and z and keeps y.
        if ((m_axesToCenter & AxesToCenter.X) != AxesToCenter.None)
        {
            localPosition.x = 0;
        }

        if ((m_axesToCenter & AxesToCenter.Y) != AxesToCenter.None)
        {
            localPosition.y = 0;
        }

        if ((m_axesToCenter & AxesToCenter.Z) != AxesToCenter.None)
        {
            localPosition.z = 0;
        }

        transform.localPosition = localPosition;
    }

}
