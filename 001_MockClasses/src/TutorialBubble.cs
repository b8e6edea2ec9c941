/*
 * Shows a tutorial bubble beside a TutorialTarget with one of eight directional arrows.
 * ConfigureWithAnchor hides both buttons and all arrows, positions the panel and remembers the
 * target. After that, Update follows the target whenever its world position changes. The continue
 * and dismiss buttons share one input-blocking collider, so whichever show or hide call runs last
 * decides whether touches behind the bubble are blocked. Dismiss destroys the whole bubble object.
 */
using UnityEngine;

public class TutorialBubble : MonoBehaviour
{
    #region properties :
    public string Title
    {
        set { m_titleLabel.text = value; }
    }

    public string Text
    {
        set { m_descriptionLabel.text = value; }
    }
    #endregion

    #region Member fields :
    [SerializeField]
    private GameObject m_topLeftUpArrow;
    [SerializeField]
    private GameObject m_topLeftDownArrow;
    [SerializeField]
    private GameObject m_topRightUpArrow;
    [SerializeField]
    private GameObject m_topRightDownArrow;
    [SerializeField]
    private GameObject m_bottomLeftUpArrow;
    [SerializeField]
    private GameObject m_bottomLeftDownArrow;
    [SerializeField]
    private GameObject m_bottomRightUpArrow;
    [SerializeField]
    private GameObject m_bottomRightDownArrow;
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_descriptionLabel;

    [SerializeField]
    private TutorialPageContinueButton m_continueButton;
    [SerializeField]
    private ProgressTutorialButton m_dismissButton;
    [SerializeField]
    private Collider m_inputBlockingCollider;
    [SerializeField]
    private UIPanel m_tutorialPanel;

    private TutorialTarget m_anchor;
    private Vector3 m_anchorPosition;

    private SettingsControl m_settingsControl;

    private GameObject m_visibleArrow;
    #endregion

    #region member methods :
    private void Start()
    {
        // The settings control is picked up only when the app singleton exists; otherwise it stays
        // null.
        var sytavanApp = SpheroApp.Instance;
        if (sytavanApp != null)
        {
            m_settingsControl = sytavanApp.SettingsControl;
        }
    }

    private void Update()
    {
        if (m_anchor != null)
        {
            var anchorPos = m_anchor.transform.position;
            // Repositions only when the target has moved since the last placement, comparing
            // against the cached position.
            if (anchorPos != m_anchorPosition)
            {
                PositionOnTarget(m_anchor);

                m_anchorPosition = anchorPos;
            }
        }
    }

    public void HideContinueButton()
    {
        m_continueButton.gameObject.SetActive(false);
        // The collider is shared, so hiding this button also stops blocking for a visible dismiss
        // button.
        m_inputBlockingCollider.gameObject.SetActive(false);
    }

    public void ShowContinueButton(TutorialPage page)
    {
        m_continueButton.gameObject.SetActive(true);
        m_continueButton.Page = page;
        // Touches are blocked unless the page opts out through DontBlockTouches.
        m_inputBlockingCollider.gameObject.SetActive(!page.DontBlockTouches);
    }

    public void HideDismissButton()
    {
        m_dismissButton.gameObject.SetActive(false);
        m_inputBlockingCollider.gameObject.SetActive(false);
    }

    public void ShowDismissButton(Tutorial tutorial, bool blockInput)
    {
        m_dismissButton.gameObject.SetActive(true);
        m_dismissButton.Tutorial = tutorial;
        m_inputBlockingCollider.gameObject.SetActive(blockInput);
    }

    public void ConfigureWithAnchor(TutorialTarget target)
    {
        HideContinueButton();
        // Callers must show a button after configuring, since both buttons are hidden here.
        HideDismissButton();

        HideAllArrows();
        PositionOnTarget(target);
        
        m_anchor = target;
        // Caching the position now keeps Update from placing the bubble a second time on the next
        // frame.
        m_anchorPosition = target.transform.position;
    }

    private void PositionOnTarget(TutorialTarget target)
    {
        var nextArrowObject = GetObjectForAnchor(target);
        // The offset is read before the panel moves, as panel position minus arrow position.
        // Example: panel at (0,0,0), arrow at (1,2,0) and target at (5,5,0) give offset (-1,-2,0)
        // and panel (4,3,0), the spot that puts the arrow, at its old separation, on the target.
        // With the Center anchor there is no arrow, so the offset is zero and the panel centers on
        // the target.
        var offset = nextArrowObject == null ? Vector3.zero : ComputeOffsetToOriginFromTransform(nextArrowObject.transform);

        m_tutorialPanel.transform.position = target.transform.position;
        m_tutorialPanel.transform.position += offset;

        // Arrow objects are toggled only on a change, switching off the previous one before
        // showing the new one.
        if (m_visibleArrow != nextArrowObject)
        {
            if (m_visibleArrow != null)
            {
                m_visibleArrow.SetActive(false);
            }

            if (nextArrowObject != null)
            {
                nextArrowObject.SetActive(true);
            }

            m_visibleArrow = nextArrowObject;
        }
    }

    private void HideAllArrows()
    {
        m_topLeftUpArrow.SetActive(false);
        m_topLeftDownArrow.SetActive(false);
        m_topRightUpArrow.SetActive(false);
        m_topRightDownArrow.SetActive(false);
        m_bottomLeftUpArrow.SetActive(false);
        m_bottomLeftDownArrow.SetActive(false);
        m_bottomRightUpArrow.SetActive(false);
        m_bottomRightDownArrow.SetActive(false);
    }

    private Vector3 ComputeOffsetToOriginFromTransform(Transform trans)
    {
        return m_tutorialPanel.transform.position - trans.position;
    }

    private TutorialTarget.Anchor MutateAnchorForTarget(TutorialTarget target)
    {
        // A negative x lossyScale means the target is mirrored horizontally, so left and right are
        // swapped while top, bottom, up and down stay. For example, TopLeftUp becomes TopRightUp.
        if (target.transform.lossyScale.x >= 0.0f)
        {
            return target.Alignment;
        }

        switch (target.Alignment)
        {
            case TutorialTarget.Anchor.TopLeftUp:
                return TutorialTarget.Anchor.TopRightUp;
            case TutorialTarget.Anchor.TopLeftDown:
                return TutorialTarget.Anchor.TopRightDown;
            case TutorialTarget.Anchor.TopRightUp:
                return TutorialTarget.Anchor.TopLeftUp;
            case TutorialTarget.Anchor.TopRightDown:
                return TutorialTarget.Anchor.TopLeftDown;
            case TutorialTarget.Anchor.BottomLeftUp:
                return TutorialTarget.Anchor.BottomRightUp;
            case TutorialTarget.Anchor.BottomLeftDown:
                return TutorialTarget.Anchor.BottomRightDown;
            case TutorialTarget.Anchor.BottomRightUp:
                return TutorialTarget.Anchor.BottomLeftUp;
            case TutorialTarget.Anchor.BottomRightDown:
                return TutorialTarget.Anchor.BottomLeftDown;
            case TutorialTarget.Anchor.Center:
            default:
                return TutorialTarget.Anchor.Center;
        }
    }

    private GameObject GetObjectForAnchor(TutorialTarget target)
    {
        // Center and any unlisted anchor map to no arrow.
        switch (MutateAnchorForTarget(target))
        {
            case TutorialTarget.Anchor.TopLeftUp:
                return m_topLeftUpArrow;
            case TutorialTarget.Anchor.TopLeftDown:
                return m_topLeftDownArrow;
            case TutorialTarget.Anchor.TopRightUp:
                return m_topRightUpArrow;
            case TutorialTarget.Anchor.TopRightDown:
                return m_topRightDownArrow;
            case TutorialTarget.Anchor.BottomLeftUp:
                return m_bottomLeftUpArrow;
            case TutorialTarget.Anchor.BottomLeftDown:
                return m_bottomLeftDownArrow;
            case TutorialTarget.Anchor.BottomRightUp:
                return m_bottomRightUpArrow;
            case TutorialTarget.Anchor.BottomRightDown:
                return m_bottomRightDownArrow;
            case TutorialTarget.Anchor.Center:
            default:
                return null;
        }
    }

    public void Dismiss()
    {
        Destroy(gameObject);
    }
    #endregion
}
