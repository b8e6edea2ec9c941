/*
 * Mirrors a UI object horizontally to match the handedness reported by the nearest
 * HandednessAwareUIRoot parent, and can also mirror the positions of its direct children. The
 * UIRoot property finds that parent lazily, and its setter moves the HandednessChanged
 * subscription from the old root to the new one, so assigning null in OnDestroy unsubscribes. The
 * first sync runs at the end of the first frame, and later changes arrive through the event.
 */
using UnityEngine;
using System.Collections;

public class HandednessSwapIgnore : MonoBehaviour
{
    [SerializeField]
    bool m_swapPositionOfChildren;

    /// <summary>
    /// Starts false, so the object is taken to be in left-handed layout, and the first right-handed
    /// sync flips it.
    /// </summary>
    bool m_isRightHanded;
    HandednessAwareUIRoot m_uiRoot;

    public HandednessAwareUIRoot UIRoot
    {
        get
        {
            if (m_uiRoot != null)
                return m_uiRoot;

            UIRoot = NGUITools.FindInParents<HandednessAwareUIRoot>(gameObject);
            GameUtils.EditorAssert(m_uiRoot != null, "Cannot find UIRoot");

            return m_uiRoot;
        }
        set
        {
            UnregisterEventHandlers(m_uiRoot);
            m_uiRoot = value;
            RegisterEventHandlers(m_uiRoot);
        }
    }

    void Start()
    {
        var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        GameUtils.EditorAssert(spheroApp != null, "Cannot find SpheroApp");

        StartCoroutine(DelayedSwap());
    }

    void OnDestroy()
    {
        UIRoot = null;
    }

    void RegisterEventHandlers(HandednessAwareUIRoot root)
    {
        if (root != null)
            root.HandednessChanged += OnHandednessChanged;
    }

    void UnregisterEventHandlers(HandednessAwareUIRoot root)
    {
        if (root != null)
            root.HandednessChanged -= OnHandednessChanged;
    }
    
    void SyncToRightHandedness(bool rightHanded)
    {
        // Flipping is its own inverse, so it only runs when the state actually changes. Repeated
        // calls with the same value leave the object alone, while a child at x = 30 moves to x =
        // -30 on a real change.
        if (m_isRightHanded != rightHanded)
        {
            var newScale = transform.localScale;
            newScale.x = -newScale.x;
            transform.localScale = newScale;
            
            if (m_swapPositionOfChildren)
            {
                foreach (Transform child in transform)
                {
                    var newPosition = child.localPosition;
                    newPosition.x = -newPosition.x;
                    child.localPosition = newPosition;
                }
            }

            m_isRightHanded = rightHanded;
        }
    }

    void OnHandednessChanged(object sender, SettingsControl.HandednessChangedEventArgs args)
    {
        SyncToRightHandedness(args.IsRightHanded);
    }
      
    //because scene might not be fully set up in start, delay this call to end of frame
    IEnumerator DelayedSwap()
    {
        yield return new WaitForEndOfFrame();

        if (UIRoot != null)
            SyncToRightHandedness(UIRoot.IsRightHanded);
    }
}
