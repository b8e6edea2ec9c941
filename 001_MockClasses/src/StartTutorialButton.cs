/*
 * Starts a tutorial from a UI event, after a configured delay. StartAction decides which event
 * triggers it: OnClick reacts only to Click, while OnPress reacts to PressDown on press and
 * PressUp on release.
 */
using UnityEngine;

public class StartTutorialButton : MonoBehaviour
{
    public enum StartAction
    {
        Click,
        PressDown,
        PressUp
    }

    [SerializeField]
    private Tutorial m_tutorial;
    public Tutorial Tutorial { get { return m_tutorial; } set { m_tutorial = value; } }

    [SerializeField]
    private float m_delay;

    [SerializeField]
    private StartAction m_startAction = StartAction.Click;
    public StartAction StartActionProperty { get { return m_startAction; } set { m_startAction = value; } }

    private void OnClick()
    {
        if (m_startAction == StartAction.Click)
        {
            StartTutorial();
        }
    }

    /// <summary>
    /// Click, and any value not listed, falls through the switch and does nothing here.
    /// </summary>
    private void OnPress(bool pressed)
    {
        switch (m_startAction)
        {
            case StartAction.PressDown:
                if (pressed)
                {
                    StartTutorial();
                }
                break;

            case StartAction.PressUp:
                if (!pressed)
                {
                    StartTutorial();
                }
                break;
        }
    }

    private void StartTutorial()
    {
        // The delay is handed to the controller, which schedules the start.
        TutorialController.Instance.StartTutorialAfterDelay (m_tutorial, m_delay);
    }
}
