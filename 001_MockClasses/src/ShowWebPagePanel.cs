using UnityEngine;

// Interior panel for showing webpages that clips the blackground
[RequireComponent(typeof(UIPanel))]
public class ShowWebPagePanel : MonoBehaviour
{
	UIPanel m_panel;
	UIRoot m_root;

	[SerializeField]
	private ShowWebPage m_showWebPage;

	// Use this for initialization
	void Awake () {
        m_root = NGUITools.FindInParents<UIRoot>(gameObject);
		m_panel = GetComponent<UIPanel>();
    }

    // Cache these values in a deferred way to ensure that other objects
    // are correctly set up and awake
    void Start()
    {
        // Run in Start so the UIRoot and the page height are set before the anchors are computed.
        SetupClipRect();
    }

    // This route anchors the panel
    // as the top of the background, while leaving the bottom hanging
    // over teh camera. This way, the bottom edge is always cut-off
    // and very specific webpage can be loaded with out crazy 
    // calculations
    private void SetupClipRect()
    {
        var camera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        // Left, right and top follow the camera edges. Only the bottom is offset.
        m_panel.anchorOffset = true;
        m_panel.leftAnchor.targetCam = camera;
        m_panel.leftAnchor.relative = 0.0f;
        m_panel.leftAnchor.absolute = 0;
        m_panel.rightAnchor.targetCam = camera;
        m_panel.rightAnchor.relative = 1.0f;
        m_panel.rightAnchor.absolute = 0;
        m_panel.topAnchor.targetCam = camera;
        m_panel.topAnchor.relative = 1.0f;
        m_panel.topAnchor.absolute = 0;

        DebugLogManager.LogInfo("Offset: " + -(int)((1.0f-m_showWebPage.Height) * m_root.activeHeight));

        m_panel.bottomAnchor.targetCam = camera;
        m_panel.bottomAnchor.relative = 1.0f;
        // Moves the bottom below the top edge by the part of the screen the web view does not
        // cover. Example: activeHeight 1000 and Height 0.9 give -100.
        m_panel.bottomAnchor.absolute = -(int)((1.0f - m_showWebPage.Height) * m_root.activeHeight); // drop bottom edge down, drop ends up below camera frustrum
        // Applies the new anchors right away instead of waiting for NGUI's next anchor update.
        m_panel.UpdateAnchors();
    }

}
