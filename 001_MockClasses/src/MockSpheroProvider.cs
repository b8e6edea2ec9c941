/// <summary>
/// Editor robot provider that adds no members beyond those of its base class.
/// </summary>
public class MockSpheroProvider : RennoVex.Platform.EditorRobotProvider
{
}
