/*
 * Central side of the link: discovers peripherals, disconnects one, and raises events for
 * notifications and connection changes.
 */
using System;

namespace RennoVex.ByteKeyValueShare
{
	public interface ICentral : ILinkManager
	{
		event EventHandler<LinkStateChangedEventArgs> CentralToPeripheralConnectionStateChanged;
		event EventHandler<ReceivedMessageEventArgs> CentralReceivedNotification; 
		void StartDiscovery ();
		void StopDiscovery ();
		void DisconnectPeripheral ();
	}
}
