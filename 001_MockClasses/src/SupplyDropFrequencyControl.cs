using RennoVex.Internal.SytavanSoul;

/// <summary>
/// How often supply drops come: the seconds between drops for the level of the robot's supply
/// drop frequency attribute (upgraded by RedeemSupplyDropFrequency).
/// </summary>
public static class SupplyDropFrequencyControl
{
    /// <summary>
    /// Seconds between drops, from level 0 up to the attribute's top level.
    /// </summary>
    private static readonly float[] kSecondsByLevel = { 3600f, 3000f, 2400f, 1800f, 1200f, 600f };

    /// <summary>
    /// Uses level 0 while no robot is connected.
    /// </summary>
    public static float SupplyDropFrequency()
    {
        int level = 0;
        SpheroApp app = SpheroApp.Instance;
        if (app != null && app.Sphero != null)
        {
            level = app.Sphero.SoulControl.GetAttribute(SoulAttributeType.SupplyDropFrequency).SkillLevel;
        }
        return kSecondsByLevel[System.Math.Min(level, kSecondsByLevel.Length - 1)];
    }
}
