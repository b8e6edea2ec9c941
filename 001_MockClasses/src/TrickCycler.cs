/*
 * Cycles through unlocked tricks in name order and keeps the position in step with the selected
 * trick id in settings. The constructor builds a sorted list and an endless enumerator over it,
 * moves to the saved id, then subscribes to list and selection changes. GetNextTrick advances and
 * writes the new id to settings. If settings then raise their selection event with that id,
 * SetToTrick returns early because that trick is already current.
 */
using System.Collections.Generic;
using Tricks;

// 用于管理循环选择TrickProgram
public class TrickCycler
{
    private TrickControl m_trickControl;
    private TrickIndexManager m_trickIndex;
    private SettingsControl m_settings;

    private List<TrickIndex.Entry> m_trickList;     // 循环遍历的列表
    private IEnumerator<TrickIndex.Entry> m_trickEnumerator;    // 持有当前可用的Trick

    public TrickCycler(TrickControl trickControl, SettingsControl settingsControl)
    {
        m_trickControl = trickControl;
        m_trickIndex = m_trickControl.TrickIndexManager;
        m_settings = settingsControl;

        // 创建列表
        RefreshTricks(m_trickIndex.GetEntries());

        // 加载初始的Trick
        SetToTrick(m_settings.SelectedTrickId);

        // 监听Tricks变化
        m_trickIndex.OnTrickListChanged += HandleTrickListChanged;

        // 监听Settings中SelectTrick的更改
        m_settings.OnSelectedTrickUpdated += HandleSelectedTrickUpdated;
    }

    public TrickIndex.Entry GetNextTrick()
    {
        if (m_trickEnumerator == null)
        {
            return null;
        }

        // 切换到下一个Trick
        m_trickEnumerator.MoveNext();

        // Current is null when no entry is unlocked, and settings are then left unchanged.
        if (m_trickEnumerator.Current != null)
        {
            // 设置Settings中的Trick，这样会触发Settings的事件
            m_settings.SelectedTrickId = m_trickEnumerator.Current.Type;

            // 返回找到的Trick
            return m_trickEnumerator.Current;
        }

        return null;
    }

    // 正在执行的trick数据
    public TrickIndex.Entry GetCurrentTrick()
    {
        return (m_trickEnumerator != null) ? m_trickEnumerator.Current : null;
    }

    // 指定形式切换到具体的Trick
    public void SetToTrick(string trickId)
    {
        // 如果已经是希望跳转的类型，则直接退出
        TrickIndex.Entry currentTrick = GetCurrentTrick();
        if (currentTrick != null && currentTrick.Type == trickId)
        {
            return;
        }

        // 查找匹配的trick
        bool trickFound = false;
        // Takes at most one step per list entry and stops on the first match. Example: with
        // unlocked A, B, C, current A and target C, the steps land on B, then C. If the id is not
        // found, the position moves on by that many steps.
        for (int i = 0; i < m_trickList.Count && !trickFound; i++) 
        {
            m_trickEnumerator.MoveNext();
            if (m_trickEnumerator.Current != null && m_trickEnumerator.Current.Type == trickId)
            {
                trickFound = true;
            }
        }
    }

    // 获取当前的Trick列表
    private IEnumerator<TrickIndex.Entry> GetTrickEnumerator()
    {
        // Never finishes: each pass yields the unlocked entries in list order, or one null when
        // none are unlocked, so MoveNext always succeeds and unlock state is checked again on
        // every pass.
        while (true)
        {
            bool anyUnlocked = false;
            // 遍历所有可用Tricks
            foreach (TrickIndex.Entry trickEntry in m_trickList)
            {
                trickEntry.GetTrick(m_trickControl);
                Trick trick = trickEntry.GetTrick(m_trickControl);
                if (trick != null && trick.IsUnlocked)
                {
                    anyUnlocked = true;
                    yield return trickEntry;
                }
            }
            if (!anyUnlocked)
            {
                yield return null;
            }
        }
    }

    // 查找列表并找到当前Trick位置
    private void RefreshTricks(IEnumerable<TrickIndex.Entry> newList)
    {
        m_trickList = new List<TrickIndex.Entry>(newList);
        // Ordinal comparison of the upper-cased localized names gives a cycle order that does not
        // depend on culture.
        m_trickList.Sort((x, y) => { return (string.CompareOrdinal(x.Name, y.Name)); });

        IEnumerator<TrickIndex.Entry> oldEnumerator = m_trickEnumerator;
        m_trickEnumerator = GetTrickEnumerator();
        // The new enumerator is moved to the trick that was current before the refresh, or else
        // just to the first unlocked entry.
        if (oldEnumerator != null && oldEnumerator.Current != null)
        {
            // 移动到之前的Trick
            SetToTrick(oldEnumerator.Current.Type);
        }
        else
        {
            // 刷新
            m_trickEnumerator.MoveNext();
        }
    }

    // Trick 发生变化
    private void HandleTrickListChanged(List<TrickIndex.Entry> newList)
    {
        RefreshTricks(newList);
    }

    // 当设置中触发Trick变化时，刷新使用的Trick
    private void HandleSelectedTrickUpdated(object sender, SettingsControl.SelectedTrickChangedEventArgs e)
    {
        SetToTrick(e.TrickId);
    }
}
