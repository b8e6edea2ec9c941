/*
 * Ends a tutorial when clicked. Awake looks up the controller's own instance of the
 * inspector-assigned tutorial by its Id.
 */
using UnityEngine;

public class CompleteTutorialOnClick : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_editorTutorial;
    [SerializeField]
    private bool _doNotEndTutorialIfPlayedPreviously;

    private TutorialController m_controller;

    public Tutorial Tutorial { get; private set; }

    private void Awake()
    {
        // Cache Controller
        m_controller = TutorialController.Instance;

        // Setup Tutorial
        Tutorial = m_controller.GetTutorial(m_editorTutorial.Id);
    }

    // UI message handler
    private void OnClick()
    {
        // When this flag is set, a tutorial that the controller reports as already viewed is left
        // running; otherwise every click ends it.
        if (_doNotEndTutorialIfPlayedPreviously)
        {
            if (!m_controller.TutorialHasBeenViewed(Tutorial))
            {
                Tutorial.EndTutorial();
            }
        }
        else
        {
            Tutorial.EndTutorial();
        }
    }
}
