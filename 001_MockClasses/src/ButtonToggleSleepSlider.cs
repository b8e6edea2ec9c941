/*
 * On click, toggles the linked sleep slider's display and plays the optional sound. Clicks made
 * while the slider is still fading are ignored.
 */
using UnityEngine;

public class ButtonToggleSleepSlider : MonoBehaviour 
{
    [SerializeField]
    private SleepSlider m_slider;

    [SerializeField]
    private AudioClip m_audio;

    private void OnClick()
    {
        if (m_slider == null)
        {
            return;
        }

        if(m_slider.GetFadeState())
        {
            return;
        }

        m_slider.ToggleDisplay();

        if(m_audio != null)
        {
            NGUITools.PlaySound(m_audio);
        }
    }
}
