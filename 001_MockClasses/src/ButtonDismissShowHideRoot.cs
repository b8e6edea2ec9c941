/*
 * On click, hides the serialized ShowHideRoot target, but only while it is shown.
 */
using UnityEngine;

public class ButtonDismissShowHideRoot : MonoBehaviour
{
    [SerializeField]
    private ShowHideRoot m_target;

    void OnClick()
    {
        if (m_target.Shown)
        {
            m_target.Hide();
        }
    }
}
