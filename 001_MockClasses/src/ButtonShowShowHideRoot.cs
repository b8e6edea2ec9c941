/*
 * On click, shows the serialized ShowHideRoot target only when it is not already shown.
 */
using UnityEngine;

public class ButtonShowShowHideRoot : MonoBehaviour {

    [SerializeField]
    private ShowHideRoot m_target;

    void OnClick()
    {
        if (!m_target.Shown)
        {
            m_target.Show();
        }
    }
}
