/// <summary>
/// Builds missions of type T and has a settable float XP level.
/// </summary>
public interface IMissionFactory<T> where T : Mission
{
    float XpLevel { get; set; }

    T Build();
}
