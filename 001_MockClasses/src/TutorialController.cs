/*
 * Lazily created singleton that owns the tutorial list and decides which tutorial may run.
 * StartTutorial runs every registered start condition, all of which must accept the id, then calls
 * Begin on the matching tutorial and records it as CurrentTutorial. Each tutorial's
 * OnTutorialEnded comes back through OnTutorialEndedHandler, which marks completed tutorials
 * viewed in PlayerPrefs, clears the current slot and forwards the event. Other components add or
 * remove conditions at runtime, and the built-in condition allows only one tutorial at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    private const string kTutorialViewedKey = "Tutorial::{0}::Viewed";
    public const string kResourcePath = "TutorialController";

    private static TutorialController s_instance;

    public static TutorialController Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as missing, so a new
            // one is loaded from the Resources prefab.
            if (s_instance != null)
            {
                return s_instance;
            }

            var prefabControler = Resources.Load(kResourcePath, typeof(TutorialController)) as TutorialController;

            s_instance = Instantiate(prefabControler) as TutorialController;
            GameUtils.EditorAssert(s_instance != null, "Cannot find TutorialController at " + TutorialController.kResourcePath);

            return s_instance;
        }
    }

    public event Tutorial.OnTutorialDismissedDelegate OnTutorialEnded;
    public event Tutorial.OnTutorialStartedDelegate OnTutorialStarted;

    [SerializeField]
    private List<Tutorial> m_tutorialList;

    [SerializeField]
    private TutorialBubble m_bubble;

    private Tutorial m_currentTutorial;

    private List<Func<string, bool>> m_tutorialStartConditions = new List<Func<string, bool>>();

    public List<Tutorial> TutorialList
    {
        get { return m_tutorialList; }
    }

    public Tutorial CurrentTutorial
    {
        get { return m_currentTutorial; }
        private set
        {
            // Replacing an active tutorial ends it first through EndTutorial, which reports
            // completed as true. The end event re-enters this setter through
            // OnTutorialEndedHandler, but by then the tutorial is already inactive. So
            // StopCurrentTutorial also counts a stopped tutorial as completed and marks it viewed.
            if(m_currentTutorial != null && m_currentTutorial.IsActive)
            {
                m_currentTutorial.EndTutorial();
            }

            m_currentTutorial = value;
        }
    }

    private void Awake()
    {
        foreach (var tutorial in m_tutorialList)
        {
            tutorial.Initialize(this);
            tutorial.OnTutorialEnded += OnTutorialEndedHandler;
        }

        // Kept across scene loads, so the singleton and its registered conditions outlive each
        // scene.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        AddTutorialStartCondition(StartConditionNoTutorialActive);
    }

    private void OnDestroy()
    {
        foreach (var tutorial in m_tutorialList)
        {
            tutorial.OnTutorialEnded -= OnTutorialEndedHandler;
        }
    }

    public bool StartTutorial(Tutorial tutorial)
    {
        DebugLogManager.LogInfo("Starting " + tutorial.Id, DebugSubsystem.Tutorials);
        return StartTutorial(tutorial.Id);
    }

    public void StartTutorialAfterDelay(Tutorial tutorial, float delay)
    {
        StartCoroutine(DelayedTutorialLaunch(tutorial, delay));
    }

    private IEnumerator DelayedTutorialLaunch(Tutorial tutorial, float delay)
    {
        if (delay >0.0f)
        {
            // A delay of zero or less skips the wait but still starts through the coroutine. The
            // coroutine stops with this object if its GameObject is deactivated or destroyed
            // first.
            yield return new WaitForSeconds(delay);
        }

        DebugLogManager.LogInfo("Starting " + tutorial.Id, DebugSubsystem.Tutorials);
        StartTutorial(tutorial);
    }

    public bool StartTutorial(string tutorialId)
    {
        return CanStartTutorial(tutorialId) && DoStartTutorial(tutorialId);
    }

    public void AddTutorialStartCondition(Func<string, bool> condition)
    {
        m_tutorialStartConditions.Add(condition);
    }

    public void RemoveTutorialStartCondition(Func<string, bool> condition)
    {
        m_tutorialStartConditions.Remove(condition);
    }

    private bool CanStartTutorial(string tutorialId)
    {
        // An empty list allows every id. Otherwise evaluation stops at the first condition that
        // returns false, so later conditions are not called.
        return m_tutorialStartConditions.All(x => x(tutorialId));
    }

    private bool DoStartTutorial(string tutorialId)
    {
        var tutorial = GetTutorial(tutorialId);
        if (tutorial != null)
        {
            // Begin refuses when prerequisites are unmet, leaving CurrentTutorial unchanged.
            var isSuccess = tutorial.Begin(this);

            if (!isSuccess)
            {
                return false;
            }

            CurrentTutorial = tutorial;

            if (OnTutorialStarted != null)
            {
                OnTutorialStarted(tutorial);
            }

            return true;
        }

        DebugLogManager.LogInfo("Failed to find " + tutorialId, DebugSubsystem.Tutorials);
        return false;
    }

    public void StopCurrentTutorial()
    {
        CurrentTutorial = null;
    }

    private bool StartConditionNoTutorialActive(string tutorialId)
    {
        if (CurrentTutorial == null)
        {
            return true;
        }

        DebugLogManager.LogInfo(
            "Failed to start " + tutorialId + " because " + CurrentTutorial.Id + " is still running",
            DebugSubsystem.Tutorials
        );

        return false;
    }

    public Tutorial GetTutorial(string tutorialId)
    {
        if (string.IsNullOrEmpty(tutorialId))
        {
            return null;
        }

        // Returns the first tutorial with a matching Id, or null when none matches.
        return m_tutorialList.Find((Tutorial tutorial) =>
        {
            return tutorial.Id == tutorialId;
        });
    }

    public bool HasTutorial(Tutorial tutorial)
    {
        return m_tutorialList.Contains(tutorial);
    }

    public void AddTutorial(Tutorial tutorial)
    {
        m_tutorialList.Add(tutorial);
        tutorial.Initialize(this);

        tutorial.OnTutorialEnded += OnTutorialEndedHandler;
    }

    public void AddTutorial(Tutorial tutorial, int index)
    {
        // Replaces the entry at index rather than inserting, and an index outside the list throws.
        m_tutorialList[index] = tutorial;
        tutorial.Initialize(this);

        tutorial.OnTutorialEnded += OnTutorialEndedHandler;
    }

    public TutorialBubble ShowBubbleOnTarget(TutorialTarget target)
    {
        // Each call creates a new bubble, which the caller removes with TutorialBubble.Dismiss.
        var bubble = Instantiate(m_bubble) as TutorialBubble;

        if (bubble != null)
        {
            bubble.ConfigureWithAnchor(target);
        }

        return bubble;
    }

    private void OnTutorialEndedHandler(Tutorial tutorial, bool completed)
    {
        if (tutorial == null)
        {
            return;
        }

        if (completed)
        {
            MarkTutorialAsViewed(tutorial, true);
        }

        if (CurrentTutorial == tutorial)
        {
            CurrentTutorial = null;
        }

        if (OnTutorialEnded != null)
        {
            OnTutorialEnded(tutorial, completed);
        }
    }

    public void MarkAlltutorialsAsComplete()
    {
        // Every listed tutorial is marked viewed and reported as ended with completed true,
        // whether or not it ran.
        foreach (var tutorial in m_tutorialList)
        {
            MarkTutorialAsViewed(tutorial, true);
            if (OnTutorialEnded != null)
            {
                OnTutorialEnded(tutorial, true);
            }
        }
    }

    private string GenerateTutorialViewedKey(Tutorial tutorial)
    {
        // The key is formatted from the Tutorial object itself, through its ToString, not from its
        // Id.
        return string.Format(kTutorialViewedKey, tutorial);
    }

    public void MarkTutorialAsViewed(Tutorial tutorial, bool viewed)
    {
        // Tutorials flagged DontMarkAsComplete are never stored and raise no shown change.
        if (tutorial.DontMarkAsComplete)
        {
            return;
        }

        PlayerPrefs.SetInt(GenerateTutorialViewedKey(tutorial), viewed ? 1 : 0);

        tutorial.TutorialShown(viewed);
    }

    public bool TutorialHasBeenViewed(Tutorial tutorial)
    {
        if (tutorial.DontMarkAsComplete)
        {
            return false;
        }

        var key = GenerateTutorialViewedKey(tutorial);
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key) != 0 ? true : false;
        }

        // A first query for an unseen key writes 0, so the key exists afterwards, and raises the
        // shown event with false.
        MarkTutorialAsViewed(tutorial, false);

        return false;
    }

    public TutorialPage GetPage(TutorialPage editorPage)
    {
        // Looks up the controller's own tutorial by the page's tutorial Id, then finds the page by
        // reference within it. Returns null when the tutorial is missing.
        var tutorial = GetTutorial(editorPage.Tutorial.Id);
        return tutorial == null ? null : tutorial.GetPage(editorPage);
    }
}
