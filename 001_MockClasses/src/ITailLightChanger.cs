/// <summary>
/// Gets or sets tail light intensity as a float value.
/// </summary>
public interface ITailLightChanger
{
    float TailLightIntensity { get; set; }
}
