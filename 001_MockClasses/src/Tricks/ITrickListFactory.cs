using System.Collections.Generic;

namespace Tricks
{
    /// <summary>
    /// Fills the caller's list instead of allocating a new one.
    /// </summary>
    public interface ITrickListFactory
    {
        // The list is sent in to allow for pooling of objects
        void FillTrickList(List<Trick> trickList);
    }
}
