/*
 * On the first Initialize call, adds one soul-reading step to the generic initialization, choosing
 * the firmware or web variant from HasFirmwareSoul at that moment, so that it runs after the
 * general info steps.
 */
using RennoVex.Internal.Initialization.Step;
using RennoVex.Internal.SytavanSoul;

namespace RennoVex.Internal.Initialization
{
    internal class SytavanInitializationStrategy : GenericRobotInitializationStrategy
    {
        private bool _shouldAddSoulStep = true;
        public SytavanInitializationStrategy(Sytavan sytavan) :
            base(sytavan) { }

        public override void Initialize()
        {
            //  add the sytavan specific initialization steps
            if (this._shouldAddSoulStep)
            {
                // Cleared at once so that repeated Initialize calls never append a second soul
                // step.
                this._shouldAddSoulStep = false;
                Sytavan sytavan = this._robot as Sytavan;
                if (sytavan.HasFirmwareSoul)
                {
                    this._initEngine.AddStep(new ReadFirmwareSoulInitializationStep(sytavan));
                    
                } else
                {
                    this._initEngine.AddStep(new ReadWebSoulInitializationStep(sytavan));
                }
            }
            
            // start initializtion
            base.Initialize();
        }
    }
}
