/// <summary>
/// Mission reward that refills boost: Apply hands the request to the injected refiller, and
/// Description always returns the same fixed label.
/// </summary>
public class BoostRefillMissioneReward : IMissionReward
{
    public BoostRefillMissioneReward(IBoostRefiller boostRefiller)
    {
        BoostRefiller = boostRefiller;
    }

    private IBoostRefiller BoostRefiller { get; set; }

    public string Description
    {
        get
        {
            return "Refill Boost";
        }
    }

    public void Apply()
    {
        BoostRefiller.RefillBoost();
    }
}
