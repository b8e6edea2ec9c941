/*
 * Keeps a UITable's content aligned to one side of this object's parent origin. On enable it
 * subscribes to the table's reposition callback, and each reposition measures the widgets under
 * this transform and shifts localPosition. The chosen edge or corner of that content then lands on
 * the origin, and either axis can be left alone. Disabling unsubscribes.
 */
using UnityEngine;

[ AddComponentMenu("NGUI/Custom/UIAlignTable"),
RequireComponent(typeof(UITable)),
ExecuteInEditMode ]
public class UIAlignTable : MonoBehaviour
{
    [SerializeField]
    private UIAnchor.Side m_side;
    public UIAnchor.Side Side { get { return m_side; } }

    [SerializeField]
    private bool m_ignoreX;

    [SerializeField]
    private bool m_ignoreY;

    private UITable m_table;

    private void OnEnable()
    {
        // RequireComponent guarantees a UITable is present; the lookup is repeated on every
        // enable.
        m_table = GetComponent<UITable>();
        m_table.onReposition += OnReposition;
    }

    private void OnDisable()
    {
        if (m_table.onReposition != null)
        {
            m_table.onReposition -= OnReposition;
        }
    }

    private void OnReposition()
    {
        // Bounds of all widgets below this transform, measured in its own local space.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds (transform);
        Vector3 position = transform.localPosition;
        switch (m_side)
        {
            // With bounds centre (10, -20) and extents (50, 30), Top gives x = -10 and y = 20 - 30
            // = -10. This moves the content's top-centre point (10, 10) onto the parent's origin
            // when the scale is one.
            case UIAnchor.Side.Top:
                if (!m_ignoreX)
                {
                    position.x = -bounds.center.x;
                }
                if (!m_ignoreY)
                {
                    position.y = -bounds.center.y - bounds.extents.y;
                }
                break;

            // Left sides add the x extent: with the same bounds x = -10 + 50 = 40, putting the
            // left edge at -40 onto 0.
            case UIAnchor.Side.TopLeft:
                if (!m_ignoreX)
                {
                    position.x = -bounds.center.x + bounds.extents.x;
                }
                if (!m_ignoreY)
                {
                    position.y = -bounds.center.y - bounds.extents.y;
                }
                break;

            case UIAnchor.Side.TopRight:
                if (!m_ignoreX)
                {
                    position.x = -bounds.center.x - bounds.extents.x;
                }
                if (!m_ignoreY)
                {
                    position.y = -bounds.center.y - bounds.extents.y;
                }
                break;

            // Center uses only the centre, so the middle of the content sits at the origin.
            case UIAnchor.Side.Center:
                if (!m_ignoreX)
                {
                    position.x = -bounds.center.x;
                }
                if (!m_ignoreY)
                {
                    position.y = -bounds.center.y;
                }
                break;

            // Bottom sides add the y extent: with the same bounds y = 20 + 30 = 50, putting the
            // bottom edge at -50 onto 0.
            case UIAnchor.Side.Bottom:
                if (!m_ignoreX)
                {
                    position.x = -bounds.center.x;
                }
                if (!m_ignoreY)
                {
                    position.y = -bounds.center.y + bounds.extents.y;
                }
                break;

            case UIAnchor.Side.BottomLeft:
                if (!m_ignoreX)
                {
                    position.x = -bounds.center.x + bounds.extents.x;
                }
                if (!m_ignoreY)
                {
                    position.y = -bounds.center.y + bounds.extents.y;
                }
                break;

            case UIAnchor.Side.BottomRight:
                if (!m_ignoreX)
                {
                    position.x = -bounds.center.x - bounds.extents.x;
                }
                if (!m_ignoreY)
                {
                    position.y = -bounds.center.y + bounds.extents.y;
                }
                break;

            // Other sides, such as Left or Right alone, are not handled; they log an error and
            // leave the position as it was.
            default:
                DebugLogManager.LogError(string.Empty + m_side + " unsupported", DebugLogManager.Category.Tutorials);
                break;
        }
        transform.localPosition = position;
    }
}
