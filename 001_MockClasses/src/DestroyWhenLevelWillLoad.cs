using UnityEngine;

/// <summary>
/// This component exists so that GameObjects which are going to get harvested are destroyed when the next level should be loaded.
/// </summary>
public class DestroyWhenLevelWillLoad : MonoBehaviour
{
    private AnimationController m_controller;
    private UIStateRoot m_root;

    /// <summary>
    /// Awake message.
    /// </summary>
    private void Awake()
    {
        m_root = NGUITools.FindInParents<UIStateRoot>(gameObject);
    }

    /// <summary>
    /// Start message.
    /// </summary>
    private void Start()
    {
        m_controller = LazySingletonBehaviour<AnimationController>.Instance;
        if (m_controller != null)
        {
            // This is destroyed immediately, with no delay, on either a level change or the state
            // root's teardown.
            m_controller.OnLevelChanging += OnLevelWillLoad;
        }

        if (m_root != null)
        {
            // The delay argument of the teardown notice is ignored.
            m_root.OnRootWillSelfDestruct += OnRootWillSelfDestruct;
        }
    }

    /// <summary>
    /// OnDestroyed message.
    /// </summary>
    private void OnDestroy()
    {
        if (m_controller != null)
        {
            m_controller.OnLevelChanging -= OnLevelWillLoad;
        }

        if (m_root != null)
        {
            m_root.OnRootWillSelfDestruct -= OnRootWillSelfDestruct;
        }
    }

    /// <summary>
    /// Delegate method that is fired when a level will change.
    /// </summary>
    /// <param name="levelName">Level name that will be loaded.</param>
    private void OnLevelWillLoad(string levelName)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Delegate method that is fired when our parent UIStateRoot element informs us that our state root will be destryed soon.
    /// </summary>
    /// <param name="newstate">New UI state that will be switching to.</param>
    /// <param name="oldstate">Old UI state that is switching from.</param>
    /// <param name="delay">Float representing time in seconds until the root will be destroyed.</param>
    private void OnRootWillSelfDestruct(UIStateManager.States newstate, UIStateManager.States oldstate, float delay)
    {
        Destroy(gameObject);
    }
}
