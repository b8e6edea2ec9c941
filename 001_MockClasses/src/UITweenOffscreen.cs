using UnityEngine;

//! A basic tween position component that will animate an object on- or off-screen
/*! A basic tween position component that will animate an object on- or off-screen.  Off-screen positioning is calculated on Update, so an object can be positioned off-screen (left, right, top or bottom) using UIAnchor.Side, and rotation will continually update what a given panel's off-screen world coordinates will be. Option to disable depth update. Useful for tweening background panels that need have a fixed depth. */
[AddComponentMenu("NGUI/Custom/UITweenOffscreen")]
public class UITweenOffscreen : TweenPosition
{
    // members
    [SerializeField]
    UIAnchor.Side m_side;
    [SerializeField]
    bool m_animateOffscreen;
    [SerializeField]
    bool m_ignoreDepth = false;
    [SerializeField]
    Camera m_uiCamera;
    [SerializeField]
    float m_depthOffset;

    private UIRoot m_uiRoot;

    public bool IgnoreDepth {
        get { return m_ignoreDepth; }
        set { m_ignoreDepth = value; }
    }

    public float DepthOffset
    {
        get { return m_depthOffset; }
        set { m_depthOffset = value; }
    }

	// Use this for initialization
	void Awake () {
        // This camera is used to compute the off-screen position for this object's layer.
        m_uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

    }

    // Cache these values in a deferred way to ensure that other objects
    // are correctly set up and awake
    void Start()
    {
        m_uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
    }

    // OnUpdate
    //
    /// <summary>
    /// Event function for TweenPosition, override.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinsihed)
    {
        // The off-screen end is recomputed every frame, so screen rotation or resizing is followed
        // while the tween runs.
        RecalculateTargetPositions();	
        base.OnUpdate(factor,isFinsihed);
    }
    
    // Begin
    //
    /// <summary>
    /// Begin tweening to position offscreen (left, right, top or bottom as specified by Side). Overridden to work with off-screen positioning.
    /// </summary>
    public static UITweenOffscreen Begin(GameObject go, float duration,UIAnchor.Side side, bool animateOffscreen = true, Vector3 position = default(Vector3))
    {
        UITweenOffscreen tween = UITweener.Begin<UITweenOffscreen>(go, duration);
        tween.m_side = side;
        tween.m_animateOffscreen = animateOffscreen;

        // The caller's position becomes the fixed on-screen end. The other end is filled in from
        // m_side on each update.
        if (animateOffscreen)
        {
            tween.from = position;
        }
        else
        {
            tween.to = position;
        }

        return tween;
    }

    // RecalculateTargetPositions
    //
    void RecalculateTargetPositions()
    {
        // The result is in local space, because TweenPosition animates localPosition.
        Vector3 offscreenLocalPosition = NGUIUtils.ComputeOffscreenLocalPosition(transform, m_uiCamera, m_side, m_depthOffset);

        // Keeps the current z so background panels hold their depth instead of tweening it.
        if (m_ignoreDepth)
        	offscreenLocalPosition.z = transform.localPosition.z; // override depth

        // When animating off-screen the off-screen point is the destination; otherwise it is the
        // starting point.
        if (m_animateOffscreen)
        {
            to = offscreenLocalPosition;
        }
        else
        {
            from = offscreenLocalPosition;
        }



    }
}
