/*
 * Marks a GameObject as the place where a tutorial page's bubble appears. Awake swaps an assigned
 * page for the controller's instance. Enabling registers this target with the page, and disabling
 * withdraws it, which hides the page if it is showing here. Alignment records which anchor the
 * bubble uses.
 */
using UnityEngine;

public class TutorialTarget : MonoBehaviour
{
    public enum Anchor
    {
        TopLeftUp,
        TopLeftDown,
        TopRightUp,
        TopRightDown,
        BottomLeftUp,
        BottomLeftDown,
        BottomRightUp,
        BottomRightDown,
        Center
    }

    [SerializeField]
    private TutorialPage m_editorPage;
    public TutorialPage Page { get { return m_editorPage; } internal set { m_editorPage = value; } }

    [SerializeField]
    private Anchor m_anchor;
    public Anchor Alignment { get { return m_anchor; } internal set { m_anchor = value; } }

    private void Awake()
    {
        // A Page set only after Awake is used as given, without resolution through the controller.
        if (Page != null)
        {
            TutorialController controller = TutorialController.Instance;
            Page = controller.GetPage(m_editorPage);
        }
    }

    private void OnEnable()
    {
        if (Page == null)
        {
            return;
        }
        Page.OnTargetAvailable (this);
    }

    private void OnDisable()
    {
        if (Page == null)
        {
            return;
        }
        Page.OnTargetUnavailable (this);
    }
}
