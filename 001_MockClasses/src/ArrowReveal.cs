/*
 * Loops a fill-in animation on the required sprite while enabled. Each frame the fill grows by the
 * frame time divided by m_showTime, and once it passes 1 it holds for m_waitTime seconds before
 * dropping back to empty.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISprite))]
public class ArrowReveal : MonoBehaviour
{
    private UISprite m_sprite;
    [SerializeField]
    private float m_showTime = 1f;
    [SerializeField]
    private float m_waitTime = 1f;
    
    // Use this for initialization
    private void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        GameUtils.EditorAssert(m_sprite != null, "Cannot find sliced sprite!");
    }

    private void OnEnable()
    {
        StartCoroutine(AnimateArrow());
    }

    private IEnumerator AnimateArrow()
    {
        m_sprite.fillAmount = 0f;

        while (true)
        {
            // With m_showTime of 1 at 60 frames per second, each frame adds about 0.0167, so a
            // full reveal takes about one second.
            float delta = Time.deltaTime / m_showTime;
            float newFill = m_sprite.fillAmount + delta;
            m_sprite.fillAmount = newFill;
            if (newFill > 1f)
            {
                yield return new WaitForSeconds(m_waitTime);
                m_sprite.fillAmount = 0f;
            }
            else
            {
                yield return null;
            }
        }

    }
}
