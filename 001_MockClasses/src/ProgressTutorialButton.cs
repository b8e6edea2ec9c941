/*
 * Advances its tutorial by one page on click, but only while that tutorial is active; Awake swaps
 * the serialized tutorial for the controller's instance.
 */
using UnityEngine;

public class ProgressTutorialButton : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_editorTutorial;
    public Tutorial Tutorial { get; set; }

    private void Awake()
	{
		TutorialController controller = TutorialController.Instance;
		if (m_editorTutorial != null)
		{
			Tutorial = controller.GetTutorial(m_editorTutorial.Id);
		}
	}

    private void OnClick()
    {
        if (Tutorial.IsActive)
        {
            Tutorial.NextPage();
        }
    }
}
