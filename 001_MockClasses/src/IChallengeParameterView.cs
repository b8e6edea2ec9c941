/// <summary>
/// View that draws icon-value parameters, with or without a title, and can clear and reposition
/// them.
/// </summary>
public interface IChallengeParameterView
{
    void DrawParameter(MissionIconId icon, string value, string title);
    void DrawParameter(MissionIconId icon, string value);
    void Clear();
    void Reposition();
}
