/*
 * Drives a new-trick badge on a button. Each new-trick event from the select root raises a count
 * and shows the badge, and a trick going back to unused lowers the count, hiding the badge at
 * zero. The back button of the select screen and equipping a trick from the info panel both close
 * a session. If the badge was not pressed during that session an ignore count rises, and reaching
 * the limit hides the badge. The ignore count is saved to the settings control, and Refresh
 * reloads it to decide visibility.
 */
using UnityEngine;

/// <summary>
/// 蓄能摇杆上的红色动画小点
/// </summary>
public class NewTrickAvailableToast : MonoBehaviour
{
    /// <summary>
    /// 蓄能摇杆
    /// </summary>
    [SerializeField]
    private PaletteButton m_newTricksAvailableButton;

    /// <summary>
    /// Trick选项列表
    /// </summary>
    [SerializeField]
    private TrickSelectRoot m_trickSelectRoot;

    /// <summary>
    /// Trick列表返回按钮
    /// </summary>
    [SerializeField]
    private PaletteButton m_TrickSelectUI_BackButton;

    /// <summary>
    /// 动画上显示的红色数字
    /// </summary>
    [SerializeField]
    private UILabel m_newTrickCountLabel;

    /// <summary>
    /// 再摇杆确认Trick选中
    /// </summary>
    [SerializeField]
    private TrickInfoPanel m_trickInfoPanel;

    /// <summary>
    /// 设置
    /// </summary>
    [SerializeField]
    private SettingsControl m_settingsControl;

    /// <summary>
    /// 达成隐藏提示的忽略次数
    /// </summary>
    [SerializeField]
    private int m_ignoreCountToHide = 5;

    /// <summary>
    /// Counts sessions closed without the badge being pressed; it stops rising at
    /// m_ignoreCountToHide and is persisted through the settings control.
    /// </summary>
    private int m_ignoreCount = 0;

    /// <summary>
    /// 新解锁Trick计数
    /// </summary>
    private int m_newTrickCount = 0;

    /// <summary>
    /// Count at the close of the previous session; a new-trick event resets the ignore count and
    /// shows the badge only when the running count exceeds it.
    /// </summary>
    private int m_lastNewTrickCount = 0;

    /// <summary>
    /// Set by Show and cleared when the badge button is pressed; a session close counts as an
    /// ignore only while it is set.
    /// </summary>
    private bool m_newTrickAvailableButtonIgnored = true;

    /// <summary>
    /// 开关标志
    /// </summary>
    private bool m_shown = false;

    private void OnEnable()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            // The settings control from the app singleton overrides the serialized one whenever
            // the app exists.
            m_settingsControl = app.SettingsControl;
        }

        // 实例化时注册监听
        m_trickSelectRoot.NewTrickAvailable += TrickSelectRoot_NewTrickAvailable;

        // 监听Trick选中状态变化
        m_trickSelectRoot.ButtonChangedUsedState += TrickSelectRoot_TrickSelectButtonChangedUsedState;

        // 监听蓄能摇杆点击事件
        m_newTricksAvailableButton.OnPressed += NewTrickAvailableButton_Pressed;

        // 监听Trick选中状态变化
        m_trickInfoPanel.TrickEquipped += TrickInfoPanel_TrickEquipped;

        // 监听Trick选择UI页的返回按钮
        m_TrickSelectUI_BackButton.OnPressed += TrickUIBackButton_Pressed;
    }

    private void OnDisable()
    {
        // 释放时回收监听
        m_trickSelectRoot.NewTrickAvailable -= TrickSelectRoot_NewTrickAvailable;
        m_trickSelectRoot.ButtonChangedUsedState -= TrickSelectRoot_TrickSelectButtonChangedUsedState;
        m_newTricksAvailableButton.OnPressed -= NewTrickAvailableButton_Pressed;
        m_trickInfoPanel.TrickEquipped -= TrickInfoPanel_TrickEquipped;
        m_TrickSelectUI_BackButton.OnPressed -= TrickUIBackButton_Pressed;
    }

    /// <summary>
    /// 当监听到新Trick解锁时处理
    /// </summary>
    private void TrickSelectRoot_NewTrickAvailable(object sender, TrickSelectButtonEventArgs e)
    {
        m_newTrickCount++;

        // 解锁新Trick
        if (m_newTrickCount > m_lastNewTrickCount)
        {
            m_ignoreCount = 0;		// 重置忽略计数
            if (!m_shown)
            {
                Show();
            }
        }
        
        // 更新动画上的计数标签
        m_newTrickCountLabel.text = m_newTrickCount.ToString();
    }

    private void TrickSelectRoot_TrickSelectButtonChangedUsedState(object sender, TrickSelectButtonUsedEventArgs e)
    {
        if (!e.IsUsed)
        {
            TryDecreaseNewTrickCount();
        }
    }

    private void TrickInfoPanel_TrickEquipped(object sender, TrickEquippedEventArgs e)
    {
        CheckIfIgnored();
        if (m_settingsControl != null)
        {
            // Saved after CheckIfIgnored so the stored value includes this session's ignore.
            SaveIgnoreCount();
        }

        // The count becomes the baseline for the next session and restarts at zero; the label
        // keeps its old text until the next change.
        m_lastNewTrickCount = m_newTrickCount;
        m_newTrickCount = 0;
    }

    private void NewTrickAvailableButton_Pressed(bool pressed)
    {
        if (pressed)
        {
            // Marks the badge as seen, so the next session close is not counted as ignored.
            m_newTrickAvailableButtonIgnored = false;

            // 切换到新Trick的UI界面
            if (m_newTrickCount > 0) {
                m_trickSelectRoot.MoveScrollViewToNextNewTrick();
            }
        }
    }

    private void TrickUIBackButton_Pressed(bool pressed)
    {
        if (pressed)
        {
            CheckIfIgnored();
            if (m_settingsControl != null)
            {
                SaveIgnoreCount();
            }

            m_lastNewTrickCount = m_newTrickCount;
            m_newTrickCount = 0;
        }
    }

    /// <summary>
    /// 新Trick解锁列表计数-1
    /// 变为0则关闭提示动画
    /// </summary>
    private void TryDecreaseNewTrickCount()
    {
        // The guard keeps the count at zero when more tricks become unused than were counted.
        if (m_newTrickCount > 0)
        {
            m_newTrickCount--;
            if (m_newTrickCount == 0)
            {
                Hide();
            }

            m_newTrickCountLabel.text = m_newTrickCount.ToString();
        }
    }

    /// <summary>
    /// 当忽略计数达到上限后隐藏动画
    /// </summary>
    private void CheckIfIgnored()
    {
        // Example: with a limit of 5 and four ignores so far, the fifth ignored close raises the
        // count to 5 and hides the badge; later closes leave it at 5.
        if (m_newTrickAvailableButtonIgnored && m_ignoreCount < m_ignoreCountToHide)
        {
            m_ignoreCount++;
            if (m_ignoreCount == m_ignoreCountToHide)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// 启动动画
    /// </summary>
    private void Show()
    {
        m_newTricksAvailableButton.gameObject.SetActive(true);
        m_newTricksAvailableButton.IsEnabled = true;
        m_newTrickAvailableButtonIgnored = true;
        m_newTrickCountLabel.text = m_newTrickCount.ToString();
        m_shown = true;
    }

    /// <summary>
    /// 关闭动画
    /// </summary>
    private void Hide()
    {
        m_newTricksAvailableButton.gameObject.SetActive(false);
        m_newTricksAvailableButton.IsEnabled = false;
        m_shown = false;
    }

    /// <summary>
    /// 重新刷新
    /// </summary>
    public void Refresh()
    {
        if (m_settingsControl != null)
        {
            // The stored ignore count is reloaded first, so a limit already reached keeps the
            // badge hidden even while new tricks are counted.
            m_ignoreCount = GetIgnoreCount();
        }

        if (m_newTrickCount > 0 && m_ignoreCount < m_ignoreCountToHide)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// 获取忽略计数
    /// </summary>
    /// <returns></returns>
    private int GetIgnoreCount()
    {
        return m_settingsControl.GetNewTrickAvailableIgnoreCount();
    }

    private void SaveIgnoreCount()
    {
        m_settingsControl.SetNewTrickAvailableIgnoreCount(m_ignoreCount);
    }
}
