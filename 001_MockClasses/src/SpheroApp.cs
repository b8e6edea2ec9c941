/*
 * Persistent singleton that owns the scene's controls and wires them together around one connected
 * robot. Awake keeps the object across scene loads and sets up the robot provider, mission control
 * and trick control. Start connects the connection, status, analytics, drive and core reactor
 * controls, and builds the sound player. When the connection event delivers a robot, Connected
 * builds the trick manager and mission manager for it, passes it to the other controls and starts
 * streaming. OnDestroy removes the connection handler and stops that streaming.
 */
using UnityEngine;
using RennoVex;
using RennoVex.Utils;
using RennoVex.Platform;

public class SpheroApp : SingletonBehaviour<SpheroApp>
{
    #region Enabled Controls/Monitors
    [SerializeField]
    private ConnectionControl m_connectionControl;
    public ConnectionControl ConnectionControl
    {
        get { return m_connectionControl; }
    }

    [SerializeField]
    private DriveControl m_driveControl;
    public DriveControl DriveControl
    {
        get { return m_driveControl; }
    }

    [SerializeField]
    private LevelControl m_levelControl;
    public LevelControl LevelControl
    {
        get { return m_levelControl; }
    }

    [SerializeField]
    private ConsumableControl m_consumableControl;
    public ConsumableControl ConsumableControl
    {
        get { return m_consumableControl; }
    }

    [SerializeField]
    private PushControl m_pushControl;
    public PushControl PushControl
    {
        get { return m_pushControl; }
    }

    [SerializeField]
    private SettingsControl m_settingsControl;
    public SettingsControl SettingsControl
    {
        get { return m_settingsControl; }
    }

    [SerializeField]
    private StatusControl m_statusControl;
    public StatusControl StatusControl
    {
        get { return m_statusControl; }
    }

    [SerializeField]
    private AnalyticsControl m_analyticsControl;
    public AnalyticsControl AnalyticsControl
    {
        get { return m_analyticsControl; }
    }

    [SerializeField]
    private InAppPurchaseControl m_inAppPurchaseControl;
    public InAppPurchaseControl InAppPurchaseControl
    {
        get { return m_inAppPurchaseControl; }
    }

    /// <summary>
    /// Not serialized: Awake fills it from MissionControl.Instance, and the mission manager is
    /// attached to it on each connection.
    /// </summary>
    private MissionControl m_missionControl;
    private MissionControl MissionControl
    {
        get { return m_missionControl; }
    }

     [SerializeField]
    private CoreReactorControl m_coreReactorControl;
    public CoreReactorControl CoreReactorControl
    {
        get { return m_coreReactorControl; }
    }
    
    [SerializeField]
    private StreamingControl m_streamingControl;
    public StreamingControl StreamingControl
    {
        get { return m_streamingControl; }
    }

    [SerializeField]
    private BloomControl m_bloomControl;
    public BloomControl BloomControl
    {
        get { return m_bloomControl; }
    }

    [SerializeField]
    private TrickUsageSettings m_trickUsageSettings;
    public TrickUsageSettings TrickUsageSettings
    {
        get { return m_trickUsageSettings; }
    }

    /// <summary>
    /// Awake sets TrickControl from its singleton instance. TrickManager and TrickIndexManager stay
    /// unset until InitializeTrickManager runs on a connection.
    /// </summary>
    public TrickControl TrickControl { get; set; }
    public global::Tricks.TrickManager TrickManager { get; set; }
    public global::Tricks.TrickIndexManager TrickIndexManager { get; set; }
    /// <summary>
    /// The setter is public and the getter private, so a provider can be injected before Awake;
    /// otherwise Awake falls back to RobotProvider.Instance.
    /// </summary>
    public RobotProvider RobotProvider { private get; set; }
    /// <summary>
    /// Set either by Connected or by NeedFirmwareUpdate, so a non-null Sphero does not by itself
    /// mean the trick and mission setup has run.
    /// </summary>
    public Sytavan Sphero { get; private set; }

    public SoundPlayer SoundPlayer { get; private set; }

    [SerializeField]
    private ControllerControl m_controllerControl;
    public ControllerControl ControllerControl
    {
        get { return m_controllerControl; }
    }

    /// <summary>
    /// Has no accessor; it is used only to reload prices when a robot is added in
    /// AddSpheroToControls.
    /// </summary>
    [SerializeField]
    private TrickModifierControl m_trickModifierControl;

    [SerializeField]
    private L1SpheroVerseLogger m_l1Logger;
    public L1SpheroVerseLogger L1Logger
    {
        get { return m_l1Logger; }
    }

    [SerializeField]
    private SupplyDropLoader m_supplyDropLoader;
    public SupplyDropLoader SupplyDropLoader
    {
        get { return m_supplyDropLoader; }
    }

    /// <summary>
    /// Resource name of the TrickIndex asset. Each connection loads it twice: once for the trick
    /// manager's initial index and once for TrickControl.AddTrickIndex.
    /// </summary>
    private const string kTrickIndexResource = "TrickIndex";

    /// <summary>
    /// Serialized with defaults, so the inspector can override the file names these three getters
    /// return.
    /// </summary>
    [SerializeField]
    private string m_v3FirmwareVersioningFileName = "versions-3.json";
    public string V3FirmwareVersionFileName
    {
        get { return m_v3FirmwareVersioningFileName; }
    }

    [SerializeField]
    private string m_v2FirmwareVersioningFileName = "versions-2.json";
    public string V2FirmwareVersionFileName
    {
        get
        {
            return m_v2FirmwareVersioningFileName;
        }
    }

    [SerializeField]
    private string m_sprkPlusFirmwareVersioningFileName = "versions-sprkplus.json";
    public string SPRKPlusFirmwareVersionFileName
    {
        get
        {
            return m_sprkPlusFirmwareVersioningFileName;
        }
    }
    #endregion Enabled Controls/Monitors

    #region SpheroApp Singleton
    /// <summary>
    /// DontDestroyOnLoad keeps this object and its controls alive across scene loads. The robot
    /// provider and singletons are fetched here so they exist before any Start runs.
    /// </summary>
    public override void Awake()
    {
        #region Singleton Pattern
        base.Awake();
        DontDestroyOnLoad(gameObject);
        #endregion Singleton Pattern

        if(!Application.isEditor)
            SytavanVerse.SetupApplication("YOUR_APP_KEY", "YOUR_APP_SECRET");

        if (null == RobotProvider)
        {
            RobotProvider = RobotProvider.Instance;
        }
        // The provider is given the All radio descriptor before any connection is attempted.
        RobotProvider.SetRadioDescriptor(RadioDescriptorIdentifier.All);

        m_missionControl = MissionControl.Instance;

        TrickControl = TrickControl.Instance;
    }

    /// <summary>
    /// Controls are wired first so a connection can reach Connected. After that, the screen is kept
    /// awake and DLog only lets through messages at Warn level or above.
    /// </summary>
    private void Start()
    {
        InitializeControls();
        InitializeSoundPlayer();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DLog.MinLogLevel = DLog.LogLevel.Warn;
    }

    /// <summary>
    /// The sound player is built by a factory that is given SettingsControl.
    /// </summary>
    private void InitializeSoundPlayer()
    {
        SoundPlayer.Factory factory = new SoundPlayer.Factory
        {
            SettingsControl = SettingsControl
        };

        SoundPlayer = factory.Build();
    }

    /// <summary>
    /// Runs last in Connected, after InitializeTrickControl has set TrickControl.TrickIndexManager;
    /// if it ran earlier, it would copy whatever index manager was there before.
    /// </summary>
    private void InitializeTrickUsageSettings()
    {
        TrickUsageSettings.SettingsControl = m_settingsControl;
        TrickUsageSettings.TrickControl = TrickControl.Instance;
        TrickUsageSettings.TrickIndex = TrickControl.TrickIndexManager;
    }

    /// <summary>
    /// Order matters: connection handlers come first, and the core reactor comes last because its
    /// factory reads the consumable, drive and level controls.
    /// </summary>
    private void InitializeControls()
    {
        InitializeConnectionControl();
        InitializeStatusControl();
        InitializeAnalyticsControl();
        InitializeDriveControl();
        InitializeCoreReactorControl();
    }

    private void InitializeCoreReactorControl()
    {
        // The core reactor adds cores through ConsumableControl, reads location from DriveControl,
        // reads level from LevelControl and gets its own DistanceCruncher.
        CoreReactor.Factory factory = new CoreReactor.Factory
        {
            CoreAdder = ConsumableControl,
            LocationMonitor = DriveControl,
            DistanceCruncher = new DistanceCruncher(),
            LevelMonitor = LevelControl
        };

        CoreReactorControl.CoreReactor = factory.Build();
    }

    /// <summary>
    /// Both handlers are attached only when a ConnectionControl is assigned; OnDestroy detaches
    /// only the Connected handler.
    /// </summary>
    private void InitializeConnectionControl()
    {
        if (ConnectionControl != null)
        {
            ConnectionControl.ConnectedEvent += Connected;
            ConnectionControl.NeedFirmwareUpdateEvent += NeedFirmwareUpdate;
        }
    }

    /// <summary>
    /// Stores the robot without the trick, mission and streaming setup that Connected performs.
    /// </summary>
    private void NeedFirmwareUpdate(object sender, NeedFirmwareUpdateEventArgs needFirmwareUpdateEventArgs)
    {
        DLog.Warn("SpheroApp : Saving sphero for a firmware update");
        Sphero = needFirmwareUpdateEventArgs.Sphero;
    }

    /// <summary>
    /// The settings and analytics controls are assigned even when SettingsControl is null; in that
    /// case an error is logged after the assignment.
    /// </summary>
    private void InitializeDriveControl()
    {
        if (DriveControl != null)
        {
            DriveControl.SettingsControl = SettingsControl;
            DriveControl.AnalyticsControl = AnalyticsControl;

            if (SettingsControl == null)
            {
                DebugLogManager.LogError("Settings Control is null", DebugLogManager.Category.Application);
            }
        }
    }

    /// <summary>
    /// iPhone gets an iOS build-number monitor and Android gets an Android one. Any other platform,
    /// the editor included, returns early, so StatusControl keeps reporting 0 and "No version".
    /// </summary>
    private void InitializeStatusControl()
    {
        if (StatusControl != null)
        {
            IBuildNumberMonitor buildNumberMonitor;
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    buildNumberMonitor = new IosBuildNumberMonitor();
                    break;
                case RuntimePlatform.Android:
                    buildNumberMonitor = new AndroidBuildNumberMonitor();
                    break;
                default:
                    return;
            }
            StatusControl.BuildNumberMonitor = buildNumberMonitor;
        }
    }

    /// <summary>
    /// A Flurry logger is added to the analytics control before Start, so it is in place when the
    /// analytics control starts.
    /// </summary>
    private void InitializeAnalyticsControl()
    {
        if (AnalyticsControl != null)
        {
            FlurryAnalyticLoggerFactory.AddNewLoggerToControl(AnalyticsControl);

            AnalyticsControl.Start();
        }
    }
    #endregion SpheroApp Singleton



    /// <summary>
    /// One MissionViewBoundary is both the picker's view updater and MissionControl's
    /// ChallengeViewMonitor, which links mission updates to the view. Connected calls this after
    /// InitializeTrickControl, so the TrickManager handed to the picker is already built.
    /// </summary>
    private void InitializeChallengeControl(Sytavan sphero)
    {
        MissionViewBoundary boundary = new MissionViewBoundary();
        MissionManager.Factory factory = new MissionManager.Factory
        {
            ChallengePicker = GetChallengePicker(boundary, sphero)
        };

        MissionControl.MissionManager = factory.Build();
        MissionControl.ChallengeViewMonitor = boundary;
    }

    /// <summary>
    /// Each call replaces both managers. Purchases are recorded bitwise on the robot's SoulControl,
    /// cores are spent through ConsumableControl, and the level comes from LevelControl.
    /// </summary>
    private void InitializeTrickManager(Sytavan sphero)
    {
       TrickIndexManager = new global::Tricks.TrickIndexManager();
        
        TrickIndex trickIndex = Resources.Load<TrickIndex>(kTrickIndexResource);
        
        TrickManager = new global::Tricks.TrickManagerFactory
        {
            InitialIndex = trickIndex,
            CoresUser = ConsumableControl,
            TrickRecorder = new global::Tricks.BitwiseTrickRecorder(sphero.SoulControl),
            LevelMonitor = LevelControl
        }.Build();
    }

    /// <summary>
    /// The manager is built first so that TrickControl receives the fresh instances. Then the
    /// resource index is added, the loader coroutine is started, and a cycler is created over
    /// TrickControl and SettingsControl.
    /// </summary>
    private void InitializeTrickControl(Sytavan sphero)
    {
    
        InitializeTrickManager(sphero);

        TrickControl.TrickManager = TrickManager;
        TrickControl.TrickIndexManager = TrickIndexManager;

        TrickIndex trickIndex = Resources.Load<TrickIndex>(kTrickIndexResource);

        TrickControl.AddTrickIndex(trickIndex);

        var trickIndexLoader = SingletonBehaviour<TrickIndexLoader>.Instance;
        trickIndexLoader.StartTrickIndexCoroutine();
        TrickControl.TrickCycler = new TrickCycler(TrickControl, SettingsControl);
    }

    /// <summary>
    /// StreamingControl serves as both the collision and the acceleration monitor, and DriveControl
    /// fills the location, boost, macro, driving and colour roles. Completions are recorded on the
    /// robot's SoulControl, and the system language is passed as its enum name, for example
    /// "English".
    /// </summary>
    private IMissionPicker GetChallengePicker(IMissionViewUpdater updater, Sytavan sphero)
    {
        return new MissionPickerFactory
        {
            LocationMonitor = DriveControl,
            Localizer = Localizer.DefaultLocalizer,
            CollisionMonitor = StreamingControl,
            AccelerationMonitor = StreamingControl,
            CoreAdder = ConsumableControl,
            Booster = DriveControl,
            ExperienceAdder = LevelControl,
            MacroPlayer = DriveControl,
            SpheroDriver = DriveControl,
            ShakeSoundPlayer = SingletonBehaviour<PlayShakingSounds>.Instance,
            ViewUpdater = updater,
            LevelProgressMonitor = LevelControl,
            CompletionRecorder = new SoulChallengeCompletionRecorder(sphero.SoulControl),
            ColorChanger = DriveControl,
            TrickManager = TrickManager,
            SystemLanguage = Application.systemLanguage.ToString()
        }.Build();
    }


    #region SpheroApp Singleton
    /// <summary>
    /// Detaches the Connected handler and stops the acceleration streaming and collision detection
    /// started in AddSpheroToStreamingControl.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (ConnectionControl != null)
        {
            ConnectionControl.ConnectedEvent -= Connected;
        }

        if (StreamingControl != null)
        {
            StreamingControl.StopAccelerationStreaming();
            StreamingControl.StopCollisionDetection();
        }
    }

    /// <summary>
    /// Null arguments are ignored. The order follows the dependencies: the trick manager must exist
    /// before the mission picker and the usage settings read it.
    /// </summary>
    private void Connected(object sender, ConnectedEventArgs args)
    {
        if (args != null)
        {
            Sphero = args.Sphero;
            InitializeTrickControl(Sphero);
            InitializeChallengeControl(Sphero);
            AddSpheroToControls(Sphero);
            InitializeTrickUsageSettings();
        }
    }

    /// <summary>
    /// Gives the robot to each control. Push registration uses its serial number and MissionControl
    /// receives its model number. Only the streaming step checks for a null control.
    /// </summary>
    private void AddSpheroToControls(Sytavan sphero)
    {
        DriveControl.Sphero = sphero;
        LevelControl.InitWithSphero(sphero);
        ConsumableControl.InitWithSphero(sphero);
        PushControl.registerForPush(sphero.SerialNumber);
        StatusControl.Sphero = sphero;
        AddSpheroToStreamingControl(sphero);
        MissionControl.SpheroModelNumber = sphero.ConfigurationControl.Version.ModelNumber;
        m_trickModifierControl.LoadNewPrices();

        SpheroVerseHelper.Preload();
    }

    /// <summary>
    /// The sensor and collision sources are assigned before streaming starts, so streaming begins
    /// on this robot's controls.
    /// </summary>
    private void AddSpheroToStreamingControl(Sytavan sphero)
    {
        if (StreamingControl != null)
        {
            StreamingControl.SensorControl = sphero.SensorControl;
            StreamingControl.CollisionControl = sphero.CollisionControl;

            StreamingControl.StartAccelerationStreaming();
            StreamingControl.StartCollisionDetection();
        }
    }
    #endregion SpheroApp Singleton
}
