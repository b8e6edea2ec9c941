/*
 * Mirrors an NGUI UIAnchor for handedness. When the wanted handedness differs from the last one
 * applied, it swaps the anchor side through HandednessAwareUIRoot.SwapSide and negates the X local
 * scale. The UIRoot property moves the HandednessChanged subscription whenever it is assigned.
 * Start looks for a root in the parents if none is set, adds swap helpers to child labels, and
 * applies the root's current handedness. Setting UIRoot to null in OnDestroy is what unsubscribes.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIAnchor))]
public class HandednessAwareUIAnchor : MonoBehaviour
{
    /// <summary>
    /// Holds the handedness last applied. It starts false, meaning the layout is taken as
    /// left-handed, so a right-handed root causes one swap in Start.
    /// </summary>
    private bool m_swappedForRightHanded = false;
    
    private UIAnchor m_anchor;

    [SerializeField] 
    private bool m_ignoreSwap;

    private HandednessAwareUIRoot m_uiRoot;
    public HandednessAwareUIRoot UIRoot
    {
        get { return m_uiRoot; }
        // Unsubscribes from the old root before subscribing to the new one, so reassigning never
        // leaves a double subscription. A null root is skipped by both helpers.
        set
        {
            UnregisterEventHandlers(m_uiRoot);
            m_uiRoot = value;
            RegisterEventHandlers(m_uiRoot);
        }
    }

    void Awake()
    {
        m_anchor = GetComponent<UIAnchor>();
        GameUtils.EditorAssert(m_anchor != null, "Cannot find Anchor");
    }

    void Start()
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");

        if (UIRoot == null)
        {
            // The search runs only when nothing assigned a root before Start.
            // HandednessAwareUIRoot.ConfigureChildren, for example, sets UIRoot right after
            // AddComponent.
            UIRoot = NGUITools.FindInParents<HandednessAwareUIRoot>(gameObject);
            GameUtils.EditorAssert(UIRoot != null, "Cannot find UIRoot!");
        }
        
        ConfigureChildren();

        SetRightHanded(UIRoot.IsRightHanded);
    }

    void OnDestroy()
    {
        UIRoot = null;
    }

    private void RegisterEventHandlers(HandednessAwareUIRoot root)
    {
        if (root != null)
        {
            root.HandednessChanged += OnHandednessChanged;
        }
    }

    private void UnregisterEventHandlers(HandednessAwareUIRoot root)
    {
        if (root != null)
        {
            root.HandednessChanged -= OnHandednessChanged;
        }
    }

    private void ConfigureChildren()
    {
        if (!m_ignoreSwap)
        {
            // Passing true includes inactive labels as well.
            UILabel[] labels = GetComponentsInChildren<UILabel>(true);

            foreach (UILabel label in labels)
            {
                if (label.GetComponent<HandednessSwapIgnore>() == null)
                {
                    // Only add the swap ignore component if there is no existing ignore component in the object or any of its parents
                    if (NGUITools.FindInParents<HandednessSwapIgnore>(label.gameObject) == null)
                    {
                        HandednessSwapIgnore ignore = label.gameObject.AddComponent<HandednessSwapIgnore>();
                        ignore.UIRoot = this.UIRoot;
                    }
                }

                // The alignment helper is added to every label that lacks one, whatever the
                // outcome of the ignore checks above.
                if (label.GetComponent<HandednessSwapUILabelAlign>() == null)
                {
                    HandednessSwapUILabelAlign align = label.gameObject.AddComponent<HandednessSwapUILabelAlign>();
                    align.UIRoot = this.UIRoot;
                }
            }
        }
    }

    private void SetRightHanded(bool rightHanded)
    {
        if (m_ignoreSwap)
        {
            return;
        }

        // Example: with the flag false and rightHanded true, a Left side becomes Right, scale x of
        // 1 becomes -1, and the flag becomes true. A second call with true does nothing.
        if (rightHanded != m_swappedForRightHanded)
        {
            // SwapSide toggles the side, so the result is correct only while the flag matches the
            // anchor's real state.
            m_anchor.side = HandednessAwareUIRoot.SwapSide(m_anchor.side);

            SetScaleForRightHandedness(rightHanded);

            m_swappedForRightHanded = rightHanded;
        }
    }
    
    private void SetScaleForRightHandedness(bool rightHanded)
    {
        Vector3 pos = gameObject.transform.localScale;

        // Only invert the sprite if we aren't in a state that matches (RightHanded and negative, LeftHanded and positive)
        if ((rightHanded && pos.x > 0) || (!rightHanded && pos.x < 0))
        {
            pos.x = -pos.x;
            transform.localScale = pos;
        }
    }

    private void OnHandednessChanged(object sender, SettingsControl.HandednessChangedEventArgs args)
    {
        SetRightHanded(args.IsRightHanded);
    }

    private IEnumerator DelayedSwap()
    {
        yield return new WaitForEndOfFrame();
        SetRightHanded(UIRoot.IsRightHanded);
    }
}
