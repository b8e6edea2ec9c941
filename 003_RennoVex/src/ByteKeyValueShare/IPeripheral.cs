/*
 * Peripheral side of the link: advertises to centrals and raises events for received data and
 * connection changes.
 */
using System;

namespace RennoVex.ByteKeyValueShare
{
	public interface IPeripheral : ILinkManager
	{
		event EventHandler<ReceivedMessageEventArgs> PeripheralReceivedData;
		event EventHandler<LinkStateChangedEventArgs> PeripheralToCentralConnectionStateChanged;
		void StartAdvertising ();
		void StopAdvertising ();
	}
}
