/// <summary>
/// Mission reward that grants experience. When SpheroApp.Instance exists, Apply divides the stored
/// amount by the app's XpMultiplier and then truncates the result to int, so 100 with a multiplier
/// of 2.0 gives 50 and 100 with 3.0 gives 33. Description always shows the undivided amount.
/// </summary>
public class ExperienceMissionReward : IMissionReward
{
    public ExperienceMissionReward(IExperienceAdder experienceAdder, int amount)
    {
        ExperienceAdder = experienceAdder;
        Amount = amount;
    }

    private IExperienceAdder ExperienceAdder { get; set; }

    private int Amount { get; set; }

    public string Description
    {
        get
        {
            return Amount + " Experience";
        }
    }

    public void Apply()
    {
        SpheroApp spheroApp = SpheroApp.Instance;
        float xpAmountToGive = Amount;
        if(spheroApp != null) {
            xpAmountToGive /= spheroApp.Sphero.SoulControl.XpMultiplier;
        }
        ExperienceAdder.AddExperience((int)xpAmountToGive);
    }
}
