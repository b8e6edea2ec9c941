/*
 * Shows the activate button's current trick as a sprite. Awake caches the required UISprite, and
 * Start copies the button's entry and subscribes to its entry-changed event. Every entry
 * assignment applies the entry's icon data to the sprite, until OnDestroy unsubscribes.
 */
using UnityEngine;

/// <summary>
/// 用于显示当前Trick的图标
/// </summary>
[RequireComponent(typeof(UISprite))]
public class TrickActivateIcon : MonoBehaviour
{
    /// <summary>
    /// UI sprite
    /// </summary>
    private UISprite m_sprite;

    /// <summary>
    /// Trick按钮
    /// </summary>
    [SerializeField]
    private TrickActivateButton m_trickActivateButton;

    private TrickIndex.Entry m_entry;

    /// <summary>
    /// TrickIndex 条目数据
    /// </summary>
    public TrickIndex.Entry Entry
    {
        get
        {
            return m_entry;
        }

        // A null entry is stored but leaves the sprite showing the previous icon.
        set
        {
            m_entry = value;

            if (m_entry != null)
            {
                // 利用条目数据设置图标
                m_entry.IconData.ApplyToSprite(ref m_sprite);
            }
        }
    }

    /// <summary>
    /// 获取UI sprite
    /// </summary>
    private void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        GameUtils.EditorAssert(m_sprite != null, "Cannot find UISprite");
    }

    /// <summary>
    /// 设置初始条目数据以及注册事件监听
    /// </summary>
    private void Start()
    {
        // Retrieve our initial entry index
        GetEntryFromButton();
        // Copying first covers an entry the button set before this subscription; if the button's
        // Start runs later instead, its event delivers the entry.
        RegisterEventHandlers();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    /// <summary>
    /// 注册Trick按钮的监听，当Trick切换时更新图标
    /// </summary>
    private void RegisterEventHandlers()
    {
        if (m_trickActivateButton != null)
        {
            m_trickActivateButton.OnTrickEntryChanged += OnTrickEntryChanged;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_trickActivateButton != null)
        {
            m_trickActivateButton.OnTrickEntryChanged -= OnTrickEntryChanged;
        }
    }

    /// <summary>
    /// Trick条目切换时更新
    /// </summary>
    /// <param name="trick"></param>
    private void OnTrickEntryChanged(TrickIndex.Entry trick)
    {
        Entry = trick;
    }

    /// <summary>
    /// 始终使用我们的Trick按钮获取条目数据
    /// </summary>
    private void GetEntryFromButton() 
    {
        if (m_trickActivateButton != null)
        {
            Entry = m_trickActivateButton.Entry;
        }
    }
}
