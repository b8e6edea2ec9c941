/*
 * Awards cores for distance travelled: once started it feeds each location update to a
 * DistanceCruncher, and whenever the total reaches DistanceGoal it grants the reward for the
 * current level and resets the distance. Instances come only from the nested Factory. Start and
 * Stop return early when already in that state and pair the event subscription with the cruncher's
 * own start and stop.
 */
using UnityEngine;

public class CoreReactor
{
    #region Types

    public class Factory
    {
        #region Types

        #region Exceptions

        public class NoLocationMonitor : System.Exception {}
        public class NoCoreAdder : System.Exception {}
        public class NoDistanceCruncher : System.Exception {}
        public class NoLevelMonitor : System.Exception {}

        #endregion

        #endregion

        #region Properties

        public ILocationMonitor LocationMonitor { get; set; }
        public ICoreAdder CoreAdder { get; set; }
        public DistanceCruncher DistanceCruncher { get; set; }
        public ILevelMonitor LevelMonitor { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Throws for the first missing collaborator, checked in the order location monitor, core
        /// adder, distance cruncher, level monitor; the private constructor makes this the only way
        /// to get an instance.
        /// </summary>
        public CoreReactor Build()
        {
            if(LocationMonitor == null)
            {
                throw new NoLocationMonitor();
            }
            if(CoreAdder == null)
            {
                throw new NoCoreAdder();
            }
            if(DistanceCruncher == null)
            {
                throw new NoDistanceCruncher();
            }
            if(LevelMonitor == null)
            {
                throw new NoLevelMonitor();
            }

            return new CoreReactor
            {
                CoreAdder = CoreAdder,
                LocationMonitor = LocationMonitor,
                DistanceCruncher = DistanceCruncher,
                LevelMonitor = LevelMonitor
            };
        }

        #endregion
    }

    #endregion

    #region Constructor/Destructor

    private CoreReactor()
    {
        DistanceGoal = 10;
        RewardAmounts = new[] { 10.0f, 20.0f, 30.0f, 50.0f, 70.0f, 100.0f };
        CoreCarryover = 0.0f;
    }

    #endregion

    #region Properties

    public float DistanceGoal { get; set; }

    public float[] RewardAmounts
    {
        get { return m_rewardAmounts; }
        set
        {
            // Always allocates six slots: a longer array is cut to six, a shorter one leaves the
            // rest at zero, and an empty one yields all zeros. For example, {5, 15} gives {5, 15,
            // 0, 0, 0, 0}.
            m_rewardAmounts = new float[6];
            if(value.Length == 0)
            {
                return;
            }
            var count = value.Length < m_rewardAmounts.Length ? value.Length : m_rewardAmounts.Length;
            for(var i = 0; i < count; ++i)
            {
                m_rewardAmounts[i] = value[i];
            }
        }
    }

    private ILevelMonitor LevelMonitor
    {
        get;
        set;
    }

    private ILocationMonitor LocationMonitor
    {
        get;
        set;
    }

    private ICoreAdder CoreAdder
    {
        get;
        set;
    }

    private DistanceCruncher DistanceCruncher
    {
        get;
        set;
    }

    private bool IsStarted
    {
        get;
        set;
    }

    private float CoreCarryover
    {
        get;
        set;
    }

    #endregion

    #region Methods

    public void Start()
    {
        if(IsStarted)
        {
            return;
        }

        LocationMonitor.LocationUpdatedEvent += HandleLocationUpdatedEvent;
        DistanceCruncher.Start();
        IsStarted = true;
    }

    private void HandleLocationUpdatedEvent(object sender, LocationUpdatedEventArgs e)
    {
        DistanceCruncher.SetLocation(e.X, e.Y);
        EvaluateGoal();
    }

    private void EvaluateGoal()
    {
        if(DistanceCruncher.Distance < DistanceGoal)
        {
            return;
        }

        // The level indexes RewardAmounts directly, so it must lie in 0 to 5. Example with the
        // default amounts: level 2 plus carryover 0.4 gives 30.4, so 30 cores are added and 0.4 is
        // kept.
        var coresToAdd = RewardAmounts[LevelMonitor.CoreReactor.Level];
        coresToAdd += CoreCarryover;

        if(coresToAdd >= 1)
        {
            CoreAdder.AddCores((uint)coresToAdd);
        }

        // Only the fractional part carries over; when coresToAdd is below 1, nothing is added and
        // the whole amount carries into the next goal.
        CoreCarryover = coresToAdd - (int)coresToAdd;

        DistanceCruncher.Reset();
    }

    public void Stop()
    {
        if(!IsStarted)
        {
            return;
        }

        LocationMonitor.LocationUpdatedEvent -= HandleLocationUpdatedEvent;
        DistanceCruncher.Stop();
        IsStarted = false;
    }

    #endregion

    #region Data Members

    private float[] m_rewardAmounts;

    #endregion
}
