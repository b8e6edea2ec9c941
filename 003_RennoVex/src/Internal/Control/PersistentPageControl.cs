/*
 * Brings the persistent pages on the robot in line with local copies, one page at a time.
 * SyncPages queues the pages, and StartNextPage asks the robot for each page's CRC. A page is
 * written only when that CRC differs from LocalCrc, and the next page starts from the response
 * callback. When the queue runs out, SyncPagesComplete reports the indices of the pages that were
 * written. Abort, which also runs when this robot disconnects during a sync, only sets a flag that
 * the next step checks.
 */
using System;
using RennoVex.Internal.Persistence;
using RennoVex.Responses;
using System.Collections.Generic;
using RennoVex.Utils;

namespace RennoVex.Internal.Control
{
	//This class syncs blocks of persistent data
	// to/from the robot.
	//Blocks are at the moment 2046 bytes in size.
	internal class PersistentPageControl : IPersistentPageControl
	{
		public event SyncPagesCompleteDelegate SyncPagesComplete
		{
			add { _syncPagesCompleteInvoker += value; }
			remove { _syncPagesCompleteInvoker -= value; }
		}

		/// <summary>
		/// Valid page indices run from 1 to 5 inclusive, and ValidateBlockId throws outside that
		/// range.
		/// </summary>
		private const ushort MinimumBlockId = 1;
		private const ushort MaximumBlockId = 5;
		private const ushort PersistentPageSize = 2046;

		private readonly DeviceCommandId WritePersistentPageDci = new DeviceCommandId(0x02, 0x90);
		private readonly DeviceCommandId GetPersistentPageCrcDci = new DeviceCommandId(0x02, 0x91);

		private SyncPagesCompleteDelegate _syncPagesCompleteInvoker;
		private Robot _robot;

		/// <summary>
		/// Pages still to check, taken from the front of the list, and the indices written during
		/// the current sync.
		/// </summary>
		private List<PersistentPage> _currentPages = new List<PersistentPage>();
		private List<ushort> _updatedIds = new List<ushort>();

		private bool _aborting;
		private bool _syncing;

		public PersistentPageControl(Robot robot)
		{
			_robot = robot;
			RobotProvider.Instance.RobotChangedState += HandleRobotChangedState;

			_robot.RegisterResponseType(WritePersistentPageDci, typeof(WritePersistentPageResponse));
			_robot.RegisterResponseType(GetPersistentPageCrcDci, typeof(GetPersistentPageCrcResponse));
		}
		
		public void SyncPage(PersistentPage page)
		{
			SyncPages(new PersistentPage[] { page });
		}

		public void SyncPages(PersistentPage[] pages)
		{
			// Only one sync runs at a time; a second call is logged and ignored, not merged into
			// the first.
			if(_syncing)
			{
				DLog.Error("PersistentPageControl is busy syncing pages. Ignoring call to SyncPages.");
				return;
			}

			_syncing = true;
			_updatedIds.Clear();

			_currentPages.AddRange(pages);

			StartNextPage();
		}
		
		public void Abort()
		{
			DLog.Warn("Aborting page sync");

			_aborting = true;
		}

		private void StartNextPage()
		{
			if(CheckAbort())
			{
				DLog.Verbose("Aborting out of persistent page control at StartNextPage step");
				return;
			}
			
			if(_currentPages.Count < 1)
			{
				Shutdown();
				return;
			}

			// The page is removed before its CRC request is sent, and the callbacks reach it
			// through the captured currentPage.
			PersistentPage currentPage = _currentPages[0];
			_currentPages.RemoveAt(0);

			_robot.WriteMessage(GetPersistentPageCrcDeviceMessageForPage(currentPage),
                (Robot robot, Response response) => 
                {
			        if(CheckAbort())
			        {
                        DLog.Verbose("Aborting out of persistent page control at GotCRCResponse step");
                        return;
                    }

                    GetPersistentPageCrcResponse pageResponse = response as GetPersistentPageCrcResponse;
                    DLog.Verbose("Wrote the crc get message, got crc: " + pageResponse.Crc);
                    DLog.Verbose("Local {0} =? Remote {1} -> {2}", currentPage.LocalCrc, pageResponse.Crc, currentPage.LocalCrc == pageResponse.Crc);

                    // When the CRCs are equal, the write is skipped and the page index is not
                    // added to the updated list.
                    if (pageResponse.Crc == currentPage.LocalCrc)
                    {
                        DLog.Verbose("Do not need to update page");
                        StartNextPage();
                    }
                    else
                    {
                        DLog.Verbose("Need to update page");
                        // The index is recorded before the robot confirms the write.
                        _updatedIds.Add(currentPage.PageIndex);
                        _robot.WriteMessage(GetWritePersistentPageDeviceMessageForPage(currentPage),
                            (Robot robot1, Response response1) =>
                            {
                                if(CheckAbort())
        						{
        							DLog.Verbose("Aborting out of persistent page control at PageWritten step");
        							return;
        						}
        						DLog.Verbose("Got write persistent page response");
        						StartNextPage();
                            });
                    }
				});
		}

		private void Shutdown()
		{
			_syncing = false;

			// The updated indices are passed as an array copied from the list by ToArray.
			if(_syncPagesCompleteInvoker == null)
			{
				DLog.Warn("No one is listening to SyncPagesComplete, but it's done now.");
			}
			else
			{
				_syncPagesCompleteInvoker(_robot, _updatedIds.ToArray());
			}
		}

		private bool CheckAbort()
		{
			// Clears the remaining pages and both flags, then returns true. The step that sees
			// this stops the chain of callbacks, and SyncPagesComplete is not raised.
			if(_aborting)
			{
				_currentPages.Clear();
				_aborting = false;
				_syncing = false;
				return true;
			}

			return false;
		}

		private DeviceMessage GetPersistentPageCrcDeviceMessageForPage(PersistentPage page)
		{
			ushort pageIndex = (ushort)page.PageIndex;
			// The index is checked before any message is built, so an out-of-range index throws
			// instead of being sent.
			ValidateBlockId(pageIndex);

			byte[] pageIndexBytes = BitUtils.GetBigEndianBytes(pageIndex);

			return new DeviceMessage(GetPersistentPageCrcDci,  pageIndexBytes);
		}

		private DeviceMessage GetWritePersistentPageDeviceMessageForPage(PersistentPage page)
		{
			ushort pageIndex = (ushort)page.PageIndex;
			ValidateBlockId(pageIndex);

			byte[] pageIndexBytes = BitUtils.GetBigEndianBytes(pageIndex);
			byte[] pageData = page.PageData;
			// The message is always PersistentPageSize bytes: the page index bytes, then page data
			// filling the rest. With a two-byte index, 2044 bytes are copied from PageData, so a
			// shorter PageData makes Array.Copy throw.
			byte[] bytes = new byte[PersistentPageSize];

			Array.Copy(pageIndexBytes, 0, bytes, 0, pageIndexBytes.Length);
			Array.Copy(pageData, 0, bytes, pageIndexBytes.Length, bytes.Length - pageIndexBytes.Length);

			return new DeviceMessage(WritePersistentPageDci, bytes);
		}

		private void ValidateBlockId(ushort blockId)
		{
			if(blockId < MinimumBlockId)
				throw new ArgumentOutOfRangeException("blockId", String.Format("Block id {0} is less than minimum block id {1}", blockId, MinimumBlockId));

			if(blockId > MaximumBlockId)
				throw new ArgumentOutOfRangeException("blockId", String.Format("Block id {0} is greater than maximum block id {1}", blockId, MaximumBlockId));
		}
		
		private bool ShouldAbort(Robot robot, RobotState newState)
		{
			// Aborts only while a sync is running, only for this robot, and on either Disconnected
			// or Disconnecting.
			return _syncing && robot.Identifier.Equals(_robot.Identifier) && (newState == RobotState.Disconnected || newState == RobotState.Disconnecting);
		}

		private void HandleRobotChangedState(Robot robot, RobotState previousState, RobotState newState)
		{
			if(ShouldAbort(robot, newState) )
			{
				Abort();
			}
		}

	}
}
