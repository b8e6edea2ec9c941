/*
 * Advances its tutorial by one page on a press event while the tutorial is active. Awake resolves
 * the tutorial through the controller when one is assigned.
 */
using UnityEngine;

public class ProgressTutorialOnPress : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_editorTutorial;
    public Tutorial Tutorial { get; set; }

    /// <summary>
    /// True advances on press down, false on release.
    /// </summary>
    [SerializeField]
    private bool m_progressOnPress = true;

    private void Awake()
    {
        TutorialController controller = TutorialController.Instance;
        if (m_editorTutorial != null)
        {
            Tutorial = controller.GetTutorial(m_editorTutorial.Id);
        }
    }

    private void OnPress(bool pressed)
    {
        if (pressed == m_progressOnPress && Tutorial.IsActive)
        {
            Tutorial.NextPage();
        }
    }
}
