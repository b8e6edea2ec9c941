namespace MockClasses
{
    public class MockExperienceAdder : IExperienceAdder
    {
        public int Experience { get; set; }

        /// <summary>
        /// Negative amounts reduce the stored experience.
        /// </summary>
        public void AddExperience( int amount )
        {
            Experience += amount;
        }
    }
}
