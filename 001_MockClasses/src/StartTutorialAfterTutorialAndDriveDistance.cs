/*
 * Starts a tutorial once the robot has driven a set distance after another tutorial was completed,
 * and saves the distance still to go between sessions. Start resolves both tutorials through the
 * controller, caches drive control and resumes any saved distance via the base ReadFromDisk. It
 * then either begins tracking or waits for the prerequisite tutorial's completed end. The nested
 * WaitForDistance accumulates location updates and raises its event while the target is reached.
 * ShowNextTutorial stops tracking once the controller accepts the tutorial.
 */
using UnityEngine;

public class StartTutorialAfterTutorialAndDriveDistance : SaveStartTutorialCondition
{
    private const string kDistanceRemainingKey = "DriveDistanceRemaining";
    private const float kDriveDistanceNotStarted = -1;

    [SerializeField]
    private Tutorial m_tutorialToWaitFor;

    [SerializeField]
    private Tutorial m_tutorialToShow;

    [SerializeField]
    private float m_driveDistance;

    private TutorialController m_controller;
    private DriveControl m_driveControl;

    private WaitForDistance m_waitForDistance;

    /// <summary>
    /// Prevents subscribing twice to TutorialToWaitFor's end event, and prevents removing a handler
    /// that was never added.
    /// </summary>
    private bool m_listeningForTutorial;

    public Tutorial TutorialToWaitFor { get; private set; }
    public Tutorial TutorialToShow { get; private set; }

    public bool TrackingDistance
    {
        get { return m_waitForDistance != null; }
    }

    public override void Start()
    {
        m_controller = TutorialController.Instance;
        // Uses Unity object truthiness. An unassigned prerequisite leaves TutorialToWaitFor null,
        // which counts as already viewed below.
        TutorialToWaitFor = m_tutorialToWaitFor ? m_controller.GetTutorial(m_tutorialToWaitFor.Id) : null;
        TutorialToShow = m_controller.GetTutorial(m_tutorialToShow.Id);

        SpheroApp sApp = SpheroApp.Instance;
        if (sApp != null)
        {
            m_driveControl = sApp.DriveControl;
        }

        // Must run after m_driveControl is cached, because StartTrackingDistance does nothing
        // without it. A resumed distance then turns the later
        // StartTrackingDistance(m_driveDistance) into a no-op.
        base.Start();

        bool previousTutorialViewed = TutorialToWaitFor == null || m_controller.TutorialHasBeenViewed(TutorialToWaitFor);
        bool tutorialShown = m_controller.TutorialHasBeenViewed(TutorialToShow);

        if (!tutorialShown)
        {
            if (previousTutorialViewed)
            {
                StartTrackingDistance(m_driveDistance);
            }
            else
            {
                RegisterTutorialListener();
            }
        }
    }

    public override void OnDestroy()
    {
        UnregisterTutorialListener();

        // Saving must come before StopTrackingDistance. Stopping first would null
        // m_waitForDistance, and WriteToDisk would then store the not-started sentinel instead of
        // the distance remaining.
        base.OnDestroy();

        StopTrackingDistance();
    }

    private void RegisterTutorialListener()
    {
        if (m_listeningForTutorial) return;

        TutorialToWaitFor.OnTutorialEnded += OnTutorialToWaitForEnded;
        m_listeningForTutorial = true;
    }

    private void UnregisterTutorialListener()
    {
        if (!m_listeningForTutorial) return;

        TutorialToWaitFor.OnTutorialEnded -= OnTutorialToWaitForEnded;
        m_listeningForTutorial = false;
    }

    private void StartTrackingDistance(float distance)
    {
        // Only one tracker exists at a time, and without drive control no tracking begins.
        if (TrackingDistance || m_driveControl == null) return;

        m_waitForDistance = new WaitForDistance(distance, m_driveControl);
        m_waitForDistance.OnDistanceAchieved += HandleDistanceAchieved;
        m_waitForDistance.Start();
    }

    private void StopTrackingDistance()
    {
        if (!TrackingDistance) return;

        m_waitForDistance.Stop();
        m_waitForDistance.OnDistanceAchieved -= HandleDistanceAchieved;
        m_waitForDistance = null;
    }

    private void HandleDistanceAchieved()
    {
        ShowNextTutorial();
    }

    private void ShowNextTutorial()
    {
        // If the controller refuses, tracking continues and the next location update at or past
        // the target tries again.
        if (m_controller.StartTutorial(TutorialToShow))
        {
            TutorialDisplayedSuccessfully();
        }
    }

    private void TutorialDisplayedSuccessfully()
    {
        StopTrackingDistance();
    }

    private void OnTutorialToWaitForEnded(Tutorial tutorial, bool completed)
    {
        if (completed)
        {
            UnregisterTutorialListener();
            StartTrackingDistance(m_driveDistance);
        }
    }

    protected override void WriteToDisk()
    {
        // A target of 10 with 4 already driven saves 6. Next session, ReadFromDisk tracks 6 with a
        // fresh DistanceCruncher.
        WriteDistanceRemaining(TrackingDistance ? m_waitForDistance.DistanceRemaining : kDriveDistanceNotStarted);
    }

    protected override void ReadFromDisk()
    {
        float distanceRemaining = ReadDistanceRemaining();

        if (distanceRemaining != kDriveDistanceNotStarted)
        {
            StartTrackingDistance(distanceRemaining);
        }
    }

    private void WriteDistanceRemaining(float distanceRemaining)
    {
        WriteFloat(m_tutorialToShow.Id, kDistanceRemainingKey, distanceRemaining);
    }

    private float ReadDistanceRemaining()
    {
        return ReadFloat(m_tutorialToShow.Id, kDistanceRemainingKey, kDriveDistanceNotStarted);
    }

    /// <summary>
    /// Wraps a DistanceCruncher fed by DriveControl location events and reports when its
    /// accumulated distance reaches the target. Start and Stop toggle the subscription, and
    /// m_started makes repeated calls harmless.
    /// </summary>
    private class WaitForDistance
    {
        public delegate void DistanceAchieved();

        public event DistanceAchieved OnDistanceAchieved;

        private readonly DistanceCruncher m_distanceCruncher;
        private readonly DriveControl m_driveControl;
        private readonly float m_distance;
        private bool m_started;

        public WaitForDistance(float distance, DriveControl driveControl)
        {
            m_distance = distance;

            m_distanceCruncher = new DistanceCruncher();
            m_driveControl = driveControl;
        }

        public float DistanceRemaining
        {
            // Becomes negative once the robot drives past the target.
            get { return m_distance - m_distanceCruncher.Distance; }
        }

        public void Start()
        {
            if (m_started || m_driveControl == null) return;

            m_distanceCruncher.Start();
            m_driveControl.LocationUpdatedEvent += HandleLocationUpdated;
            m_started = true;
        }

        public void Stop()
        {
            if (!m_started || m_driveControl == null) return;

            m_distanceCruncher.Stop();
            m_driveControl.LocationUpdatedEvent -= HandleLocationUpdated;
            m_started = false;
        }

        private void HandleLocationUpdated(object sender, LocationUpdatedEventArgs e)
        {
            m_distanceCruncher.SetLocation(e.X, e.Y);

            // Fires on every update at or past the target, not only the first, until Stop
            // unsubscribes.
            if (m_distanceCruncher.Distance >= m_distance)
            {
                if (OnDistanceAchieved != null)
                {
                    OnDistanceAchieved.Invoke();
                }
            }
        }
    }
}
