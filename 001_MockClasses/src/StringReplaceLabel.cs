/*
 * Treats the label's text, as found in Awake, as a composite format string, fills it through
 * String.Format and can uppercase the result.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UILabel))]
public class StringReplaceLabel : MonoBehaviour
{
    [SerializeField]
    private bool m_uppercase;

    private UILabel m_label;
    private String m_baseText;

    #region Properties

    public UILabel Label
    {
        get
        {
            return m_label;
        }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        m_label = GetComponent<UILabel>();
        GameUtils.EditorAssert(m_label != null, "m_label was null in " + name);
        m_baseText = m_label.text;
    }

    #endregion

    #region Public Methods

    public void SetValue<T>(T value)
    {
        // For a base text of "Score: {0}" and a value of 12, the label shows "Score: 12". The
        // template itself is never overwritten, so repeated calls and calls made after Clear all
        // start from it.
        m_label.text = String.Format(m_baseText, value);
        if (m_uppercase)
        {
            m_label.text = m_label.text.ToUpper();
        }
    }

    public void Clear()
    {
        m_label.text = String.Empty;
    }

    public void SetValue(params object[] values)
    {
        m_label.text = String.Format(m_baseText, values);
        if (m_uppercase)
        {
            m_label.text = m_label.text.ToUpper();
        }
    }

    #endregion
}
