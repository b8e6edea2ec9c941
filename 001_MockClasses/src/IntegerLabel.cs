/*
 * Treats the label's authored text as a format string and fills in an integer, so authored text
 * "Level {0}" with SetValue(3) shows "Level 3". Awake captures the text before SetValue(0)
 * overwrites it.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class IntegerLabel : MonoBehaviour
{
    private UILabel m_label;
    private string m_baseText;

    void Awake()
    {
        m_label = GetComponent<UILabel>();
        
        GameUtils.EditorAssert( m_label != null, "m_label was null in " + name );
        m_baseText = m_label.text;
        SetValue( 0 );
    }

    public void SetValue(int value)
    {
        m_label.text = string.Format( m_baseText, value );
    }
}
