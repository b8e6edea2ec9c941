/*
 * On click, switches the UI state between two configured states. When the current state is neither
 * of them, it does nothing.
 */
using UnityEngine;

public class ToggleUIStateButton : MonoBehaviour
{
    private UIStateManager m_manager;
    [SerializeField] private UIStateManager.States m_targetStateOne;
    [SerializeField] private UIStateManager.States m_targetStateTwo;
    [SerializeField] private bool m_s1Active = true;
    [SerializeField] private int m_minLevel = 1;
    private void Start()
    {
        m_manager = SingletonBehaviour<UIStateManager>.Instance;
    }

    private void OnClick()
    {
        // With m_s1Active off, clicks are ignored on models numbered below 3. The Unity
        // object-to-bool test lets a missing SpheroApp skip this guard.
        if (!m_s1Active && SingletonBehaviour<SpheroApp>.Instance
            && SingletonBehaviour<SpheroApp>.Instance.Sphero.ConfigurationControl.Version.ModelNumber < 3)
        {
            return;
        }
        // An m_minLevel of 1 or less turns off the level check; otherwise clicks are ignored until
        // the app's level reaches m_minLevel.
        if (m_minLevel > 1 && SingletonBehaviour<SpheroApp>.Instance
            && SingletonBehaviour<SpheroApp>.Instance.LevelControl.Level < m_minLevel)
        {
            return;
        }
        DebugLogManager.Log(name + " changing state");
        if (m_manager.CurrentState == m_targetStateOne)
        {
            m_manager.ChangeState(m_targetStateTwo);
        }
        else if (m_manager.CurrentState == m_targetStateTwo)
        {
            m_manager.ChangeState(m_targetStateOne);
        }
    }
}
