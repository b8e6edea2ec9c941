/*
 * Contract for a link that exchanges byte-keyed values. It pairs the byte-valued role and
 * connection-state enums with ILinkManager, which reports state, sends and receives key/value
 * pairs, and takes state changes. A separate internal interface handles reserved keys.
 */
using UnityEngine;
using RennoVex.ByteKeyValueShare.Internal;

namespace RennoVex.ByteKeyValueShare
{
	public enum LeDeviceRole : byte
	{
		Central = 0x00,
		Peripheral = 0x01,
		Unknown = 0x02
	}

	public enum ConnectionState : byte
	{
		Connecting = 0x00,
		Connected= 0x01,
		Disconnected = 0x02,
		FailedConnect = 0x03,
	}

	public interface ILinkManager
	{
		/// <summary>
		/// The current status of the BKVS connection
		/// </summary>
		ConnectionState State { get; }
		void HandleLinkStateChange (ConnectionState state);
		void SendMessage(byte key, byte[] value);
		void HandleByteKeyValueMessage (byte key, byte[] value);
	}
}

namespace RennoVex.ByteKeyValueShare.Internal
{
	internal interface IReservedMessageHandler
	{
		void HandleReservedMessage (byte key, byte[] value);
	}
}
