/*
 * Requests a tutorial from the controller on every level-up event, with no check here for whether
 * it was already viewed. The subscription is made in Start only when the app and its level control
 * exist, and it is removed in OnDestroy.
 */
using UnityEngine;

public class StartTutorialOnLevelUp : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_tutorial;

    private LevelControl m_levelControl;

    private void Start()
    {
        var app = SpheroApp.Instance;
        if (app == null) return;

        m_levelControl = app.LevelControl;

        if (m_levelControl != null)
        {
            m_levelControl.LevelUpEvent += HandleLevelUpEvent;
        }
    }

    private void HandleLevelUpEvent(object sender, LevelEventArgs e)
    {
        TutorialController tc = TutorialController.Instance;
        tc.StartTutorial(m_tutorial);
    }

    private void OnDestroy()
    {
        if (m_levelControl != null)
        {
            m_levelControl.LevelUpEvent -= HandleLevelUpEvent;
        }
    }
}
