/*
 * Routes an inbound key/value message by its destination role: the role picks an
 * assembly-qualified type name, reflection loads that type, and its static Instance property
 * yields the ILinkManager that takes the message. Any other role, or a type that fails to load,
 * logs an error and drops the message.
 */
using System;
using System.Reflection;
using RennoVex.Utils;

namespace RennoVex.ByteKeyValueShare.Internal
{
    /// <summary>
    /// Hands each inbound key/value message to the link manager of the role it was sent to, the
    /// platform's Central or Peripheral singleton.
    /// </summary>
    internal class MessageHandler
    {
        private const string CentralTypeIdentifier = "RennoVex.Platform.ByteKeyValueShare.Central, Assembly-CSharp-firstpass";
        private const string PeripheralTypeIdentifier = "RennoVex.Platform.ByteKeyValueShare.Peripheral, Assembly-CSharp-firstpass";

        private static readonly MessageHandler _instance = new MessageHandler();

        internal static MessageHandler Instance
        {
            get { return _instance; }
        }

        internal void HandleInboundMessage(byte dataType, byte[] bytes, LeDeviceRole destination)
        {
            string typeIdentifier = destination == LeDeviceRole.Central ? CentralTypeIdentifier :
                destination == LeDeviceRole.Peripheral ? PeripheralTypeIdentifier : null;
            var type = typeIdentifier == null ? null : Type.GetType(typeIdentifier);
            if (type == null)
            {
                DLog.Error("No link manager for {0} to take message {1}", destination, dataType);
                return;
            }

            // FlattenHierarchy finds Instance even when a base class declares it, and the null
            // target reads it as a static property.
            var linkManager = (ILinkManager)type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null, null);
            linkManager.HandleByteKeyValueMessage(dataType, bytes);
        }
    }
}
