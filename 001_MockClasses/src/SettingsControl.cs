/*
 * Stores the app's user settings and progress flags in Unity PlayerPrefs and exposes each one as a
 * property or accessor pair on a MonoBehaviour. Booleans are stored as ints. Most getters write
 * their default the first time a key is missing, so reading a setting can change what is stored.
 * Several setters raise events so listeners can react to handedness, drive control type, UI color
 * scheme, selected trick and mailing-list changes. Per-launch flags live only in memory and are
 * cleared when the app pauses, while FirstLaunch is decided once in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SettingsControl : MonoBehaviour, IMissionCompletionRecorder {
    #region Public Settings Fields

    /// <summary>
    /// Fallback color that the Color getter writes into PlayerPrefs when no stored hue is found; it
    /// is static readonly, so every instance shares the same value.
    /// </summary>
    public static readonly HSLColor kDefaultColor = new HSLColor(3.455752f, 1, .41f);
    
    /// <summary>
    /// These strings are the actual PlayerPrefs key names, so changing one makes previously saved
    /// data under the old name unreachable and the setting falls back to its default.
    /// </summary>
    const string kAutoHeadingAdjust = "AutoHeadingAdjust";
    const string kSpeedScale = "SpeedScale";
    const string kColor = "Color";
    const string kHue = "Hue";
    const string kSaturation = "Saturation";
    const string kLightness = "Lightness";
    const string kFirstRun = "FirstRun";
    const string kPreviouslyLaunched = "PreviouslyLaunched";
    const string kHasSpheroBeenNamed = "HasSpheroBeenNamed";
    const string kSpheroName = "SpheroName";
    const string kDontShowCampaignTutorial = "DontShowNewTutorial";
    const string kDontShowJustDriveTutorial = "DontShowJustDriveTutorial";
    const string kHasSound = "HasSound";
    const string kAutoSleepTimer = "AutoSleepTimer";
    const string kDontShowRateGame = "DontShowRateGame";
    const string kGameHasBeenRated = "GameHasBeenRated";
    const string kRateGameLaunches = "RateGameLaunchCount";
    const string kLevelInOtherApps = "LevelInOtherApps";
    const string kRightHanded = "RightHandedMode";
    const string kNeedsSupplyDropTutorialKey = "NeedsSupplyDropTutorial";

    public const int kMinLevelForRateGame = 10;
    const bool kRightHandDefault = false;
    const bool kNeedsSupplyDropTutorialDefault = true;
    const string kDefaultSpheroName = "Anonymous";
    /// <summary>
    /// Value that AutoSleepTimer writes and returns the first time its key is absent.
    /// </summary>
    const int kDefaultAutoSleepDelay = 600;
    /// <summary>
    /// Returned and stored by LaunchesSinceLastRateGameNotification before anything else has set
    /// the count.
    /// </summary>
    const int kRateGameLaunchesDefaultValue = -1;

    /// <summary>
    /// Reads a boolean stored as an int, where any nonzero value counts as true. If the key is
    /// absent, it persists the default as 1 or 0 before returning it, so later reads see the same
    /// value even if the default argument changes.
    /// </summary>
    bool GetBooleanKeyWithDefault(string key, bool defaultValue) {
        if( PlayerPrefs.HasKey(key) ) {
            return PlayerPrefs.GetInt(key) != 0;
        } else {
            PlayerPrefs.SetInt(key, defaultValue ? 1 : 0);
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes 1 for true and 0 for false, which matches the nonzero test in
    /// GetBooleanKeyWithDefault.
    /// </summary>
    void SetBooleanKey(string key, bool val) {
        PlayerPrefs.SetInt(key, val ? 1 : 0);
    }
    #endregion Public Settings Fields
    #region Supply Drop Tutorial

    public bool NeedsSupplyDropTutorial {
        // Defaults to true, so the supply drop tutorial is reported as needed until something sets
        // it to false.
        get { return GetBooleanKeyWithDefault(kNeedsSupplyDropTutorialKey, true); }
        set { SetBooleanKey(kNeedsSupplyDropTutorialKey, value); }
    }

    #endregion
    #region Set Trick Usage

    /// <summary>
    /// The trick name is used directly as the PlayerPrefs key, so trick names share one key space
    /// with every other setting in this class.
    /// </summary>
    public void SetTrickUseValue(string name, bool used) {
        SetBooleanKey(name, used);
    }

    /// <summary>
    /// An unknown trick reads as unused, and false is stored for it on that first read.
    /// </summary>
    public bool GetTrickUseValue(string name) {
        return GetBooleanKeyWithDefault(name, false);
    }

    #endregion Set Trick Usage
    #region New Tricks Available

    const string kNewTrickAvailableIgnoreCount = "NewTrickAvailableIgnoreCount";

    public void SetNewTrickAvailableIgnoreCount(int count) {
        PlayerPrefs.SetInt(kNewTrickAvailableIgnoreCount, count);
    }

    /// <summary>
    /// Returns the stored count, or stores and returns 0 on first use.
    /// </summary>
    public int GetNewTrickAvailableIgnoreCount() {
        if (PlayerPrefs.HasKey(kNewTrickAvailableIgnoreCount)) {
            return PlayerPrefs.GetInt(kNewTrickAvailableIgnoreCount);
        }
        PlayerPrefs.SetInt(kNewTrickAvailableIgnoreCount, 0);
        return 0;
    }

    #endregion New Tricks Available

    #region Device Country

    /// <summary>
    /// The editor and non-Android players report "US"; on an Android device the Android Locale is
    /// queried through JNI, which only works on an Android player.
    /// </summary>
    public string DeviceCountryCode {
        get {
            // Editor runs are caught first because Application.platform can report the build
            // target while in the editor, and the JNI path needs a real Android player.
            if (Application.isEditor || Application.platform != RuntimePlatform.Android)
                return "US";
            else
                return GetCountryCode();
        }
    }

    #endregion Device Country

    #region Handedness 
    /// <summary>
    /// Raised only by the IsRightHanded setter, and only when the new value differs from the stored
    /// one.
    /// </summary>
    public event EventHandler<HandednessChangedEventArgs> HandednessChanged;

    public class HandednessChangedEventArgs : EventArgs {
        public HandednessChangedEventArgs(bool isRightHanded) {
            IsRightHanded = isRightHanded;
        }

        public bool IsRightHanded { get; private set; }
    }

    #endregion Handedness

    #region Backing Fields
    /// <summary>
    /// Supplies the first-read default for DoesAutoHeadingAdjust: on for the iPhone player and off
    /// on every other platform.
    /// </summary>
    private bool AutoHeadingAdjustDefaultOnForPlatform()
    {
        RuntimePlatform plat = Application.platform;
        if (plat == RuntimePlatform.IPhonePlayer)
            return true;
        else
            return false;
    }
    #endregion Backing Fields

    #region Control Type
    /// <summary>
    /// Raised through OnTiltModeChanged when the DriveControlType setter stores a value different
    /// from the previous one.
    /// </summary>
    public event EventHandler<DriveControlTypeChangedEventArgs> DriveControlTypeChanged;
    #endregion

    #region Auto-heading
    public bool DoesAutoHeadingAdjust
    {
        get
        {
            // On Android the getter returns false before touching PlayerPrefs, so a value stored
            // by the setter there is kept but ignored when read.
            if (Application.platform == RuntimePlatform.Android)
                return false;

            // On first read the platform default is persisted, so a later platform check cannot
            // change an existing user's setting.
            if (!PlayerPrefs.HasKey(kAutoHeadingAdjust))
            {
                bool val = AutoHeadingAdjustDefaultOnForPlatform();
                PlayerPrefs.SetInt(kAutoHeadingAdjust, val ? 1 : 0);
                return val;
            }
            // Only a stored 1 counts as true here, unlike GetBooleanKeyWithDefault, which accepts
            // any nonzero value.
            return PlayerPrefs.GetInt(kAutoHeadingAdjust) == 1;
        }
        set
        {
            int iVal = value ? 1 : 0;
            PlayerPrefs.SetInt(kAutoHeadingAdjust, iVal);
        }
    }
    #endregion Auto-heading

    #region Push
    private const string kPushEnabledKey = "PushEnabled";
    /// <summary>
    /// Stored as a plain int with no range check; the default is 0 and is written on first read.
    /// </summary>
    public int PushEnabled { get{
        if(!PlayerPrefs.HasKey(kPushEnabledKey)) {
            PlayerPrefs.SetInt(kPushEnabledKey, 0);
            return 0;
        } else {
            return PlayerPrefs.GetInt(kPushEnabledKey);
        }
    } set {
        PlayerPrefs.SetInt(kPushEnabledKey, value);
    }}
    #endregion

    #region Got A Reward
    private const string kHasReceivedAReward = "ReceivedAReward";
    public bool HasReceivedAReward {
        get {
            return GetBool(kHasReceivedAReward, false);
        }
        set {
            PlayerPrefs.SetInt(kHasReceivedAReward, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Static helper with the same store-default-on-miss behaviour as GetBooleanKeyWithDefault, but
    /// a different reading rule.
    /// </summary>
    private static bool GetBool(string key, bool def) {
        if(!PlayerPrefs.HasKey(key)) {
            int newVal = def ? 1 : 0;
            PlayerPrefs.SetInt(key, newVal);
            return def;
        } else {
            int val = PlayerPrefs.GetInt(key);
            // Only exactly 1 reads as true, so a stored 2 reads false here but true through
            // GetBooleanKeyWithDefault.
            return val == 1;
        }
    }
    #endregion Got A Reward

    #region Expo Drive

    const string kExpoDriveEnabledKey = "ExpoDriveEnabled";

    public bool ExpoEnabled
    {
        get
        {
            // The expo drive setting defaults to enabled, and that default is saved on the first
            // read.
            if (!PlayerPrefs.HasKey(kExpoDriveEnabledKey))
            {
                PlayerPrefs.SetInt(kExpoDriveEnabledKey, 1);
                return true;
            }

            return PlayerPrefs.GetInt(kExpoDriveEnabledKey) == 1;
        }

        set
        {
            int iVal = value ? 1 : 0;
            PlayerPrefs.SetInt(kExpoDriveEnabledKey, iVal);
        }
    }

    #endregion

    #region First Viewed Cinematic

    const string kFirstCinematicView = "FirstCinematicView";

    public bool FirstCinematicView { 
        get{ 
            // Defaults to true, so callers see a first viewing until something assigns false.
            if(!PlayerPrefs.HasKey(kFirstCinematicView)) {
                PlayerPrefs.SetInt(kFirstCinematicView, 1);
                return true;
            } else {
                return PlayerPrefs.GetInt(kFirstCinematicView) == 1;
            }
        } 
        set {
            int iVal = value ? 1 : 0;
            PlayerPrefs.SetInt(kFirstCinematicView, iVal);
        }
    }
    #endregion

    #region Supply Drop Tutorial Completed

    const string kSupplyDropTutorialCompleted = "SupplyDropTutorialCompleted";

    public bool SupplyDropTutorialComplete { 
        get{ 
            // Defaults to not completed, and stores 0 the first time it is read.
            if(!PlayerPrefs.HasKey(kSupplyDropTutorialCompleted)) {
                PlayerPrefs.SetInt(kSupplyDropTutorialCompleted, 0);
                return false;
            } else {
                return PlayerPrefs.GetInt(kSupplyDropTutorialCompleted) == 1;
            }
        } 
        set {
            int iVal = value ? 1 : 0;
            PlayerPrefs.SetInt(kSupplyDropTutorialCompleted, iVal);
        }
    }
    #endregion
    #region First Run
    /// <summary>
    /// Uses its own key, separate from FirstLaunch, which CheckForFirstLaunch sets. It stays true
    /// across launches until code assigns false.
    /// </summary>
    public bool IsFirstRun { 
        get{ 
            if(!PlayerPrefs.HasKey(kFirstRun)) {
                PlayerPrefs.SetInt(kFirstRun, 1);
                return true;
            } else {
                return PlayerPrefs.GetInt(kFirstRun) == 1;
            }
        } 
        set {
            int iVal = value ? 1 : 0;
            PlayerPrefs.SetInt(kFirstRun, iVal);
        }
    }

    #endregion First Run

    #region Sound
    public bool HasSound { 
        get{ 
            if(!PlayerPrefs.HasKey(kHasSound)) {
                PlayerPrefs.SetInt(kHasSound, 1);
                return true;
            } else {
                return PlayerPrefs.GetInt(kHasSound, 1) == 1;
            }
        } 
        set {
            PlayerPrefs.SetInt(kHasSound, value ? 1 : 0);
        }
    }
    #endregion Sound

    #region DriveControlType

    const string kDriveControlType = "DriveControlType";

    public DriveControlType DriveControlType
    {
        get
        {
            // A missing key stores 0 and reports JOYSTICK, so JOYSTICK is taken to be enum value
            // 0.
            if (!PlayerPrefs.HasKey(kDriveControlType))
            {
                PlayerPrefs.SetInt(kDriveControlType, 0);
                return DriveControlType.JOYSTICK;
            }

            // The cast has no range check, so a stored int that matches no enum member is returned
            // unchanged as an undefined DriveControlType.
            return (DriveControlType)PlayerPrefs.GetInt(kDriveControlType, 0);
        }

        set
        {
            // The old value is read before the write, and that read may itself store the default
            // 0. For example, with nothing stored, assigning JOYSTICK finds no change and raises
            // no event.
            bool isNew = DriveControlType != value;
            PlayerPrefs.SetInt(kDriveControlType, (int)value);

            if (isNew)
            {
                // The event args read the property again after the write, so they carry the value
                // just stored.
                OnTiltModeChanged(new DriveControlTypeChangedEventArgs(DriveControlType));
            }
        }
    }

    /// <summary>
    /// Handlers are invoked synchronously on the caller's thread, with this instance as sender.
    /// </summary>
    protected virtual void OnTiltModeChanged(DriveControlTypeChangedEventArgs e)
    {
        if (DriveControlTypeChanged != null)
            DriveControlTypeChanged(this, e);
    }

    #endregion

    #region Level In Other Apps
    public bool DoesLevelInOtherApps {
        get {
            if(!PlayerPrefs.HasKey(kLevelInOtherApps)) {
                PlayerPrefs.SetInt(kLevelInOtherApps, 0);
                return false;
            }
            else {
                return PlayerPrefs.GetInt(kLevelInOtherApps, 0) == 1;
            }
        }
        set {
            PlayerPrefs.SetInt(kLevelInOtherApps, value ? 1 : 0);
        }
    }
    #endregion

    #region Speed Scale

    /// <summary>
    /// Defaults to 0.5 and is stored without clamping, so any float assigned is returned as is.
    /// </summary>
    public float SpeedScale
    {
        get {
            if (!PlayerPrefs.HasKey(kSpeedScale)) {
                PlayerPrefs.SetFloat(kSpeedScale, .5f);
                return 0.5f;
            } else
                return PlayerPrefs.GetFloat(kSpeedScale);
        }
        set {
            PlayerPrefs.SetFloat(kSpeedScale, value);
        }
    }
    #endregion Speed Scale

    #region Color

    const string kHslaColorKey = "ColorHue";

    public HSLColor Color {
        get {
            if (!PlayerPrefs.HasKey(kHslaColorKey)) { // looking for hue key, but need to get all three
                // Assigning through the setter writes all three hue, saturation and lightness keys
                // via SetColor, so the reads below find values even on a first run.
                Color = kDefaultColor;
                }

            // These literal key names must stay in step with SetColor, which writes the same three
            // keys.
            float hue = PlayerPrefs.GetFloat("ColorHue");
            float sat = PlayerPrefs.GetFloat("ColorSaturation");
            float lig = PlayerPrefs.GetFloat("ColorLightness");
            return new HSLColor(hue, sat, lig);
        }
        set {
            SetColor(value.Hue, value.Saturation, value.Lightness);
        }
    }

    #endregion

    #region Drive UI
    public class DriveUIColorSchemeChangedEventArgs : EventArgs {
        public DriveUIColorSchemeChangedEventArgs(string name) {
            ColorSchemeName = name;
        }

        public string ColorSchemeName { get; private set; }

    }

    const string kDriveUIColorScheme = "DriveUIColorScheme";
    const string kDefaultDriveUIColorScheme = "DriveBlue";

    public string DriveUIColorScheme
    {
        get
        {
            // The default scheme name is stored on first read, and the value is then read back
            // from PlayerPrefs.
            if (!PlayerPrefs.HasKey(kDriveUIColorScheme))
            {
                PlayerPrefs.SetString(kDriveUIColorScheme, kDefaultDriveUIColorScheme);
            }
            return PlayerPrefs.GetString(kDriveUIColorScheme);
        }
        set {
            // The change event fires on every assignment, even when the scheme name is the same as
            // before.
            PlayerPrefs.SetString(kDriveUIColorScheme, value);
            if(DriveUIColorSchemeChanged != null) {
                DriveUIColorSchemeChanged(this, new DriveUIColorSchemeChangedEventArgs(value));
            }
        }
    }
    public event EventHandler<DriveUIColorSchemeChangedEventArgs> DriveUIColorSchemeChanged;
    #endregion 

    #region Active Trick
    public class SelectedTrickChangedEventArgs : EventArgs {
        public SelectedTrickChangedEventArgs() {

        }
        public string TrickId { get; set; }

    }

    const string kSelectedTrickIdKey = "SelectedTrick";
    static string kDefaultTrickId = "rainbow";

    public event EventHandler<SelectedTrickChangedEventArgs> OnSelectedTrickUpdated;

    public string SelectedTrickId
    {
        get
        {
            if (!PlayerPrefs.HasKey(kSelectedTrickIdKey))
            {
                // The first read goes through the setter, so OnSelectedTrickUpdated fires with the
                // default id during a getter call.
                SelectedTrickId = kDefaultTrickId;
            }
            return PlayerPrefs.GetString(kSelectedTrickIdKey);
        }
        set {
            PlayerPrefs.SetString(kSelectedTrickIdKey, value);
            if(OnSelectedTrickUpdated != null) {
                SelectedTrickChangedEventArgs args = new SelectedTrickChangedEventArgs();
                args.TrickId = value;
                OnSelectedTrickUpdated(this, args);
            }
        }
    }

    /// <summary>
    /// Exposes the static default so callers can compare against it or reset to it without reading
    /// PlayerPrefs.
    /// </summary>
    public string DefaultTrickId {
        get {
            return SettingsControl.kDefaultTrickId;
        }
    }
    #endregion Active Trick

    #region Last Modifiers

    const string kLastModifiers = "LastModifiersString";

    public string LastModifiersString
    {
        get
        {
            if(!PlayerPrefs.HasKey(kLastModifiers))
            {
                // The default is written through the setter on first read; the getter then always
                // returns whatever PlayerPrefs holds.
                LastModifiersString = "jig,1,0,2000$shamrock,0,1,1$spin,0,1,1$moonwalk,0,1,2000$t-work,0,1,1$twork1,0,1,2000$code3,0,1,1";
            }
            return PlayerPrefs.GetString(kLastModifiers);
        }
        set
        {
            PlayerPrefs.SetString(kLastModifiers, value);
        }
    }

    #endregion Last Modifiers

    #region Tutorial

    /// <summary>
    /// Private and read by nothing in this class; it stores 0 as its default on the first read.
    /// </summary>
    bool DontShowCampaignTutorial {
        get {
            if (!PlayerPrefs.HasKey(kDontShowCampaignTutorial)) {
                PlayerPrefs.SetInt(kDontShowCampaignTutorial, 0);
                return false;
            }
            return PlayerPrefs.GetInt(kDontShowCampaignTutorial) != 0;
        }
        set {
            PlayerPrefs.SetInt(kDontShowCampaignTutorial, value ? 1 : 0);
        }
    }

    bool DontShowJustDriveTutorial {
        get {
            if (!PlayerPrefs.HasKey(kDontShowJustDriveTutorial)) {
                PlayerPrefs.SetInt(kDontShowJustDriveTutorial, 0);
                return false;
            }
            return PlayerPrefs.GetInt(kDontShowJustDriveTutorial) != 0;
        }
        set {
            PlayerPrefs.SetInt(kDontShowJustDriveTutorial, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Kept in memory only, reset on launch and cleared by OnApplicationPause.
    /// </summary>
    bool HasShownCampaignTutorialThisLaunch { get; set; }
    bool HasShownJustDriveTutorialThisLaunch { get; set; }

    #endregion Tutorial

    #region Game Modes

    #region Challenge Completion

    const string kTutorialChallengeId = "tutorial";

    /// <summary>
    /// The challenge id is itself the PlayerPrefs key, and the level overwrites any earlier value,
    /// so recording a lower level replaces a higher one. A null id is ignored.
    /// </summary>
    public void RecordChallengeCompletion(string id, int level) {
        if(id == null) {
            return;
        }
        PlayerPrefs.SetInt(id, level);
    }

    public int GetChallengeCompletionLevel(string id) {
        // An id that was never recorded reads as level 0 and is not stored.
        return PlayerPrefs.GetInt(id, 0);
    }

    #endregion Challenge Completion

    #region Modes

    /// <summary>
    /// True once any level above 0 has been recorded under the "tutorial" id. For example,
    /// RecordChallengeCompletion("tutorial", 1) makes this true.
    /// </summary>
    public bool IsTutorialChallengeCompleted { get { return GetChallengeCompletionLevel(kTutorialChallengeId) > 0; } }

    #endregion Modes

    #endregion Game Modes

    #region Teaser
    /// <summary>
    /// Not persisted; OnApplicationPause resets HasShownTeaserThisLaunch, while ChosenTeaser keeps
    /// its value in memory.
    /// </summary>
    public bool HasShownTeaserThisLaunch { get; set; }
    public int ChosenTeaser { get; set; }
    #endregion Teaser

    #region First Launch
    /// <summary>
    /// Set once in Awake by CheckForFirstLaunch, and it stays fixed for the life of this component.
    /// </summary>
    public bool FirstLaunch { get; private set; }
    #endregion

    #region Sphero Has Been Named
    public bool SpheroHasBeenNamed { 
        get {
            // No default is stored here; a missing key simply reads as false.
            return PlayerPrefs.GetInt(kHasSpheroBeenNamed, 0) != 0;
        }
        private set {
            PlayerPrefs.SetInt(kHasSpheroBeenNamed, value ? 1 : 0);
        }
    }
    #endregion Sphero Has Been Named

    #region Sphero Name
    public string SpheroName {
        get {
            // Returns "Anonymous" when no name is stored, without writing that default.
            return PlayerPrefs.GetString(kSpheroName, kDefaultSpheroName);
        }
        set {
            PlayerPrefs.SetString(kSpheroName, value);
            // Any assignment, even of the default name, marks the Sphero as named, which is the
            // only way that flag is set.
            this.SpheroHasBeenNamed = true;
        }
    }
    #endregion Sphero Name

    #region Auto Sleep
    /// <summary>
    /// Stored as an int with no range check; the default is written on first read.
    /// </summary>
    public int AutoSleepTimer {
        get {
            if (PlayerPrefs.HasKey(kAutoSleepTimer)) {
                return PlayerPrefs.GetInt(kAutoSleepTimer);
            } else {
                PlayerPrefs.SetInt(kAutoSleepTimer, kDefaultAutoSleepDelay);
                return kDefaultAutoSleepDelay;
            }
        }

        set {
            PlayerPrefs.SetInt(kAutoSleepTimer, value);
        }
    }
    #endregion Auto Sleep

    #region Rating

    /// <summary>
    /// Plain stored counter; the getter does not increment it, so callers must assign each new
    /// value.
    /// </summary>
    public int LaunchesSinceLastRateGameNotification {
        get {
            if(PlayerPrefs.HasKey(kRateGameLaunches)) {
                return PlayerPrefs.GetInt(kRateGameLaunches);
            } else {
                PlayerPrefs.SetInt(kRateGameLaunches, kRateGameLaunchesDefaultValue);
                return kRateGameLaunchesDefaultValue;
            }
        }
        set {
            PlayerPrefs.SetInt(kRateGameLaunches, value);
        }
    }

    public bool HasShownRatingNotificationThisLaunch { get; set; }

    /// <summary>
    /// Uses the nonzero-is-true helper; defaults to false and stores that default on the first
    /// read.
    /// </summary>
    public bool DontShowRateGame {
        get {
            return GetBooleanKeyWithDefault(kDontShowRateGame, false);
        }
        set {
            SetBooleanKey(kDontShowRateGame, value);
        }
    }

    public bool HasGameBeenRated {
        get {
            return GetBooleanKeyWithDefault(kGameHasBeenRated, false);
        }
        set {
            SetBooleanKey(kGameHasBeenRated, value);
        }
    }

    #endregion Rating
    #region Right Handed Mode

    public bool IsRightHanded {
        get {
            if(!PlayerPrefs.HasKey(kRightHanded)) {
                PlayerPrefs.SetInt(kRightHanded, kRightHandDefault ? 1 : 0);
                return kRightHandDefault;
            }
            else {
                return PlayerPrefs.GetInt(kRightHanded) != 0;
            }
} set {
        // The comparison reads the getter, which can first store the default false. Assigning
        // false with nothing stored therefore writes 0 and returns early without raising
        // HandednessChanged.
        if(value == IsRightHanded) {
            return;
        }
        PlayerPrefs.SetInt(kRightHanded, value ? 1 : 0);
        if(HandednessChanged != null) {
            HandednessChanged(this, new HandednessChangedEventArgs(value));
        }
    }
    }

    #endregion Right Handed Mode

    #region Ask To Join Mailing List
    public event EventHandler<JoinedMailingListChangedEventArgs> JoinedMailingListChanged;

    public bool JoinedMailingList {
        get {
            if(!PlayerPrefs.HasKey(kJoinedMailingList)) {
                PlayerPrefs.SetInt(kJoinedMailingList, 0);
                return false;
            }
            else {
                return PlayerPrefs.GetInt(kJoinedMailingList) != 0;
            }
} set {
        // Only a real change is written and announced, so assigning the current value leaves
        // storage alone and raises no event.
        if(value != JoinedMailingList) {
            PlayerPrefs.SetInt(kJoinedMailingList, value ? 1 : 0);
            if(JoinedMailingListChanged != null) {
                JoinedMailingListChanged(this, new JoinedMailingListChangedEventArgs(value));
            }
        }
    }
    }

    /// <summary>
    /// A const may be declared after its use in C#, so this placement does not affect the property
    /// above.
    /// </summary>
    const string kJoinedMailingList = "JoinedMailingList";

    public class JoinedMailingListChangedEventArgs : EventArgs {
        public JoinedMailingListChangedEventArgs(bool joinedMailingList) {
            JoinedMailingList = joinedMailingList;
        }
        public bool JoinedMailingList { get; private set; }
    }

    #endregion Ask to Join Mailing List

    #region Supports Main Menu

    public bool SupportsMainMenu {
        get {
            RuntimePlatform plat = Application.platform;

            if (plat == RuntimePlatform.IPhonePlayer)
                return true;
            else
				return true;
        }
    }
    #endregion Supports Main Menu

    #region Monobehaviour
    /// <summary>
    /// Runs first-launch detection as soon as the component loads, before other code can read
    /// FirstLaunch.
    /// </summary>
    void Awake() {
        CheckForFirstLaunch();
    }

    /// <summary>
    /// Clearing the per-launch flags on pause makes a resume behave like a fresh launch for
    /// tutorials, teasers and rating prompts. Resuming does nothing here.
    /// </summary>
    void OnApplicationPause(bool paused) {
        if(paused) {
            HasShownCampaignTutorialThisLaunch = false;
            HasShownJustDriveTutorialThisLaunch = false;
            HasShownTeaserThisLaunch = false;
            HasShownRatingNotificationThisLaunch = false;

        }
    }
    #endregion
    #region Toggle
    /// <summary>
    /// Writes the three components under separate keys, and the Color getter reads back the same
    /// three names.
    /// </summary>
    void SetColor(float hue, float saturation, float lightness) {
        PlayerPrefs.SetFloat("ColorHue", hue);
        PlayerPrefs.SetFloat("ColorSaturation", saturation);
        PlayerPrefs.SetFloat("ColorLightness", lightness);
    }
    #endregion

    #region Localization

    string GetCountryCode() {
        // The using blocks dispose the Java proxies, which releases their JNI references. The code
        // calls Locale.getDefault().getCountry() and returns that string.
        using (var actClass = new AndroidJavaClass("java.util.Locale")) {
            using (var actInstance = actClass.CallStatic<AndroidJavaObject>("getDefault")) {
                return actInstance.Call<string>("getCountry");
            }
        }
    }

    #endregion Localization

    #region Tutorial
    void CheckForFirstLaunch() {
        // A missing key or a stored 0 means no earlier launch. Writing 1 straight away makes every
        // later Awake, in this or a future session, report false.
        FirstLaunch = PlayerPrefs.GetInt(kPreviouslyLaunched, 0) == 0;
        if( this.FirstLaunch ) {
            PlayerPrefs.SetInt(kPreviouslyLaunched, 1);
        }
    }
    #endregion Tutorial
}

/// <summary>
/// Passed to DriveControlTypeChanged handlers and carries the drive control type that was just
/// stored.
/// </summary>
public class DriveControlTypeChangedEventArgs : EventArgs {
    public DriveControlTypeChangedEventArgs(DriveControlType tiltMode) {
        DriveControlType = tiltMode;
    }

    public DriveControlType DriveControlType { get; private set; }
}
