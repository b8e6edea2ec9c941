/*
 * Tracks how many level rewards the player has redeemed and grants the one they pick. Rewards come
 * from an inspector-set LevelReward array indexed by LevelingProgress, and the player's current
 * level decides whether the next one is open. A caller asks for the current left/right
 * RewardOption pair, then calls RedeemReward. RedeemReward hands the grant to whichever
 * Redeem*Handler delegate other components have registered, advances LevelingProgress only on
 * success, raises OnLevelRedeemed and saves shortly after. Progress is stored both in the robot's
 * soul control and in PlayerPrefs, and the soul control wins on load.
 */
using System.Collections.Generic;
using System.Linq;
using RennoVex.Utils;
using Tricks;
using UnityEngine;
using System.Collections;


public class LevelProgressControl : MonoBehaviour
{
    #region Data Structures

    /// <summary>
    /// Fallback store for when no soul control is available; the keys are fixed strings, so every
    /// instance shares the same saved values.
    /// </summary>
    private class PlayerPrefsProgressStorage
    {
        private const string kProgressKey = "LevelProgressControl_LevelProgress";
        private const string kLastTrickKey = "LevelProgressControl_LastTrick";

        /// <summary>
        /// Writes the redeemed-reward count and the carried-over trick id; a null trick id is
        /// stored as an empty string.
        /// </summary>
        public void Save(LevelProgressControl progressControl)
        {
            PlayerPrefs.SetInt(kProgressKey, progressControl.LevelingProgress);
            PlayerPrefs.SetString(kLastTrickKey, progressControl.LastTrickId ?? string.Empty);
        }

        public LoadedData Load()
        {
            // Missing keys read back as 0 progress and an empty trick id, so a fresh install
            // starts at the first reward.
            return new LoadedData(PlayerPrefs.GetInt(kProgressKey, 0), PlayerPrefs.GetString(kLastTrickKey, string.Empty));
        }

        public struct LoadedData
        {
            public LoadedData(int levelProgress, string lastTrick)
            {
                m_levelProgress = levelProgress;
                m_lastTrick = lastTrick;
            }

            public int LevelProgress { get { return m_levelProgress; } }
            public string LastTrick { get { return m_lastTrick; } }

            private readonly int m_levelProgress;
            private readonly string m_lastTrick;
        }
    }

    public class RewardOption
    {
        public RewardOption(string trickId, StatusRewardOption.Type type, int cores, bool left)
        {
            Left = left;
            TrickId = trickId;
            StatusType = type;
            Cores = cores;
        }
		
        /// <summary>
        /// For a Trick level, the left side offers the trick carried over in LastTrickId and the
        /// right side offers this level's TrickId. For a Status level, each side takes its type and
        /// core count from its own StatusRewardOption. Members a case does not set keep their
        /// defaults: a Trick option has StatusType Cores (the enum's first value) and Cores 0, and
        /// a Status option has a null TrickId.
        /// </summary>
        public RewardOption(LevelProgressControl control, LevelReward level, bool left)
        {
            Left = left;
            switch (level.LevelType)
            {
                case LevelReward.Type.Trick:
                    TrickId = left ? control.LastTrickId : level.TrickId;
                    break;
                case LevelReward.Type.Status:
                    StatusType = left ? level.StatusRewardLeft.RewardType : level.StatusRewardRight.RewardType;
                    Cores = left ? level.StatusRewardLeft.Cores : level.StatusRewardRight.Cores;
                    break;
            }
        }

        public bool Left { get; private set; }
        public string TrickId { get; private set; }
        public StatusRewardOption.Type StatusType { get; private set; }
        public int Cores { get; private set; }
    }

    #endregion

    #region Inspector Data Structures

    /// <summary>
    /// Inspector-edited reward for one level; its position in m_levelRewards is the
    /// LevelingProgress value at which it is offered.
    /// </summary>
    [System.Serializable]
    public class LevelReward
    {
        public enum Type { Trick, Status }

        public Type LevelType;

        public string TrickId;

        /// <summary>
        /// Read only when LevelType is Status; Trick levels use TrickId on the right and
        /// LastTrickId on the left.
        /// </summary>
        public StatusRewardOption StatusRewardLeft;
        public StatusRewardOption StatusRewardRight;
    }

    [System.Serializable]
    public class StatusRewardOption
    {
        public enum Type { Cores, SupplyDropToken, SupplyDropTime, CoreReactor, ExperienceMultiplier}

        public Type RewardType;
        /// <summary>
        /// RedeemStatusReward reads this amount only when RewardType is Cores.
        /// </summary>
        public int Cores;
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised after a reward is granted and LevelingProgress has advanced, but before the delayed
    /// save runs.
    /// </summary>
    public delegate void LevelRedeemedDelegate();

    public event LevelRedeemedDelegate OnLevelRedeemed;

    #endregion

    #region Redeem Delegates

    /// <summary>
    /// Each redeem delegate returns whether the grant succeeded. An unset handler counts as a
    /// failure, so the reward stays on offer.
    /// </summary>
    public delegate bool RedeemTrickDelegate(string trickId);

    public delegate bool RedeemCoresDelegate(int cores);

    public delegate bool RedeemSupplyDropTokenDelegate();

    public delegate bool RedeemBoostCapacityDelegate();

    public delegate bool RedeemBoostRechargeDelegate();

    public delegate bool RedeemSupplyDropTimeDelegate();

    public delegate bool RedeemCoreReactorIncreaseDelegate();

    public delegate bool RedeemExperienceMultiplerDelegate();

    /// <summary>
    /// Sibling components such as the Redeem* behaviours assign these. Assigning replaces any
    /// previous handler rather than adding to it.
    /// </summary>
    public RedeemTrickDelegate RedeemTrickHandler;

    public RedeemCoresDelegate RedeemCoresHandler;

    public RedeemSupplyDropTokenDelegate RedeemSupplyDropTokenHandler;

    public RedeemBoostCapacityDelegate RedeemBoostCapacityHandler;

    public RedeemBoostRechargeDelegate RedeemBoostRechargeHandler;

    public RedeemSupplyDropTimeDelegate RedeemSupplyDropTimeHandler;

    public RedeemCoreReactorIncreaseDelegate RedeemCoreReactorIncreaseHandler;

    public RedeemExperienceMultiplerDelegate RedeemExperienceMultiplierHandler;
    #endregion

    /// <summary>
    /// Last trick the player has unlocked.
    /// </summary>
    public string LastTrickId { get; private set; }

    [SerializeField]
    LevelReward[] m_levelRewards;

    /// <summary>
    /// Get the number of rewards the player has received.
    /// </summary>
    public int LevelingProgress { get; set; }

    public LevelReward[] LevelRewards
    {
        get { return m_levelRewards; }
    }

    /// <summary>
    /// Resolved in Awake from the app singleton; outside the editor, LevelAvailable reads the
    /// player's level from m_levelControl.
    /// </summary>
    private LevelControl m_levelControl;
    private TrickControl m_trickControl;
    private AnalyticsControl m_analyticsControl;

    /// <summary>
    /// Trick id used as LastTrickId until that trick is unlocked, and as the fallback when no
    /// locked trick reward is found.
    /// </summary>
    [SerializeField]
    private string m_startingTrick;

    public string StartingTrickName { get { return m_startingTrick; } }

    #region Singleton

    private static LevelProgressControl s_instance;

    /// <summary>
    /// Creates the control on first access by instantiating the LevelProgress prefab from
    /// Resources. s_instance is assigned only here, so a copy placed in a scene some other way is
    /// not returned.
    /// </summary>
    public static LevelProgressControl Instance
    {
        get
        {
            if (s_instance != null) return s_instance;
            
            var original = UnityEngine.Resources.Load<LevelProgressControl>("LevelProgress");
            s_instance = Object.Instantiate(original);
            
            return s_instance;
        }
    }

    #endregion

    /// <summary>
    /// Caches the trick control before LoadProgress runs, because LoadProgress computes LastTrickId
    /// through m_trickControl. Without the app singleton, m_levelControl stays null.
    /// </summary>
    void Awake()
    {
        var app = SingletonBehaviour<SpheroApp>.Instance;
        if (app != null)
        {
            m_levelControl = app.LevelControl;
            m_analyticsControl = app.AnalyticsControl;
        }
        m_trickControl = LazySingletonBehaviour<TrickControl>.Instance;

        LoadProgress();
    }

    /// <summary>
    /// Returns true if there's another reward the player should choose from.
    /// </summary>
    /// <returns></returns>
    public bool LevelAvailable()
    {
        // In the editor the level gate is skipped, so every reward in the table can be tried in
        // turn.
        if (Application.isEditor) return (LevelingProgress < m_levelRewards.Count());
        // A reward is open while the level exceeds the redeemed count plus one. At level 3 with 1
        // redeemed, 3 > 2 is true; after the second redemption, 3 > 3 is false. So level 1 opens
        // nothing and level N opens N - 1 rewards.
        return m_levelControl.Level > LevelingProgress + 1;
    }

    /// <summary>
    /// Get the reward the user will be choosing from when they go to the menu.
    /// </summary>
    /// <returns></returns>
    public LevelReward GetCurrentLevelReward()
    {
        int levelProgress = LevelingProgress;
        // The bound is needed besides LevelAvailable, because a high level can still pass that
        // check after the table is used up; the bound stops indexing past the array's end.
        if (LevelAvailable() && levelProgress < m_levelRewards.Count())
        {
            // Clamps a negative LevelingProgress, which the public setter allows, to the first
            // entry.
            int progressIndex = Mathf.Max(0, levelProgress);
            return m_levelRewards[progressIndex];
        }
        return null;
    }

    public void GetCurrentRewardOptions(out RewardOption left, out RewardOption right)
    {
        var level = GetCurrentLevelReward();

        // Either both options are built or both are null, so callers need check only one.
        if (level != null)
        {
            left = new RewardOption(this, level, true);
            right = new RewardOption(this, level, false);
        }
        else
        {
            left = null;
            right = null;
        }
    }

    #region Storage / Loading / Saving

    private PlayerPrefsProgressStorage m_progressStorage = new PlayerPrefsProgressStorage();

    public void LoadProgress()
    {
        // non-soul control load (menu flag)

        var data = m_progressStorage.Load();

        // LastTrickId is recomputed from trick unlock state rather than taken from the saved
        // value.
        LastTrickId = CalculateLastTrickId();

        var app = SingletonBehaviour<SpheroApp>.Instance;

        if (app != null)
        {
            var controlInstance = app.Sphero.SoulControl;

            if (controlInstance != null)
            {
                // The soul control is the primary store, so its count overrides the PlayerPrefs
                // value.
                LevelingProgress = controlInstance.LevelRewardsUnlocked;

                return;
            }
        }

        LevelingProgress = data.LevelProgress;
    }

    /// <summary>
    /// Finds the trick that the left option of a Trick level will offer. Until the starting trick
    /// is unlocked, that is the starting trick. After that, it is the first Trick reward in table
    /// order whose trick is still locked. Missing trick ids are logged and skipped. If no reward
    /// trick is locked, the starting trick is returned again. Without a trick control there is no
    /// unlock state to check, so the starting trick is used.
    /// </summary>
    private string CalculateLastTrickId()
    {
        if (m_trickControl == null)
        {
            return m_startingTrick;
        }

        var startingRewardTrick = m_trickControl.GetTrickById(m_startingTrick);
        if (startingRewardTrick == null)
        {
            DLog.Error("LevelProgressControl: Unable to find starting trick");
            return m_startingTrick;
        }

        if (!startingRewardTrick.IsUnlocked)
        {
            return m_startingTrick;
        }

        foreach (var tmpReward in m_levelRewards)
        {
            if (tmpReward.LevelType == LevelReward.Type.Trick)
            {
                var rewardTrick = m_trickControl.GetTrickById(tmpReward.TrickId);
                if (rewardTrick != null)
                {
                    if (!rewardTrick.IsUnlocked)
                    {
                        return tmpReward.TrickId;
                    }
                }
                else
                {
                    DLog.Error("LevelProgressControl: Unable to find trick - " + tmpReward.TrickId);
                }
            }
        }

        DLog.Error("LevelProgressControl - Unable to find trick reward that is locked");

        return m_startingTrick;
    }


    private void SaveProgress()
    {
        // non-soul control save (menu flag)
        m_progressStorage.Save(this);

        var app = SingletonBehaviour<SpheroApp>.Instance;

        if (app != null)
        {
            var controlInstance = app.Sphero.SoulControl;

            if (controlInstance != null)
            {
                // The byte cast keeps only the low eight bits, so a count of 256 would be stored
                // as 0; the count has to stay within 255 to survive a round trip.
                controlInstance.LevelRewardsUnlocked = (byte) LevelingProgress;
            }
        }
    }

    #endregion

    /// <summary>
    /// Progress advances only when the grant reports success, so a failed or unhandled reward stays
    /// on offer. OnLevelRedeemed fires at once, while the save waits for the coroutine, which needs
    /// this component's GameObject to be active.
    /// </summary>
    public void RedeemReward(bool left)
    {
        if (RedeemReward(GetCurrentLevelReward(), left))
        {
            LevelingProgress++;
            StartCoroutine(DelayedProgressIncrease());
            if (OnLevelRedeemed != null) OnLevelRedeemed();
        }
    }

    private System.Collections.IEnumerator DelayedProgressIncrease()
    {
        yield return new WaitForSeconds(0.1f); //wait briefly, then save
        SaveProgress();
    }

    private bool RedeemReward(LevelReward reward, bool left)
    {
        // In the editor every redemption succeeds without calling any handler, even for a null
        // reward, so progress can be stepped through without a robot.
        if (Application.isEditor)
        {
            // dev always succeeds
            return true;
        }

        if (reward == null) return false;

        switch (reward.LevelType)
        {
            case LevelReward.Type.Status:
                if (m_analyticsControl != null)
                {
                    // Read before SaveProgress writes the new count, so the event name carries the
                    // number of rewards redeemed before this one.
                    int currentLevel = SingletonBehaviour<SpheroApp>.Instance.Sphero.SoulControl.LevelRewardsUnlocked;
                    Dictionary<string, string> parameters = new Dictionary<string, string> {
                        {"Option", left ? "Left" : "Right"}
                    };
                    m_analyticsControl.Log ("LevelReward" + currentLevel, parameters, false);
                }
                return RedeemStatusReward(left ? reward.StatusRewardLeft : reward.StatusRewardRight);
            case LevelReward.Type.Trick:
                // Left grants the carried-over trick, then moves LastTrickId to this level's trick
                // only if the grant succeeded. Right grants this level's trick and keeps LastTrickId.
                bool redeemSucceeded = RedeemTrick(left ? LastTrickId : reward.TrickId);
                if (left && redeemSucceeded) LastTrickId = reward.TrickId;
                return redeemSucceeded;
        }

        return false;
    }

    /// <summary>
    /// Maps each status type to its handler and passes Cores only for the Cores type. A missing
    /// handler or an unlisted type yields false.
    /// </summary>
    private bool RedeemStatusReward(StatusRewardOption statusRewardOption)
    {
        switch (statusRewardOption.RewardType)
        {
            case StatusRewardOption.Type.Cores:
            {
                return RedeemCoresHandler != null && RedeemCoresHandler(statusRewardOption.Cores);
            }
            case StatusRewardOption.Type.SupplyDropToken:
            {
                return RedeemSupplyDropTokenHandler != null && RedeemSupplyDropTokenHandler();
            }
            case StatusRewardOption.Type.SupplyDropTime:
            {
                return RedeemSupplyDropTimeHandler != null && RedeemSupplyDropTimeHandler();
            }
            case LevelProgressControl.StatusRewardOption.Type.CoreReactor:
            {
                return RedeemCoreReactorIncreaseHandler != null && RedeemCoreReactorIncreaseHandler();
            }
            case StatusRewardOption.Type.ExperienceMultiplier:
            {
                return RedeemExperienceMultiplierHandler != null && RedeemExperienceMultiplierHandler();
            }
            default:
            {
                return false;
            }
        }
	}

    private bool RedeemTrick(string trickId)
    {
        return RedeemTrickHandler != null && RedeemTrickHandler(trickId);
    }
}
