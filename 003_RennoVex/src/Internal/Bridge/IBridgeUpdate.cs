/*
 * A unit of bridge work, run by calling Perform with no arguments.
 */
namespace RennoVex.Internal.Bridge
{
	public interface IBridgeUpdate
	{
		void Perform ();
	}
}
