using RennoVex;

[System.Obsolete("Base class exists in SDK, needs refactor to use that one")]
public class ConnectionMockSphero : MockRobot
{
    /// <summary>
    /// The id goes to MockRobot unchanged, and null is passed to it in this file.
    /// </summary>
    public ConnectionMockSphero( string id)
        : base(id)
    {

    }
}
