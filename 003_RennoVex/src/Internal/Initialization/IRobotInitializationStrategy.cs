/*
 * A strategy runs with Initialize or stops with Abort, a listener gets status and completion, and
 * steps report a Response through the delegate.
 */
using RennoVex.Responses;

namespace RennoVex.Internal.Initialization
{
	internal interface IRobotInitializationListener
	{
		void InitialzationStatusUpdated (Robot robot, string lastCommandDciString);
		void InitializationCompleted (Robot robot);
	}

	internal interface IRobotInitializationStrategy
	{
		void Initialize ();
		void Abort ();
	}

	public delegate void InitializationStepCompletedHandler (Response response);
}
