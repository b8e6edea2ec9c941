/// <summary>
/// Four transition directions, up, down, left and right, implicitly numbered 0 to 3.
/// </summary>
public enum TransitionDirection
{
    Up,
    Down,
    Left,
    Right
}
