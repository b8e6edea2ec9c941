/// <summary>
/// The phone's rotation about its screen axis, in degrees, as the auto heading adjuster reads it.
/// </summary>
public interface GyroRotationWrapper
{
    float Rotation { get; }
}
