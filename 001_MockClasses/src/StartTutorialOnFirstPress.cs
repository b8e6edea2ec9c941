/*
 * Turns the first press on this object into a tutorial launch by placing an invisible interceptor
 * in front of it. Start builds a child object with a copy of this box collider and adds two
 * components to it. EnableUntilTutorialPlays hides the interceptor once the tutorial has played or
 * is running, and StartTutorialButton starts the tutorial. Optionally, when the tutorial ends,
 * this object receives an OnClick message that replays the press the interceptor absorbed.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class StartTutorialOnFirstPress : MonoBehaviour
{
    private static readonly Vector3 kPositionOffset = new Vector3(0f, 0f, -1f);

    [SerializeField]
    private Tutorial m_tutorial;

    [SerializeField]
    private StartTutorialButton.StartAction m_startAction;

    private BoxCollider m_collider;
    private GameObject m_gameObject;

    [SerializeField]
    private bool m_doActionAfterTutorial = true;

    private void Awake()
    {
        m_collider = GetComponent<BoxCollider>();
    }

    private void Start()
    {
        var interceptor = new GameObject(name + " interceptor");
        // Uses the same layer, so layer-based filtering treats the interceptor like this object.
        interceptor.layer = gameObject.layer;

        var t = interceptor.transform;
        t.parent = transform;
        // Places the interceptor one unit along local -Z so it sits in front of this collider.
        // Identity rotation and unit scale make the copied center and size match this collider's
        // shape.
        t.localPosition = kPositionOffset;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;

        var ourCollider = GetComponent<Collider>() as BoxCollider;

        var boxCollider = interceptor.AddComponent<BoxCollider>();
        boxCollider.center = ourCollider.center;
        boxCollider.size = ourCollider.size;

        var scriptOnFirstLaunchCondition = interceptor.AddComponent<EnableUntilTutorialPlays>();
        // Assigning the tutorial through the property registers its events and applies the visible
        // state. Until then, the component's Awake has already hidden the interceptor.
        scriptOnFirstLaunchCondition.TutorialToMonitor = m_tutorial;

        var startOnFirstButton = interceptor.AddComponent<StartTutorialButton>();
        startOnFirstButton.Tutorial = m_tutorial;
        startOnFirstButton.StartActionProperty = m_startAction;

        if (m_doActionAfterTutorial)
        {
            m_gameObject = gameObject;
            m_tutorial.OnTutorialEnded += HandleOnTutorialEnded;
        }
    }

    private void HandleOnTutorialEnded(Tutorial tutorial, bool completed)
    {
        // Unsubscribes first so the replay happens only once, on the first end, whether completed
        // or not.
        m_tutorial.OnTutorialEnded -= HandleOnTutorialEnded;

        if (m_gameObject != null)
        {
            m_gameObject.SendMessage("OnClick");
        }
    }
}
