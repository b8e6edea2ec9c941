/*
 * Runs one tutorial as an ordered list of pages gated by prerequisites. Initialize registers the
 * prerequisites and prepares the pages. Begin is refused until PrerequisitesMet, then restarts at
 * the first page; NextPage dismisses the shown page and requests the next until it runs past the
 * end. DismissTutorial reports completion or cancellation through OnTutorialEnded. Prerequisite
 * changes are folded into one PrerequisitesMet flag, whose event fires only when that flag
 * actually flips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    #region Public Delegates :
    public delegate void OnTutorialDismissedDelegate(Tutorial tutorial, bool completed);
    public delegate void OnTutorialStartedDelegate(Tutorial tutorial);
    public delegate void OnTutorialShownChangedDelegate(Tutorial tutorial, bool shown);
    public delegate void OnPrerequisiteMetChangedDelegate(bool met);
    #endregion

    #region Public Events :
    public event OnTutorialDismissedDelegate OnTutorialEnded;
    public event OnTutorialStartedDelegate OnTutorialStarted;
    public event OnTutorialShownChangedDelegate OnTutorialShownChanged;
    public event OnPrerequisiteMetChangedDelegate OnPrerequsiteMetChanged;
    #endregion

    #region Member Fields :
    private Localizer m_localizer;
    [SerializeField]
    private string m_title = string.Empty;
    [SerializeField]
    private string m_tutorialId;
    [SerializeField]
    private List<TutorialPage> m_pageList = new List<TutorialPage>();
    [SerializeField]
    private bool m_dontMarkAsComplete;
    [SerializeField]
    private Tutorial[] m_aPrerequisiteTutorials = new Tutorial[0];

    /// <summary>
    /// The value -1 marks that no page is shown; IsActive relies on it, and NextPage's
    /// pre-increment turns it into index 0.
    /// </summary>
    private const int kStartPage = -1;
    private int m_currentPage = kStartPage;
    private List<TutorialPrerequisite> m_prerequisitesList = new List<TutorialPrerequisite>();
    private bool m_prerequisitesMet = false;
    #endregion

    #region Public Properties :
    private Localizer Localizer
    {
        get
        {
            // Takes the default localizer on first use and caches it.
            return m_localizer ?? (m_localizer = Localizer.DefaultLocalizer);
        }
    }
    
    public string Title
    {
        // m_title holds a localization key; TitleKey writes the raw key, and this getter returns
        // its translation.
        get { return Localizer.Localize(m_title); }
    }

    public List<TutorialPage> PageList
    {
        get { return m_pageList; }
    }

    public bool DontMarkAsComplete
    {
        get { return m_dontMarkAsComplete; }
        set { m_dontMarkAsComplete = value; }
    }

    public string Id
    {
        get { return m_tutorialId; }
        set { m_tutorialId = value; }
    }

    public string TitleKey
    {
        set { m_title = value; }
    }
    
    public bool IsActive
    {
        get { return m_currentPage != kStartPage; }
    }

    public bool PrerequisitesMet
    {
        get { return m_prerequisitesMet; }
        private set
        {
            // Assigning the current value does nothing, so listeners see only real transitions.
            if (value != m_prerequisitesMet)
            {
                m_prerequisitesMet = value;

                if (OnPrerequsiteMetChanged != null)
                {
                    OnPrerequsiteMetChanged(m_prerequisitesMet);
                }
            }
        }
    }

    public TutorialController Controller
    {
        get; private set;
    }
    #endregion
    
    #region Public Methods :
    public void Initialize(TutorialController controller)
    {
        InitializePrerequisites(controller);

        m_currentPage = kStartPage;
        foreach (var page in m_pageList)
        {
            page.Initialize(this);
        }
    }

    private void InitializePrerequisites(TutorialController controller)
    {
        // Each tutorial requires that it has not been shown yet, plus that each listed
        // prerequisite tutorial has been shown. The list is therefore never empty after
        // Initialize.
        AddPrerequisite(new TutorialHasNotBeenShown(this, controller));

        foreach (var tutorial in m_aPrerequisiteTutorials)
        {
            AddPrerequisite(new TutorialHasBeenShown(tutorial, controller));
        }
    }

    public void AddPrerequisite(TutorialPrerequisite prerequisite)
    {
        m_prerequisitesList.Add(prerequisite);
        prerequisite.OnPrerequesiteStatusChanged += OnPrerequisiteStatusChanged;

        // Updates the flag incrementally. An unmet new prerequisite forces false at once, while a
        // met one matters only when the flag is false, and then every prerequisite is rechecked.
        // Example: the flag is false, the new one is met and the rest are met too, so the flag
        // becomes true.
        var met = prerequisite.HasBeenMet();
        if (met == PrerequisitesMet)
        {
            return;
        }

        if (!met)
        {
            PrerequisitesMet = false;
        }
        else
        {
            CheckAllPrerequisites();
        }
    }

    public void AddPage(TutorialPage page)
    {
        m_pageList.Add(page);
    }

    public void RemovePage(TutorialPage page)
    {
        m_pageList.Remove(page);
    }

    public bool Begin(TutorialController controller)
    {
        if (!PrerequisitesMet)
        {
            return false;
        }

        Controller = controller;

        // Dismissing before the reset hides a page left over from an earlier run.
        DismissCurrentPage();

        m_currentPage = kStartPage;
        // With no pages, NextPage ends the tutorial at once (index -1 becomes 0, and 0 >= 0).
        // OnTutorialEnded therefore fires before OnTutorialStarted, and Begin still returns true.
        NextPage();

        if (OnTutorialStarted != null)
        {
            OnTutorialStarted(this);
        }

        return true;
    }

    public void NextPage()
    {
        DismissCurrentPage();

        ++m_currentPage;
        // Running past the last page ends the tutorial as completed: with three pages, index 2
        // becomes 3, and 3 >= 3 calls EndTutorial.
        if (m_currentPage >= m_pageList.Count)
        {
            EndTutorial();
        }
        else
        {
            m_pageList[m_currentPage].RequestPage();
        }
    }

    public void TutorialShown(bool shown)
    {
        if (OnTutorialShownChanged != null)
        {
            OnTutorialShownChanged(this, shown);
        }
    }

    public void EndTutorial()
    {
        DismissTutorial(true);
    }

    public void CancelTutorial()
    {
        DismissTutorial(false);
    }

    public TutorialPage GetPage(TutorialPage editorPage)
    {
        return m_pageList.Find((TutorialPage page) =>
        {
            return page == editorPage;
        });
    }
    #endregion

    #region Internal Methods :
    private void DismissTutorial(bool completed)
    {
        DismissCurrentPage();

        // The index is reset before the event, so handlers already see IsActive as false.
        // Controller is cleared only after them, so they can still read it.
        m_currentPage = kStartPage;

        if (OnTutorialEnded != null)
        {
            OnTutorialEnded(this, completed);
        }

        Controller = null;
    }

    private void DismissCurrentPage()
    {
        // The upper bound guards against the index one past the end that NextPage leaves just
        // before ending, and against pages removed in the meantime.
        if (m_currentPage != kStartPage && m_currentPage < m_pageList.Count)
        {
            m_pageList[m_currentPage].DismissPage();
        }
    }

    private void OnPrerequisiteStatusChanged(TutorialPrerequisite prerequisite, bool met)
    {
        if (!met)
        {
            PrerequisitesMet = false;
        }
        else
        {
            CheckAllPrerequisites();
        }
    }

    private void CheckAllPrerequisites()
    {
        if (m_prerequisitesList.Any(prerequisite => { return !prerequisite.HasBeenMet(); }))
        {
            PrerequisitesMet = false;
            return;
        }

        PrerequisitesMet = true;
    }
    #endregion
}
