using RennoVex.Internal.Initialization.Step;

namespace RennoVex.Internal.Initialization
{
    /// <summary>
    /// Performs robot initialization calls needed for App to find
    /// correct idle state of the robot
    /// </summary>
    internal class RayRobotInitializationStrategy : GenericRobotInitializationStrategy
    {
        public RayRobotInitializationStrategy(RayRobot robot) :
            base(robot) 
        {
            // The reset step is added after the general batch, so it runs last.
            this._initEngine.AddStep(new ResetOvmInitializationStep(robot));
        }
    }
}
