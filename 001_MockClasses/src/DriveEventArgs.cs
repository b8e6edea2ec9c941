using System;

[Serializable()]
public sealed class DriveEventArgs : EventArgs
{
    #region Constructors/Destructors

    /// <summary>
    /// The heading is a whole number; the speed's range is set by the sender.
    /// </summary>
    public DriveEventArgs(int heading, float speed)
    {
        Heading = heading;
        Speed = speed;
    }

	#endregion Constructors/Destructors

	#region Properties

    /// <summary>
    /// Gets or sets the heading.
    /// </summary>
    /// <value>The heading.</value>
    public int Heading { get; set; }

    /// <summary>
    /// Gets or sets the speed.
    /// </summary>
    /// <value>The speed.</value>
    public float Speed { get; set; }

    #endregion Properties
}
