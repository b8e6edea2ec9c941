/// <summary>
/// Mission reward that wraps a trick: Description and Name both return the trick's name, IsUnlocked
/// passes through the trick's flag, and Apply gifts the trick.
/// </summary>
public class TrickMissionReward: IMissionReward
{
    public TrickMissionReward(Tricks.Trick trick)
    {
        m_trick = trick;
    }

    public string Description
    {
        get
        {
            return m_trick.Name;
        }
    }

    public string Name
    {
        get
        {
            return m_trick.Name;
        }
    }

    public bool IsUnlocked
    {
        get
        {
            return m_trick.IsUnlocked;
        }
    }

    public void Apply() {
        m_trick.Gift();
    }

    private Tricks.Trick m_trick;
}
