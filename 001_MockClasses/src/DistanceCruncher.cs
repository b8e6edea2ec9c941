/// <summary>
/// Sums the straight-line path length over successive positions while started. Start clears the
/// previous point and the total, so the first SetLocation afterwards only records a starting point;
/// each later call adds the Euclidean distance from the stored point, e.g. from (0,0) to (3,4) adds
/// 5, and then moves that point. Reset zeros the total but keeps the last point, so measuring
/// continues from the current position. Stop only makes SetLocation ignore input; the point is kept
/// until the next Start.
/// </summary>
public class DistanceCruncher
{
    #region Properties

    public bool IsStarted { get; private set; }
    public float Distance { get; private set; }

    #endregion


    Point m_point = null;

    #region Methods

    public void SetLocation(float x, float y)
    {
        // Ignore locations until started
        if(!IsStarted)
        {
            return;
        }

        // The first location only sets the starting point
        if(null == m_point)
        {
            Distance = 0;
            m_point = new Point {X = x, Y = y};
            return;
        }

        Distance += GetNewDistance(x, y);

        // record the last position
        m_point.X = x;
        m_point.Y = y;
    }

    float GetNewDistance(float x, float y)
    {
        // get the offset from the last position
        var delta = new Point( x - m_point.X, y - m_point.Y );
        
        var deltaXseq = System.Math.Abs(delta.X);
        deltaXseq *= deltaXseq;
        var deltaYseq = System.Math.Abs(delta.Y);
        deltaYseq *= deltaYseq;

        // sum that and take the root to get D
        var d = System.Math.Sqrt(deltaXseq + deltaYseq);

        return (float)d;
    }

    public void Start()
    {
        if(IsStarted)
        {
            return;
        }
        m_point = null;
        Reset();
        IsStarted = true;
    }

    public void Stop()
    {
        if (!IsStarted)
        {
            return;
        }
        IsStarted = false;
    }

    public void Reset()
    {
        Distance = 0;
    }

    #endregion

    class Point
    {
        public float X { get; set; }
        public float Y { get; set; }

        public Point()
        {
        }

        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
