/*
 * TutorialPage.Initialize calls Initialize on each of these attached to the page.
 */
using UnityEngine;

public abstract class TutorialPageAction : MonoBehaviour
{
    public abstract void Initialize(TutorialPage page);
}
