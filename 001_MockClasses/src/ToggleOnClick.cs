/*
 * Each click flips the IsToggled value of the required UIToggleButton on the same object, which
 * Awake caches.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggleButton))]
public class ToggleOnClick : MonoBehaviour
{
    private UIToggleButton m_toggleButton;

    #region MonoBehaviour Message Handlers

    private void Awake()
    {
        m_toggleButton = GetComponent<UIToggleButton>();
    }

    #endregion

    #region UI Message Handlers

    private void OnClick()
    {
        m_toggleButton.IsToggled = !m_toggleButton.IsToggled;
    }

    #endregion
}
