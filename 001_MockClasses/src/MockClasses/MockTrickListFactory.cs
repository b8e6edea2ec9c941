/*
 * Trick list factory that leaves the given list unchanged.
 */
using Tricks;

namespace MockClasses
{
    public class MockTrickListFactory : ITrickListFactory
    {
        public void FillTrickList(System.Collections.Generic.List<Trick> trickList) { }
    }
}
