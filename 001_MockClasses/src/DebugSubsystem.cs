/// <summary>
/// Debug log categories named by the part of the game they come from.
/// </summary>
public static class DebugSubsystem
{
    public const uint Tutorials = (uint)DebugLogManager.Category.Tutorials;
}
