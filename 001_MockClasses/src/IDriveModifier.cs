/// <summary>
/// Turns an unmodified float speed and an unmodified int heading into modified values.
/// </summary>
public interface IDriveModifier
{
    float GetModifiedSpeed(float unmodifiedSpeed);
    int GetModifiedHeading(int unmodifiedHeading);
}
