using UnityEngine;

public class CancelTutorialOnClick : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_editorTutorial;

    private Tutorial m_tutorial;
    private TutorialController m_tutorialController;

    // Use this for initialization
    private void Start()
    {
        m_tutorialController = TutorialController.Instance;

        if (m_tutorialController == null)
        {
            return;
        }

        // Resolves the serialized tutorial asset to the controller's instance by Id, so it can be
        // compared with CurrentTutorial.
        m_tutorial = m_tutorialController.GetTutorial(m_editorTutorial.Id);
    }

    // Message handler for UIButton's on click.
    private void OnClick()
    {
        if (m_tutorial == null || m_tutorialController == null)
        {
            return;
        }

        // Only treat this as cancelable if its the current tutorial
        if (m_tutorialController.CurrentTutorial != m_tutorial)
        {
            return;
        }

        m_tutorialController.StopCurrentTutorial();
    }
}
