/*
 * Raises onTripleClick when three clicks arrive with at most 0.25 seconds between consecutive
 * ones. For example, clicks at 1.0, 1.2 and 1.4 seconds count 1, 2 and 3, fire the event and reset
 * the count to 0.
 */
using UnityEngine;

public class TripleClickButton : MonoBehaviour
{
    public delegate void OnTripleClickDelegate();

    public event OnTripleClickDelegate onTripleClick;

    private const float kDefaultClickTimeout = 0.25f;

    private float m_lastClickTime = 0.0f;
    private int m_clickCount = 0;

    private void OnClick()
    {
        float currentTime = Time.time;
        if (currentTime - m_lastClickTime <= kDefaultClickTimeout)
        {
            m_clickCount++;

            if (m_clickCount >= 3)
            {
                if (onTripleClick != null)
                {
                    onTripleClick();
                }

                // After firing, another quick click takes the count from 0 to 1, so a new triple
                // must start over.
                m_clickCount = 0;
            }
        }
        else
        {
            // Assume the first click when time has elapsed
            m_clickCount = 1;
        }

        m_lastClickTime = Time.time;
    }
}
