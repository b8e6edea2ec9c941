/*
 * On Start, cancels whichever tutorial is currently running if a tutorial controller exists, and
 * otherwise does nothing.
 */
using UnityEngine;

public class CancelCurrentTutorialOnStart : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        var tutorialController = TutorialController.Instance;
        if (tutorialController != null && tutorialController.CurrentTutorial != null)
        {
            tutorialController.CurrentTutorial.CancelTutorial();
        }
    }
}
