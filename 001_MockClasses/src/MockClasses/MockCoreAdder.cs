/*
 * Sums added cores into Cores, which tests can read or reset.
 */
namespace MockClasses
{
    public class MockCoreAdder : ICoreAdder
    {
        public uint Cores { get; set; }

        public void AddCores( uint cores )
        {
            Cores += cores;
        }
    }
}
