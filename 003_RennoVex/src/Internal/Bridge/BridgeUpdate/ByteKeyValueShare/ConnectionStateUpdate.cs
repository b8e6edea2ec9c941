using RennoVex.Internal.Utils;
using RennoVex.Utils;

namespace RennoVex.Internal.Bridge.BridgeUpdate.ByteKeyValueShare
{
    /**
	 * \class ConnectionStateUpdate
	 * \details
	 This class converts state updates from native Bluetooth calls into ByteKeyValueShare related events for the actual ByteKeyValueShare class instance
	 to process. The purpose of this class is to keep the BridgeBase from requiring a direct dependency on ByteKeyValueShare classes
	 by the factory pattern to create objects. Since elsewhere in the plugin the use of the BK classes are required, this is
	 much preferred nonetheless. The ByteKeyValueShare classes require knowledge of Bluetooth states,
	 including pair states, connection states, advertising and other connection event states.
	 *
	 * \ingroup internal
	 * \ingroup bridge
	 * \ingroup byte_key_value_share
	 */
    internal class ConnectionStateUpdate : IBridgeUpdate
    {
        /// <summary>
        /// Looked up by name at run time; the types live in Assembly-CSharp-firstpass.
        /// </summary>
        private const string CentralTypeIdentifier =
            "RennoVex.Platform.ByteKeyValueShare.Central, Assembly-CSharp-firstpass";

        private const string PeripheralTypeIdentifier =
            "RennoVex.Platform.ByteKeyValueShare.Peripheral, Assembly-CSharp-firstpass";

        private const string InstanceIdentifier = "Instance";
        private const System.Reflection.BindingFlags InstanceBindingFlags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy;

        private readonly RennoVex.ByteKeyValueShare.ConnectionState _state;
        private readonly RennoVex.ByteKeyValueShare.LeDeviceRole _destination;

        public ConnectionStateUpdate(RennoVex.ByteKeyValueShare.LeDeviceRole destination, RennoVex.ByteKeyValueShare.ConnectionState state)
        {
            _state = state;
            _destination = destination;
        }

        //we need these dynamic reflection pieces here rather than the SBB because
        // we need to access the post-initialized (in the scripting framework) variable of the type
        // of peripheral
        private static RennoVex.ByteKeyValueShare.ICentral _central =(RennoVex.ByteKeyValueShare.ICentral) System.Type.GetType(CentralTypeIdentifier).GetProperty(InstanceIdentifier, InstanceBindingFlags).GetValue(null, null);
        /// <summary>
        /// Both instances are read once, when this class is first initialized, and kept, so a later
        /// change to either Instance property is not seen. A missing type or property makes class
        /// initialization throw, and then no ConnectionStateUpdate can be used.
        /// </summary>
        private static RennoVex.ByteKeyValueShare.IPeripheral _peripheral =(RennoVex.ByteKeyValueShare.IPeripheral) System.Type.GetType(PeripheralTypeIdentifier).GetProperty(InstanceIdentifier, InstanceBindingFlags).GetValue(null, null);

        public void Perform()
        {

            RennoVex.ByteKeyValueShare.ILinkManager deviceRoleBase = null;
            // The destination byte arrives unchecked from the factory. The default branch handles
            // values that are neither role by logging and dropping the update.
            switch (_destination)
            {
                case RennoVex.ByteKeyValueShare.LeDeviceRole.Central:
                    deviceRoleBase = _central;
                    break;
                case RennoVex.ByteKeyValueShare.LeDeviceRole.Peripheral:
                    deviceRoleBase = _peripheral;
                    break;
                default:
                    DLog.Error("Cannot perform ByteKeyValueShareConnectionStateUpdate, {0} is not a valid LeDeviceRole",
                        _destination);
                    return;
            }

            deviceRoleBase.HandleLinkStateChange(_state);
        }
    }
}
