/*
 * Swaps a label between two localized texts while the object is pressed. Start shows the released
 * text, and OnPress, which receives true on press and false on release, picks between the two.
 */
using UnityEngine;

public class ChangeTextWhenPressed : MonoBehaviour
{
    [SerializeField]
    private UILabel m_label;
    [SerializeField]
    private string m_pressedText;
    [SerializeField]
    private string m_releasedText;

    private Localizer m_localizer;

    // Use this for initialization
    private void Start()
    {
        m_localizer = Localizer.DefaultLocalizer;
        m_label.text = m_localizer.Localize(m_releasedText);
    }

    private void OnPress(bool pressed)
    {
        var pressedText = m_localizer.Localize(m_pressedText);
        var releasedText = m_localizer.Localize(m_releasedText);
        m_label.text = pressed ? pressedText : releasedText;
    }
}
