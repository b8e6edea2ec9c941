/*
 * Advances the tutorial that owns a given page on click, but only while that page is displayed;
 * Awake resolves the page through the controller.
 */
using UnityEngine;

public class ProgressTutorialFromPage : MonoBehaviour
{
    [SerializeField]
    private TutorialPage m_page;
    public TutorialPage Page { get; private set; }

    private void Awake()
    {
        TutorialController controller = TutorialController.Instance;
        Page = controller.GetPage(m_page);
    }

    private void OnClick()
    {
        if (Page.IsDisplayed)
        {
            Page.Tutorial.NextPage();
        }
    }
}
