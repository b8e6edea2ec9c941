/*
 * Mirrors this object's local Y scale to follow the handedness of the assigned
 * HandednessAwareUIRoot. Start subscribes to the root's HandednessChanged event and applies the
 * root's current value, each event applies the new value, and OnDestroy unsubscribes. Right-handed
 * leaves Y negative and left-handed leaves it positive.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class FlipYOnHandenessSwap : MonoBehaviour
    {
        [SerializeField]
        private HandednessAwareUIRoot m_uiRoot;

        // Use this for initialization
        void Start()
        {
            // m_uiRoot must be assigned in the inspector, because Start dereferences it without a
            // null check.
            RegisterEventHandlers(m_uiRoot);
            SwapScaleForHandedness(m_uiRoot.IsRightHanded);
        }

        private void RegisterEventHandlers(HandednessAwareUIRoot uiRoot)
        {
            uiRoot.HandednessChanged += UIRoot_HandednessChanged;
        }

        private void UnregisterEventHandlers(HandednessAwareUIRoot uiRoot)
        {
            uiRoot.HandednessChanged -= UIRoot_HandednessChanged;
        }

        private void UIRoot_HandednessChanged(object sender, SettingsControl.HandednessChangedEventArgs e)
        {
            SwapScaleForHandedness(e.IsRightHanded);
        }

        private void SwapScaleForHandedness(bool rightHanded)
        {
            Vector3 pos = gameObject.transform.localScale;
            // Flips only when the sign is wrong for the wanted side, so repeated calls change
            // nothing. For example, right-handed with y = 2 becomes -2, and a second call leaves
            // -2. A y of 0 is never changed.
            if ((rightHanded && pos.y > 0) || (!rightHanded && pos.y < 0))
            {
                pos.y = -pos.y;
                gameObject.transform.localScale = pos;
            }
        }

        void OnDestroy()
        {
            if (m_uiRoot != null)
            {
                UnregisterEventHandlers(m_uiRoot);
            }
        }
    }
}
