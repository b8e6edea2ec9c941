using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The supply-drop treasure hunt. A drop lays treasures out around the robot, follows the robot's
/// locator so the distance reporter can give hot/cold feedback, and digs where the robot stands.
/// It runs as a timed mission (so the preparation and pause screens can show it) and ends when the
/// time is up or the mission is abandoned; then every treasure found is linked to the robot: tricks
/// are gifted and cores added to its soul.
/// </summary>
public class SupplyDrop : SingletonBehaviour<SupplyDrop>
{
    public enum KnownConfigurations
    {
        Standard,
        Tutorial,
    }

    public delegate void GameStartedDelegate();
    public delegate void GameEndedDelegate(IEnumerable<SupplyDropTreasure> treasures);
    public delegate void TreasureDelegate(SupplyDropTreasure treasure);

    public event GameStartedDelegate OnGameStarted;
    public event GameEndedDelegate OnGameEnded;
    public event TreasureDelegate OnTreasureFound;
    public event TreasureDelegate OnLinked;

    [SerializeField]
    private string m_nameKey = "SUPPLY_DROP";
    [SerializeField]
    private string m_descriptionKey = "SUPPLY_DROP_DESCRIPTION";

    [SerializeField]
    private TreasureDistanceReporter m_distanceReporter;
    [SerializeField]
    private float m_duration = 90f;

    [SerializeField]
    private TutorialTreasureDistanceReporter m_tutorialDistanceReporter;
    [SerializeField]
    private float m_tutorialDuration = 60f;

    [SerializeField]
    private SupplyDropTreasureAlert m_treasureAlert;

    private TimeLimitMissionPart m_timeLimit;
    private List<SupplyDropTreasure> m_results;
    private KnownConfigurations m_configuration;
    private ILocationMonitor m_locationMonitor;
    private bool m_fieldPlaced;

    public bool IsRunning { get; private set; }

    public Mission Mission { get; private set; }

    public TreasureDistanceReporter TreasureDistanceReporter { get; private set; }

    /// <summary>
    /// The treasures found in the current (or last) drop; null before the first drop.
    /// </summary>
    public ICollection<SupplyDropTreasure> CurrentResults
    {
        get { return m_results; }
    }

    public override void Awake()
    {
        base.Awake();

        m_timeLimit = new TimeLimitMissionPart();
        Mission = new Mission
        {
            Id = "SupplyDrop",
            Name = m_nameKey,
            Description = m_descriptionKey,
            CanRestart = false
        };
        Mission.AddGoal(m_timeLimit);
        Mission.CompletedEvent += HandleMissionEnded;
        Mission.FailedEvent += HandleMissionEnded;
    }

    public void StartGameWithKnownConfiguration(KnownConfigurations configuration)
    {
        if (IsRunning)
        {
            return;
        }

        bool tutorial = configuration == KnownConfigurations.Tutorial;
        m_configuration = configuration;
        TreasureDistanceReporter = tutorial ? m_tutorialDistanceReporter : m_distanceReporter;
        m_timeLimit.Goal = (int)((tutorial ? m_tutorialDuration : m_duration) * 1000f);
        m_results = new List<SupplyDropTreasure>();

        // The field is centred on the robot at the first locator reading; until then the robot
        // counts as standing at the centre.
        SupplyDropTreasureField field = TreasureDistanceReporter.TreasureField;
        field.GenerateTreasures();
        TreasureDistanceReporter.RobotPosition = field.FieldCenter;
        m_fieldPlaced = false;

        SpheroApp app = SpheroApp.Instance;
        m_locationMonitor = app != null ? app.DriveControl : null;
        if (m_locationMonitor != null)
        {
            m_locationMonitor.LocationUpdatedEvent += HandleLocationUpdated;
        }

        IsRunning = true;
        Mission.Start();

        if (OnGameStarted != null)
        {
            OnGameStarted();
        }
    }

    /// <summary>
    /// Digs where the robot stands; a dig beside every treasure finds nothing.
    /// </summary>
    public void DigForTreasure()
    {
        if (!IsRunning)
        {
            return;
        }

        SupplyDropTreasure treasure = TreasureDistanceReporter.TreasureField.DigUpTreasure(TreasureDistanceReporter.RobotPosition);
        if (treasure == null)
        {
            return;
        }

        m_results.Add(treasure);

        if (OnTreasureFound != null)
        {
            OnTreasureFound(treasure);
        }

        if (m_treasureAlert != null)
        {
            Instantiate(m_treasureAlert).ShowForTreasure(treasure);
        }
    }

    private void Update()
    {
        if (IsRunning)
        {
            Mission.Update(Time.deltaTime);
        }
    }

    private void HandleLocationUpdated(object sender, LocationUpdatedEventArgs e)
    {
        Vector2 position = new Vector2(e.X, e.Y);
        if (!m_fieldPlaced)
        {
            TreasureDistanceReporter.TreasureField.FieldCenter = position;
            m_fieldPlaced = true;
        }
        TreasureDistanceReporter.RobotPosition = position;
    }

    private void HandleMissionEnded(object sender, EventArgs e)
    {
        EndGame();
    }

    private void EndGame()
    {
        if (!IsRunning)
        {
            return;
        }

        IsRunning = false;
        StopFollowingRobot();

        SpheroApp app = SpheroApp.Instance;
        if (m_configuration == KnownConfigurations.Tutorial && app != null && app.SettingsControl != null)
        {
            app.SettingsControl.NeedsSupplyDropTutorial = false;
            app.SettingsControl.SupplyDropTutorialComplete = true;
        }

        if (OnGameEnded != null)
        {
            OnGameEnded(m_results);
        }

        if (app != null)
        {
            LinkResults(app.TrickControl, app.ConsumableControl);
        }
    }

    /// <summary>
    /// Claims each treasure found into the robot's soul.
    /// </summary>
    private void LinkResults(TrickControl trickControl, ICoreAdder coreAdder)
    {
        foreach (SupplyDropTreasure treasure in m_results)
        {
            treasure.ClaimTreasure(trickControl);
            if (treasure.Cores > 0)
            {
                coreAdder.AddCores((uint)treasure.Cores);
            }

            if (OnLinked != null)
            {
                OnLinked(treasure);
            }
        }
    }

    private void StopFollowingRobot()
    {
        if (m_locationMonitor != null)
        {
            m_locationMonitor.LocationUpdatedEvent -= HandleLocationUpdated;
            m_locationMonitor = null;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        StopFollowingRobot();
    }
}
