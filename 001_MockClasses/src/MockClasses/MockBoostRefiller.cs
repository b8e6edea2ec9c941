/*
 * Records whether RefillBoost was called; tests can reset IsRefilled.
 */
namespace MockClasses
{
    public class MockBoostRefiller : IBoostRefiller
    {
        public bool IsRefilled { get; set; }

        public void RefillBoost()
        {
            IsRefilled = true;
        }
    }
}
