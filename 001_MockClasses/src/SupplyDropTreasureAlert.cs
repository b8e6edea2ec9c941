/*
 * A popup that stores a treasure and plays an optional show tween. After m_alertDuration seconds
 * it plays an optional hide tween. It destroys its own GameObject when that tween finishes, or
 * immediately if there is no hide tween.
 */
using System.Collections;
using UnityEngine;

public class SupplyDropTreasureAlert : MonoBehaviour {

    [SerializeField]
    private float m_alertDuration;

    [SerializeField]
    private UITweener m_showAnimation;
    [SerializeField]
    private UITweener m_hideAnimation;

    public SupplyDropTreasure Treasure { get; private set; }

    public void ShowForTreasure(SupplyDropTreasure treasure) {
        // Treasure is set before anything else so child components, such as the name label, can
        // read it when their Start runs.
        Treasure = treasure;

        if (m_showAnimation != null) {
            m_showAnimation.PlayForward();
        }
        StartCoroutine(DismissAfterDelay());
    }

    private IEnumerator DismissAfterDelay() {
        yield return new WaitForSeconds(m_alertDuration);

        if (m_hideAnimation != null) {
            // The destroy handler is attached before the tween plays, so the finish callback
            // cannot be missed.
            EventDelegate.Add(m_hideAnimation.onFinished, HandleHideComplete);
            m_hideAnimation.PlayForward();
        } else {
            HandleHideComplete();
        }
    }

    private void HandleHideComplete() {
        Destroy(gameObject);
    }
}
