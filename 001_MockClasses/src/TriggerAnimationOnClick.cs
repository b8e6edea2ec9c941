/*
 * Fires the named trigger on the assigned Animator on each click. Awake hashes the trigger name
 * once, so clicks skip the string lookup.
 */
using UnityEngine;

public class TriggerAnimationOnClick : MonoBehaviour
{
    [SerializeField] private string m_trigger;
    private int m_triggerHash;
    [SerializeField] private Animator m_character;

    #region Unity Events
    private void Awake()
    {
        m_triggerHash = Animator.StringToHash(m_trigger);
    }
    #endregion

    #region UI Events
    private void OnClick()
    {
        m_character.SetTrigger(m_triggerHash);
    }
    #endregion
    
}
