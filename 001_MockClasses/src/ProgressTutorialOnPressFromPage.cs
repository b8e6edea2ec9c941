/*
 * Advances the owning tutorial of a given page on a press event, but only while that page is
 * displayed; m_progessOnPress chooses press down or release.
 */
using UnityEngine;

public class ProgressTutorialOnPressFromPage : MonoBehaviour
{
    [SerializeField]
    private TutorialPage m_editorPage;
    public TutorialPage Page { get; private set; }

    [SerializeField]
    private bool m_progessOnPress = true;

    private void Awake()
    {
        TutorialController controller = TutorialController.Instance;
        Page = controller.GetPage(m_editorPage);
    }

    private void OnPress(bool pressed)
    {
        if (m_progessOnPress == pressed && Page.IsDisplayed)
        {
            Page.Tutorial.NextPage();
        }
    }
}
