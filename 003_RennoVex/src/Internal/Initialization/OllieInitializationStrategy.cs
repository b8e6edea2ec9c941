/*
 * Uses the generic initialization, then appends a ResetOvmInitializationStep so that it runs after
 * the general robot info steps.
 */
using UnityEngine;
using RennoVex.Internal.Initialization.Step;

namespace RennoVex.Internal.Initialization
{
    internal class OllieInitializationStrategy : GenericRobotInitializationStrategy
    {
        public OllieInitializationStrategy(Ollie ollie) :
            base(ollie) 
        {
            this._initEngine.AddStep(new ResetOvmInitializationStep(ollie));
        }
    }
}
