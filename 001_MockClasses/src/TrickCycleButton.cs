/*
 * Opens the trick select UI on press, using the singleton instance fetched once in Start.
 */
using UnityEngine;

public class TrickCycleButton : MonoBehaviour
{
    /// <summary>
    /// 代表TrickSelectUI(SingletonBehaviour)
    /// </summary>
    private TrickSelectUI m_trickSelectUI;

    private void Start()
    {
        m_trickSelectUI = TrickSelectUI.Instance;
    }

    /// <summary>
    /// 点击打开TrickSelect面板
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            m_trickSelectUI.Show();
        }
    }
}
