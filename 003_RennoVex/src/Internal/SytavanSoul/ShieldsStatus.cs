namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// How full the robot's shields are (0 to 1), before and after the last change, with the
    /// shield count at the current skill level.
    /// </summary>
    public class ShieldsStatus
    {
        public float Percent { get; set; }

        public float PreviousPercent { get; set; }

        public ushort MaxNumShields { get; set; }

        public ushort SkillLevel { get; set; }
    }
}
