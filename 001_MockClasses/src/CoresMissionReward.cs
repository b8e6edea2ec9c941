/// <summary>
/// Mission reward of a fixed core count: Description puts the count before a label, and Apply
/// passes the count to the core adder as a uint.
/// </summary>
public class CoresMissionReward : IMissionReward
{
    public CoresMissionReward(ICoreAdder coreAdder, int amount)
    {
        m_coreAdder = coreAdder;
        Cores = amount;
    }

    private int Cores { get; set; }

    public string Description
    {
        get
        {
            return Cores + " CoreReactor";
        }
    }

    public void Apply()
    {
        m_coreAdder.AddCores((uint)Cores);
    }

    private readonly ICoreAdder m_coreAdder;
}
