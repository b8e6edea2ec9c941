/// <summary>
/// Adds a signed integer amount of experience through one method.
/// </summary>
public interface IExperienceAdder
{
    void AddExperience(int amount);
}
