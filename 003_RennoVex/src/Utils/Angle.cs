namespace RennoVex.Utils
{
    /// <summary>
    /// Heading arithmetic in whole degrees, kept within 0 to 359.
    /// </summary>
    public static class Angle
    {
        public static int Add(int heading, int offset)
        {
            int sum = (heading + offset) % 360;
            return sum < 0 ? sum + 360 : sum;
        }
    }
}
