/// <summary>
/// Write-only setters for a part's icon, main value and secondary value.
/// </summary>
public interface IChallengePartParameterView
{
    string ValueString { set; }

    MissionIconId IconId { set; }

    string SecondaryValue { set; }
}
