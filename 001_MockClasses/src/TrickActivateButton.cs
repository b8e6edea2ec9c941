/*
 * Holds the trick bound to the activate button and runs it while the button is held. When settings
 * exist, Start loads the selected trick id and subscribes to later selection changes. Each change
 * goes through SetFromTrickId, which destroys any playing trick audio, resets the shared press
 * count and sets Entry, falling back to the default id when the entry is missing or locked.
 * Setting Entry ends the previous trick, looks up the new one through the cached trick control and
 * raises OnTrickEntryChanged. The static press count decides ShouldPlayCollisionSound.
 */
using UnityEngine;
using Tricks;
using System.Collections;

/// <summary>
/// 绑定摇杆的Trick
/// </summary>
public class TrickActivateButton : SingletonBehaviour<TrickActivateButton>
{
    /// <summary>
    /// 持有TrickIndex条目
    /// </summary>
    private TrickIndex.Entry m_entry;

    public TrickIndex.Entry Entry 
    {
        get
        {
            return m_entry;
        }

        // The old trick's End runs before the reference is replaced, so it reaches the trick that
        // was begun; listeners are notified even when the new entry is null.
        private set
        {
            if (m_trick != null)
            {
                m_trick.End();
            }

            m_entry = value;

            if (m_entry != null)
            {
                // Without a trick control the entry is still stored but m_trick stays null, and
                // the press path then skips Begin.
                m_trick = Control ? Control.GetTrickById(m_entry.Type) : null;                  // Fetch the entry's Trick object
            }
            else
            {
                m_trick = null;
            }

            // 触发事件
            if (OnTrickEntryChanged != null) 
            {
                OnTrickEntryChanged(m_entry);
            }
        }
    }

    private SoundPlayer SoundPlayer { get; set; }

    /// <summary>
    /// 持有Trick对象
    /// </summary>
    private Trick m_trick;

    /// <summary>
    /// Trick执行的音频组件
    /// </summary>
    private static AudioSource s_audioSource = null;

    /// <summary>
    /// Trick 被按下次数统计
    /// </summary>
    private static int s_pressCount = 0;

    public static AudioSource AudioSource
    {
        get
        {
            return s_audioSource;
        }
    }

    public delegate void TrickEntryChangedDelegate(TrickIndex.Entry entry);
    public event TrickEntryChangedDelegate OnTrickEntryChanged;

    /// <summary>
    /// 持有TrickControl对象
    /// </summary>
    private TrickControl m_control;

    /// <summary>
    /// 持有TrickIndexManager对象
    /// </summary>
    private TrickIndexManager m_trickIndexManager;

    /// <summary>
    /// 持有SettingsControl对象
    /// </summary>
    private SettingsControl m_settings;

    /// <summary>
    /// Collision sounds are allowed only while the count is below 1. A press raises the count for
    /// any non-zero suppression length. A positive length lowers it again after that many seconds;
    /// a negative length lowers it on release, but only when the runnable aborts on end.
    /// </summary>
    public static bool ShouldPlayCollisionSound
    {
        get { return s_pressCount < 1; }
    }

    /// <summary>
    /// 访问m_control
    /// </summary>
    private TrickControl Control 
    {
        // Resolved from the app singleton on first use and then cached; IndexManager below works
        // the same way. When the app is missing this returns null and tries again on the next
        // access.
        get 
        {
            if(m_control != null) 
            {
                return m_control;
            } 
            else 
            {
                SpheroApp app = SpheroApp.Instance;
                GameUtils.EditorAssert(app != null, "Cannot find SpheorApp");

                if (app == null) 
                {
                    return (null);
                }

                m_control = app.TrickControl;

                return (m_control);
            }
        }
    }

    /// <summary>
    /// 访问TrickIndexManager
    /// </summary>
    private TrickIndexManager IndexManager 
    {
        get 
        {
            if(m_trickIndexManager != null) 
            {
                return m_trickIndexManager;
            } 
            else 
            {
                SpheroApp app = SpheroApp.Instance;
                if (app == null) 
                {
                    return null;
                }

                m_trickIndexManager = app.TrickIndexManager;

                return m_trickIndexManager;
            }
        }
    }

    private void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");

        if (app == null)
        {
            return;
        }

        SoundPlayer = app.SoundPlayer;
        m_settings = app.SettingsControl;

        // Without settings no saved trick is loaded and no selection events are subscribed, so
        // Entry stays null.
        if (m_settings != null)
        {
            // 读取之前选择的Trick
            SetFromTrickId(m_settings.SelectedTrickId);
        }

        RegisterEventHandlers();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // The static press count is also reset below, so a later instance does not inherit
        // suppression from this one.
        UnregisterEventHandlers();

        if (m_trick != null)
        {
            m_trick = null;
        }

        // 重置统计
        s_pressCount = 0;
    }

    void OnPress(bool isDown)
    {
        SetTrickActive(isDown);
    }

    /// <summary>
    /// 加载Trick入口
    /// </summary>
    /// <param name="id"></param>
    private void SetFromTrickId(string id)
    {
        // 清理之前的资源
        if (s_audioSource != null)
        {
            // The audio source is static and shared, so switching tricks stops and destroys the
            // component left by the previous trick.
            s_audioSource.Stop();
            Destroy(s_audioSource);
            s_audioSource = null;
        }

        // 重置统计
        s_pressCount = 0;

        // 加载条目
        Entry = IndexManager.GetEntryById(id);

        // 默认Trick
        if (Entry == null || !Entry.GetTrick(Control).IsUnlocked)
        {
            // An unknown id or a locked trick is replaced by the default id from settings, so
            // Entry is set twice and listeners see the first result before the default.
            Entry = IndexManager.GetEntryById(m_settings.DefaultTrickId);
        }
    }

    /// <summary>
    /// 设置Trick是否激活
    /// </summary>
    /// <param name="trickActive"></param>
    public void SetTrickActive(bool trickActive)
    {
        if(trickActive) 
        {              
            // 如果碰撞需要抑制
            if (Entry.CollisionSupressionLength > 0.0f) 
            {
                // Example: with a length of 5 seconds a press raises the count from 0 to 1, muting
                // collision sounds, and the coroutine brings it back to 0 five seconds later,
                // whether or not the button was released.
                s_pressCount++;

                // 延时减少计数
                StartCoroutine(DelayedDecrement());
            }
            // 如果Trick需要立即禁用Trick就统计+1
            else if (Entry.CollisionSupressionLength < 0.0f)
            {
                // A negative length raises the count with no timer; a zero length leaves the count
                // untouched.
                s_pressCount++;
            }

            // 激活Trick
            GameUtils.EditorAssert(m_trick != null, "SoulConsumable is null!");
            if(m_trick != null) 
            {
                m_trick.Begin();
            }

            // 清理之前的音频
            if (s_audioSource != null)
            {
                s_audioSource.Stop();
                Destroy(s_audioSource);
                s_audioSource = null;
            }
            

            // Trick中如果定义了背景音乐的话，创建音频播放
            if (Entry.AudioData != null)
            {
                // The returned source is kept in the static field so that the next press or trick
                // switch can stop and destroy it.
                s_audioSource = Entry.AudioData.PlaySound(SoundPlayer, true, Entry.AudioData.Loop);
            }
        }
        // 取消激活的Trick
        else 
        {
            // 立即禁用的Trick
            if (Entry.CollisionSupressionLength < 0.0f && m_trick.Runnable != null && m_trick.Runnable.AbortOnEnd)
            {
                s_pressCount--;
            }

            GameUtils.EditorAssert(m_trick != null, "SoulConsumable is null!");
            m_trick.End();
        }
    }

    /// <summary>
    /// 延时CollisionSupressionLength秒执行
    /// 用来抑制Trick中的碰撞事件
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayedDecrement()
    {
        // The length comes from the entry current when the coroutine starts; the clamp below keeps
        // the count at zero if a reset lowered it first.
        yield return new WaitForSeconds(Entry.CollisionSupressionLength);
        s_pressCount--;

        if (s_pressCount < 0)
        {
            s_pressCount = 0;
        }
    }

    /// <summary>
    /// 设置事件监听
    /// </summary>
    private void RegisterEventHandlers()
    {
        if (m_settings != null)
        {
            m_settings.OnSelectedTrickUpdated += HandleTrickSelected;
        }
    }

    /// <summary>
    /// 移除事件监听
    /// </summary>
    private void UnregisterEventHandlers()
    {
        if (m_settings != null)
        {
            m_settings.OnSelectedTrickUpdated -= HandleTrickSelected;
        }
    }

    /// <summary>
    /// Trick切换
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleTrickSelected(object sender, SettingsControl.SelectedTrickChangedEventArgs e)
    {
        SetFromTrickId(e.TrickId);
    }
}
