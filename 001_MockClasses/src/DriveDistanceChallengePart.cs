using System;

/// <summary>
/// A goal of driving Goal units of distance (the locator's units, centimetres), totalled from the
/// robot's location updates while the part runs.
/// </summary>
public class DriveDistanceChallengePart : MissionPart
{
    /// <summary>
    /// Private so that parts come only from Factory.Build, with a location source.
    /// </summary>
    private DriveDistanceChallengePart()
    {
        DisplayNameKey = "MISSION_DISPLAY_NAME_DRIVE_DISTANCE";
        Icon = MissionIconId.DriveDistancePart;
    }

    private ILocationMonitor LocationMonitor { get; set; }
    private DistanceCruncher DistanceCruncher { get; set; }

    protected override void OnStart()
    {
        DistanceCruncher.Stop();
        DistanceCruncher.Start();
        LocationMonitor.LocationUpdatedEvent += HandleLocationUpdated;
    }

    protected override void OnStop()
    {
        LocationMonitor.LocationUpdatedEvent -= HandleLocationUpdated;
        DistanceCruncher.Stop();
    }

    /// <summary>
    /// Locations that arrive while paused are not taken.
    /// </summary>
    private void HandleLocationUpdated(object sender, LocationUpdatedEventArgs e)
    {
        if (!IsStarted || IsPaused)
        {
            return;
        }

        float before = DistanceCruncher.Distance;
        DistanceCruncher.SetLocation(e.X, e.Y);
        if (DistanceCruncher.Distance != before)
        {
            CurrentProgress = (int)DistanceCruncher.Distance;
            CheckProgress();
        }
    }

    public override void Update(float deltaTime)
    {
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }

    public class Factory
    {
        public ILocationMonitor LocationMonitor { get; set; }
        public DistanceCruncher DistanceCruncher { get; set; }

        public DriveDistanceChallengePart Build()
        {
            if (LocationMonitor == null)
            {
                throw new NoLocationMonitor();
            }
            if (DistanceCruncher == null)
            {
                throw new NoDistanceCruncher();
            }
            return new DriveDistanceChallengePart
            {
                LocationMonitor = LocationMonitor,
                DistanceCruncher = DistanceCruncher
            };
        }

        public class NoLocationMonitor : Exception
        {
        }

        public class NoDistanceCruncher : Exception
        {
        }
    }
}
