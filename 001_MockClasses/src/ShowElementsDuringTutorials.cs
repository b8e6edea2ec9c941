/*
 * Answers whether UI elements may be shown during a given tutorial, either for all tutorials or
 * for a listed set. AddToGameObject lets code attach and configure it at runtime.
 */
using System.Linq;
using UnityEngine;

public class ShowElementsDuringTutorials : MonoBehaviour
{
    [SerializeField]
    private bool m_showDuringAllTutorials;

    [SerializeField]
    private Tutorial[] m_aTutorialsToShowFor;

    public static ShowElementsDuringTutorials AddToGameObject(GameObject go, bool showDuringAllTutorials, Tutorial[] tutorialsToShowFor)
    {
        var c = go.AddComponent<ShowElementsDuringTutorials>();
        c.m_showDuringAllTutorials = showDuringAllTutorials;
        // Copies the array, so later edits to the caller's array do not change this list. A null
        // argument throws here.
        c.m_aTutorialsToShowFor = tutorialsToShowFor.Clone() as Tutorial[];
        return c;
    }

    public bool CanShowDuringTutorial(Tutorial tutorial)
    {
        // Contains uses the default equality for Tutorial, not a comparison by Id.
        return m_showDuringAllTutorials || m_aTutorialsToShowFor.Contains(tutorial);
    }
}
