using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// This component contains scripts relating to the main ui animation of a menu element.
/// This includes reporting any change in configuration of the scale of a sprite due to 
/// animation.
/// </summary> 
public class AnimationElement : MonoBehaviour
{
    /// <summary>
    /// Constant storing initial scalar.
    /// </summary>
    private const float kStartingScale = 0.001f;

    /// <summary>
    /// Constant storing initial scale as a Vector3.
    /// </summary> 
    private static readonly Vector3 kStartingScaleVec = new Vector3(kStartingScale, kStartingScale, kStartingScale);

    /// <summary>
    /// Animation Group Index.
    /// </summary> 
    [SerializeField]
    private int m_animationGroup;

    /// <summary>
    /// Configurable public accessor for m_animationGroup
    /// </summary> 
    public int AnimationGroup
    {
        get { return m_animationGroup; }
        set { m_animationGroup = value; }
    }

    /// <summary>
    /// Internal TweenScale component.
    /// </summary> 
    private TweenScale m_scale;

    /// <summary>
    /// Internal AnimationController component.
    /// </summary> 
    private AnimationController m_controller;

    /// <summary>
    /// Internal UIStateRoot component.
    /// </summary>
    private UIStateRoot m_root;

    /// <summary>
    /// Reference to an AnimateOutNotifier component.
    /// </summary>
    private ChildrenShouldAnimateOutNotifier m_animateOutNotifier;

    /// <summary>
    /// Target scale of Animate In Tweener.
    /// </summary>
    private Vector3 m_targetScale;
    
    /// <summary>
    /// When the UI is animating in, we want to prevent the user from 
    /// touching certain elements such as buttons until the animation
    /// is complete.
    /// </summary> 
    private DisableDuringAnimation[] m_disabledElements;
    private DisableDuringAnimation[] DisabledElements
    {
        get
        {
            if (m_disabledElements == null)
            {
                // Built once, on first read. Every child ConditionalActivation, inactive ones
                // included, gets a DisableDuringAnimation added or reused, so later animations
                // reuse the same array.
                m_disabledElements = GetComponentsInChildren<ConditionalActivation>(true).
                    Select(DisableDuringAnimation.AddToConditionalActivation).
                    ToArray();
            }
            return m_disabledElements;
        }
    }

    /// <summary>
    /// In certain cases, we do not want an element's children
    /// to block input when they're animating, since we want
    /// to navigate.
    /// For example, the Level Thumbnails should be tappable
    /// when animating in.
    /// </summary>
    [SerializeField]
    private bool m_dontDisableDuringAnimation;
    public bool DontDisableDuringAnimation
    {
        get
        {
            return m_dontDisableDuringAnimation;
        }
        set
        {
            m_dontDisableDuringAnimation = value;
        }
    }
    
    /// <summary>
    /// Awake message.
    /// </summary> 
    private void Awake()
    {
        // Looked up in Awake so Start and OnDestroy can register and unregister against the same
        // instances.
        m_root = NGUITools.FindInParents<UIStateRoot>(gameObject);
        // The authored scale is captured before any tween shrinks it, so it stays the animate-in
        // target. Reading it after StartAnimatingIn would capture the tiny starting scale instead.
        m_targetScale = transform.localScale;
        m_animateOutNotifier = NGUITools.FindInParents<ChildrenShouldAnimateOutNotifier>(gameObject);
    }

    /// <summary>
    /// Start message.
    /// </summary>
    private void Start()
    {
        // Handlers are only registered when the controller exists. OnDestroy checks the same
        // field, so registration and removal stay paired.
        m_controller = LazySingletonBehaviour<AnimationController>.Instance;
        if (m_controller != null)
        {
            // Animate-in starts here, after every Awake has run, so the target scale recorded in
            // Awake is already set.
            StartAnimatingIn(m_controller);
            RegisterAnimationControllerHandlers(m_controller);
        }

        if (m_root != null)
        {
            RegisterUIRootHandlers(m_root);
        }

        if (m_animateOutNotifier != null)
        {
            m_animateOutNotifier.OnAnimateOutNotification += HandleAnimateOutNotification;
        }
    }

    /// <summary>
    /// OnDestroy message.
    /// </summary>
    private void OnDestroy()
    {
        if (m_controller != null)
        {
            UnregisterAnimationControllerHandlers(m_controller);
        }

        if (m_root != null)
        {
            UnregisterUIRootHandlers(m_root);
        }

        if (m_animateOutNotifier != null)
        {
            m_animateOutNotifier.OnAnimateOutNotification -= HandleAnimateOutNotification;
        }
    }

    /// <summary>
    /// Registers any handlers related to AnimationController event listeners.
    /// </summary>
    private void RegisterAnimationControllerHandlers(AnimationController controller)
    {
        controller.OnLevelChanging += OnLevelWillLoad;
    }

    /// <summary>
    /// Unregisters any handlers related to AnimationController event listeners.
    /// </summary>
    private void UnregisterAnimationControllerHandlers(AnimationController controller)
    {
        controller.OnLevelChanging -= OnLevelWillLoad;
    }

    /// <summary>
    /// Registers any handlers related to UIStateRoot event listeners.
    /// </summary>
    private void RegisterUIRootHandlers(UIStateRoot root)
    {
        root.OnRootWillSelfDestruct += OnRootWillSelfDestruct;
    }

    /// <summary>
    /// Unregisters any handlers related to UIStateRoot event listeners.
    /// </summary>
    private void UnregisterUIRootHandlers(UIStateRoot root)
    {
        root.OnRootWillSelfDestruct -= OnRootWillSelfDestruct;
    }

    /// <summary>
    /// Starts an animate in animation. Stops any current animation on the element.
    /// </summary>
    /// <param name="controller">AnimationController instance that controls animations.</param>
    private void StartAnimatingIn(AnimationController controller)
    {
        // A missing configuration for the group index skips the whole animation. The element then
        // keeps its authored scale and no flashes or input blocking happen.
        AnimationController.Configuration config = controller.GetConfiguration(m_animationGroup);
        if (config == null)
        {
            DebugLogManager.LogWarning("index " + m_animationGroup + " invalid in " + name, DebugLogManager.Category.UI);
            return;
        }

        // A running tween is reset before the new one starts, so an interrupted animation does not
        // carry its progress into this one.
        if (m_scale != null)
        {
            m_scale.ResetToBeginning();
        }

        // Snapping to the near-zero scale first avoids a one-frame flash at full size during the
        // tween delay. The scale is 0.001 rather than 0 so the transform is never degenerate.
        transform.localScale = kStartingScaleVec;
        m_scale = TweenScale.Begin(gameObject, config.ScaleDuration, m_targetScale);
        // TweenScale.Begin takes its start from the current scale. The start is set explicitly so
        // repeated calls always grow from the same near-zero value.
        m_scale.from = kStartingScaleVec;
        m_scale.delay = config.ScaleDelay;
        m_scale.method = UITweener.Method.EaseInOut;

        ConfigureColorizableFlashes(config);
        DisableElementsForAnimation(controller);
    }

    /// <summary>
    /// Disable all elements that we explictly know should not be interacted with during animations.
    /// </summary>
    /// <param name="controller">AnimationController that has configurations on how long to disable buttons.</param>
    private void DisableElementsForAnimation(AnimationController controller)
    {
        // When the opt-out flag is set, children stay tappable while animating.
        if (m_dontDisableDuringAnimation || DisabledElements == null)
        {
            return;
        }

        foreach (var element in DisabledElements)
        {
            element.AnimationStarted(controller.DelayBeforeLevelLoad);
        }
    }

    /// <summary>
    /// Configures the FlashColorColorizable script for any Colorizables, allowing us to animate
    /// in menus with colorized backgrounds.
    /// Only flash if the element has a palette, otherwise you'll end up with a white region.
    /// </summary>
    private void ConfigureColorizableFlashes(AnimationController.Configuration config)
    {
        // Only active children are found here, because of the default argument. A new
        // FlashColorColorizable is added on every animate-in, so repeated calls stack components
        // on the same child.
        Colorizable[] colorizableChildren = GetComponentsInChildren<Colorizable>();
        foreach (Colorizable child in colorizableChildren)
        {
            // Elements without a palette are skipped, because flashing them would leave a white
            // region.
            if (child.GetComponent<PaletteElementBase>() != null)
            {
                FlashColorColorizable flash = child.gameObject.AddComponent<FlashColorColorizable>();
                flash.Delay = config.FlashDelay;
                flash.ShowDuration = config.FlashInDuration;
                flash.HideDuration = config.FlashOutDuration;
            }
        }
    }

    /// <summary>
    /// Starts an animate out animation. Stops any current animation on the element.
    /// </summary>
    /// <param name="controller">AnimationController instance that controls animations.</param>
    private void StartAnimatingOut(AnimationController controller)
    {
        AnimationController.Configuration config = controller.GetConfiguration(m_animationGroup);
        if (config == null)
        {
            DebugLogManager.LogWarning("config of " + m_animationGroup + " invalid in " + name, DebugLogManager.Category.UI);
            return;
        }

        // The element shrinks back to the starting scale using the same duration and delay as
        // animate-in.
        m_scale = TweenScale.Begin(gameObject, config.ScaleDuration, kStartingScaleVec);
        m_scale.delay = config.ScaleDelay;
        m_scale.method = UITweener.Method.EaseInOut;

        DisableElementsForAnimation(controller);
    }

    /// <summary>
    /// Delegate method that's fired when the AnimationController notifies us that
    /// our level will be changing soon.
    /// </summary>
    /// <param name="levelName">Name of the level used to load next.</param>
    private void OnLevelWillLoad(string levelName)
    {
        if (m_controller != null)
        {
            StartAnimatingOut(m_controller);
        }
    }

    /// <summary>
    /// Delegate method that is fired when our UIStateRoot containing element notifies us that it will be destroyed.
    /// </summary>
    /// <param name="newstate">New state the UIStateRoot will be in.</param>
    /// <param name="oldstate">Old state the UIStateRoot was in.</param>
    /// <param name="delay">Delay in seconds until the element should be freed.</param>
    private void OnRootWillSelfDestruct(UIStateManager.States newstate, UIStateManager.States oldstate, float delay)
    {
        if (m_controller != null)
        {
            StartAnimatingOut(m_controller);
        }
    }

    /// <summary>
    /// Response to animate out notification.
    /// </summary>
    private void HandleAnimateOutNotification()
    {
        // Unlike the other handlers, this call has no null check on the controller.
        StartAnimatingOut(m_controller);
    }
}
