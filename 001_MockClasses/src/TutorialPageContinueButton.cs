/*
 * Advances its Page by one text entry on click; Page must be set first.
 */
using UnityEngine;

public class TutorialPageContinueButton : MonoBehaviour
{
    public TutorialPage Page { get; set; }

    private void OnClick()
    {
        Page.ProgressPage();
    }
}
