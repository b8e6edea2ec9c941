/*
 * Holds a serialized list of trick entries and exposes it as a count and an enumerable. Each
 * nested Entry bundles one trick's configuration: its type id, which is the key for finding the
 * runtime trick through a trick control, plus its localization key, cost, unlock flags, program
 * assets, audio, icon, tutorial data and collision suppression length. The nested tutorial classes
 * describe the pages a trick tutorial shows, and Entry's Description falls back to their first
 * text key.
 */
using UnityEngine;
using System.Collections.Generic;
using Tricks;

/// <summary>
/// 配置当前有效的Trick程序
/// </summary>
public class TrickIndex : MonoBehaviour
{
    // Entry 明细
    [SerializeField]
    private List<Entry> m_trickEntries;

    public int Count
    {
        get
        {
            return m_trickEntries.Count;
        }
    }

    /// <summary>
    /// Returns the serialized list itself, typed as an enumerable, so later changes to the list
    /// show through to anyone iterating it.
    /// </summary>
    public IEnumerable<Entry> GetEntries()
    {
        return m_trickEntries;
    }

    #region Entry

    /// <summary>
    /// TrickIndex 条目
    /// </summary>
    [System.Serializable]
    public class Entry
    {
        /// <summary>
        /// Trick id; GetTrick looks the runtime trick up by it, and the activate button and
        /// TrickCycler match it against the selected id in settings.
        /// </summary>
        [SerializeField]
        private string m_type;

        /// <summary>
        /// Localization key, resolved lazily by Name.
        /// </summary>
        [SerializeField]
        private string m_nameKey;

        [SerializeField]
        private int m_cost = 0;

        /* 是否为默认解锁 */
        [SerializeField]
        private bool m_unlockByDefault = false;

        /* 是否可以通过Code解锁 */
        [SerializeField]
        private bool m_unlockedByCodeRedemption = false;

        [SerializeField]
        private bool m_isHiddenInSupplyDrop = false;

        [SerializeField]
        private string m_customClassName = string.Empty;

        /* 松开时是否中止 */
        [SerializeField]
        private bool m_abortOnEnd = false;

        [SerializeField]
        private int m_recorderBitLocation = 0;

        [SerializeField]
        private bool m_isSpecialTrick = false;

        // 资源结构定义
        [SerializeField]
        private IconData m_iconData = null;

        [SerializeField]
        private AudioData m_audioData = null;

        [SerializeField]
        private AudioData m_collisionAudioData = null;

        [SerializeField]
        private TutorialData m_tutorialData = null;

        // 持有Trick Orb Basic Program Asset
        [SerializeField]
        private TextAsset m_program = null;

        [SerializeField]
        private bool m_isOrbBasic = false;

        [SerializeField]
        private bool m_isDualProgram = false;

        [SerializeField]
        private TextAsset m_secondaryOrbBasicProgram = null;

        /// <summary>
        /// Seconds of collision-sound suppression after a press. The activate button treats a
        /// positive value as a timer and a negative value as lasting until its release path lowers
        /// the count; zero means no suppression.
        /// </summary>
        [SerializeField]
        private float m_collisionSupressionLength = 5.0f; // 碰撞事件发生时抑制一定时间

        [SerializeField]
        private bool m_showInCoreExchange = true;

        [SerializeField]
        private bool m_showInTricksList = true;

        [SerializeField]
        private string m_description;


        public string Type
        {
            get
            {
                return m_type;
            }
        }

        public string NameKey
        {
            get
            {
                return m_nameKey;
            }
        }

        public int Cost
        {
            get
            {
                return m_cost;
            }
        }

        public bool UnlockedByDefault
        {
            get
            {
                return m_unlockByDefault;
            }
        }

        public bool UnlockedByCodeRedemption
        {
            get
            {
                return m_unlockedByCodeRedemption;
            }
        }

        public bool IsHiddenInSupplyDrop
        {
            get
            {
                return m_isHiddenInSupplyDrop;
            }
        }

        public TextAsset Program
        {
            get
            {
                return m_program;
            }
        }

        public bool IsOrbBasic
        {
            get
            {
                return m_isOrbBasic;
            }
        }

        public bool IsDualProgram
        {
            get
            {
                return m_isDualProgram;
            }
        }

        public TextAsset SecondaryOrbBasicProgram
        {
            get
            {
                return m_secondaryOrbBasicProgram;
            }
        }

        public string CustomClassName
        {
            get
            {
                return m_customClassName;
            }
        }

        /// <summary>
        /// The activate button's release path reads the runnable's own AbortOnEnd flag, not this
        /// one.
        /// </summary>
        public bool AbortOnEnd
        {
            get
            {
                return m_abortOnEnd;
            }
        }

        public int RecorderBitLocation
        {
            get
            {
                return m_recorderBitLocation;
            }
        }

        public bool IsSpecialTrick
        {
            get
            {
                return m_isSpecialTrick;
            }
        }

        public IconData IconData
        {
            get
            {
                return m_iconData;
            }
        }

        public AudioData AudioData
        {
            get
            {
                return m_audioData;
            }
        }

        public float CollisionSupressionLength
        {
            get
            {
                return m_collisionSupressionLength;
            }
        }

        public AudioData CollisionAudioData
        {
            get
            {
                return m_collisionAudioData;
            }
        }

        public TutorialData TutorialInfo
        {
            get
            {
                return m_tutorialData;
            }
        }

        // By default, nothing displayed. This tracks tutorial triggered from this trick
        public Tutorial TrickTutorial { get; set; }

        public bool ShowInCoreExchange
        {
            get
            {
                return m_showInCoreExchange;
            }

            // Among the serialized fields only this one has a setter, so its value can be changed
            // at runtime.
            set
            {
                m_showInCoreExchange = value;
            }
        }

        public bool ShowInTricksList
        {
            get
            {
                return m_showInTricksList;
            }
        }

        private string m_name;
        public string Name
        {
            get
            {
                // Localized once and cached upper-cased, e.g. a key translated as "Spin" yields
                // "SPIN"; later changes to the default localizer are not reflected once m_name is
                // set.
                if (m_name == null)
                { 
                    Localizer localizer = Localizer.DefaultLocalizer;
                    m_name = localizer.Localize(m_nameKey).ToUpper();
                }

                return m_name;
            }
        }

        public string Description
        {
            get
            {
                // The fallback returns the first text key of the tutorial's first page, not
                // localized text. It needs tutorial data with at least one page that has at least
                // one key.
                return string.IsNullOrEmpty(m_description) ? TutorialInfo.PageDataList[0].TextKeyArray[0] : m_description;
            }
        }

        /// <summary>
        /// Looks the trick up by Type on every call; the result is not cached on the entry.
        /// </summary>
        public Trick GetTrick(TrickControl control) 
        {
            return control.GetTrickById(Type);
        }

        #region 内部定义

        // 显示在Tutorial中的具体信息
        [System.Serializable]
        public class TutorialPageData
        {
            [SerializeField]
            private bool m_showDismissButton = false;

            [SerializeField]
            private bool m_dontBlockTouches;

            /// <summary>
            /// Entry.Description reads element 0 of the first page's array as its fallback.
            /// </summary>
            [SerializeField]
            private string[] m_textKeyArray;

            [SerializeField]
            private LocalizedAudioClip[] m_audioClipArray;

            [SerializeField]
            private float m_dismissDelay;

            public bool ShowDismissButton
            {
                get
                {
                    return m_showDismissButton;
                }
            }

            public bool DontBlockTouches
            {
                get
                {
                    return m_dontBlockTouches;
                }
            }

            public string[] TextKeyArray
            {
                get
                {
                    return m_textKeyArray;
                }
            }

            public LocalizedAudioClip[] AudioClipArray
            {
                get
                {
                    return m_audioClipArray;
                }
            }

            public float DismissDelay
            {
                get
                {
                    return m_dismissDelay;
                }
            }
        }

        //  展示的步骤数目
        [System.Serializable]
        public class TutorialData
        {
            [SerializeField]
            private string m_id;

            [SerializeField]
            private string m_titleKey;

            [SerializeField]
            private bool m_dontMarkAsComplete = false;

            // 循环的步骤，用列表来实现
            [SerializeField]
            private List<TutorialPageData> m_pageDataList = null;

            public string Id
            {
                get
                {
                    return m_id;
                }
            }

            public string TitleKey
            {
                get
                {
                    return m_titleKey;
                }
            }

            public bool DontMarkAsComplete
            {
                get
                {
                    return m_dontMarkAsComplete;
                }
            }

            // List of pages
            public List<TutorialPageData> PageDataList
            {
                get
                {
                    return m_pageDataList;
                }
            }
        }

        #endregion

        #endregion
    }
}
