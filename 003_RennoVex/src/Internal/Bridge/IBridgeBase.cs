/*
 * A bridge takes work items as IBridgeUpdate objects through Dispatch.
 */
namespace RennoVex.Internal.Bridge
{
	public interface IBridgeBase
	{
		void Dispatch (IBridgeUpdate update);
	}
}
