/*
 * Acts as an activation condition that turns false while a tutorial runs, unless a
 * ShowElementsDuringTutorials on this object or on any ancestor allows that tutorial. Awake caches
 * the tutorial controller. Start gathers those components up the parent chain, applies any
 * tutorial already in progress and then subscribes to tutorial start and end. Every change goes
 * through SetActive, which raises OnActiveChanged only when the value actually flips.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class DisableElementDuringTutorials : MonoBehaviour, IActivatedCondition
{
    private TutorialController m_tutorialController;
    private List<ShowElementsDuringTutorials> m_tutorialList;
    private bool m_shouldBeActive = true;

    public event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

    private void Awake()
    {
        // Cache
        m_tutorialController = TutorialController.Instance;
    }

    private void Start()
    {
        m_tutorialList = FindTutorialsToShowFor();
        if (m_tutorialController.CurrentTutorial != null)
        {
            // Start subscribes only after this point, so a tutorial that was already running would
            // otherwise never be seen.
            HandleTutorialStarted(m_tutorialController.CurrentTutorial);
        }

        RegisterEventHandlers();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_tutorialController == null)
        {
            return;
        }

        m_tutorialController.OnTutorialStarted += HandleTutorialStarted;
        m_tutorialController.OnTutorialEnded += HandleTutorialEnded;
    }

    private void UnregisterEventHandlers()
    {
        if (m_tutorialController == null)
        {
            return;
        }

        m_tutorialController.OnTutorialStarted -= HandleTutorialStarted;
        m_tutorialController.OnTutorialEnded -= HandleTutorialEnded;
    }

    public bool Active()
    {
        return m_shouldBeActive;
    }

    private void SetActive(bool active)
    {
        if (active == m_shouldBeActive)
        {
            return;
        }

        m_shouldBeActive = active;

        if (OnActiveChanged != null)
        {
            OnActiveChanged(this, new ActiveConditionChangedEvent(active));
        }
    }

    public string Name
    {
        get
        {
            return "DisableElementDuringTutorials";
        }
    }

    #region Event Handlers

    private void HandleTutorialStarted(Tutorial tutorial)
    {
        // An empty list makes Any return false, so an element with no such component is inactive
        // during every tutorial.
        SetActive(m_tutorialList.Any(t => t.CanShowDuringTutorial(tutorial)));
    }

    private void HandleTutorialEnded(Tutorial tutorial, bool completed)
    {
        // Becomes active again when no tutorial is current, or when the ended tutorial is still
        // reported as current. If another tutorial has already taken over, the value set by that
        // tutorial's start is kept.
        if ((m_tutorialController.CurrentTutorial == null) ||
            (m_tutorialController.CurrentTutorial == tutorial))
        {
            SetActive(true);
        }
    }

    #endregion

    private List<ShowElementsDuringTutorials> FindTutorialsToShowFor()
    {
        return FindTutorialsToShowFor(
            transform,
            new List<ShowElementsDuringTutorials>()
        );
    }

    private static List<ShowElementsDuringTutorials> FindTutorialsToShowFor(
        Transform trans,
        List<ShowElementsDuringTutorials> orgList
    )
    {
        if (trans == null)
        {
            return orgList;
        }

        // Collects from this transform first and then from each parent in turn, all into the one
        // list; the root's null parent ends the recursion.
        orgList.AddRange(trans.GetComponents<ShowElementsDuringTutorials>());
        return FindTutorialsToShowFor(trans.parent, orgList);
    }
}
