/*
 * Syncs one or many persistent pages to a robot; SyncPagesComplete reports the robot and the
 * updated ids.
 */
using RennoVex.Internal.Persistence;

namespace RennoVex.Internal.Control
{
	public delegate void SyncPagesCompleteDelegate (Robot robot, ushort[] updatedIds);

	public interface IPersistentPageControl
	{
		event SyncPagesCompleteDelegate SyncPagesComplete;
		void SyncPage (PersistentPage page);
		void SyncPages (PersistentPage[] pages);
	}
}
