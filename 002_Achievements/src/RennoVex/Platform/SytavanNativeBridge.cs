/*
 * Receives callbacks from the native unity_bridge and firmware_bridge libraries and turns their
 * raw pointer-and-length arguments into managed strings and byte arrays. Each event is then
 * forwarded as an update built by BridgeUpdateFactory to the single IBridgeBase given to
 * SetBridge. SetBridge must run first: it stores that dispatcher and hands the callback methods to
 * native code, and each callback afterwards dispatches through the stored instance. All state is
 * static, so one dispatcher serves the whole process, and a later SetBridge call replaces it and
 * registers the same methods again.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using RennoVex.Internal.Bridge;
using RennoVex.Utils;

namespace RennoVex.Platform
{
    public sealed class SytavanNativeBridge
    {
        /// <summary>
        /// Target of every Dispatch call below; if SetBridge is given null, every callback that
        /// dispatches throws NullReferenceException.
        /// </summary>
        private static IBridgeBase _bridgeBase;

#region delegates

        /// <summary>
        /// Each delegate passed to native code is also kept in a static field so it stays
        /// reachable; native code holds only a function pointer, and if the collector reclaimed the
        /// delegate, a later native call would land on freed memory.
        /// </summary>
        private static ReceiveResponseCallback responseCallback;
        private static ReceiveAsyncMessageCallback asyncMessageCallback;
        private static ReceiveNotificationCallback notificationCallback;
        private static AppWillEnterBackgroundCallback enterBackgroundCallback;
        private static SignalStrengthCallback signalStrengthCallback;
        private static RemoteSignalStrengthCallback remoteSignalStrengthCallback;
        private static ByteKeyValueShareLinkChangedStateCallback linkChangedStateCallback;
        private static ByteKeyValueShareReceivedDataCallback receivedDataCallback;
        private static BluetoothStateCallback bluetoothStateCallback;
        private static FirmwareBridgeNotificationCallback firmwareNotificationCallback;
        private static FirmwareBridgeProgressCallback firmwareProgressCallback;
        private static FirmwareBridgeErrorCallback firmwareErrorCallback;

#endregion

#region bridging methods

        /// <summary>
        /// Imported from the native unity_bridge library, which must be present at run time or the
        /// first call throws DllNotFoundException; each _Register call gives native code a function
        /// pointer to call later.
        /// </summary>
        [DllImport("unity_bridge")]
        private static extern void _RegisterNotificationCallback(ReceiveNotificationCallback callback);

        [DllImport("unity_bridge")]
        private static extern void _RegisterResponseCallback(ReceiveResponseCallback callback);

        [DllImport("unity_bridge")]
        private static extern void _RegisterAsyncMessageCallback(ReceiveAsyncMessageCallback callback);

        [DllImport("unity_bridge")]
        private static extern void _RegisterSignalStrengthCallback(SignalStrengthCallback callback);

        /// <summary>
        /// The firmware callbacks come from a separate native library, firmware_bridge, so if it
        /// cannot be loaded SetBridge throws after the unity_bridge registrations have already
        /// taken effect.
        /// </summary>
        [DllImport("firmware_bridge")]
        private static extern void _RegisterFirmwareBridgeNotificationCallback(FirmwareBridgeNotificationCallback callback);

        [DllImport("firmware_bridge")]
        private static extern void _RegisterFirmwareBridgeProgressCallback(FirmwareBridgeProgressCallback callback);

        [DllImport("firmware_bridge")]
        private static extern void _RegisterFirmwareBridgeErrorCallback(FirmwareBridgeErrorCallback callback);

        [DllImport("unity_bridge")]
        private static extern void _RegisterBluetoothStateCallback(BluetoothStateCallback callback);

#endregion

        /// <summary>
        /// Stores the dispatcher before registering anything, so an event native code sends as soon
        /// as its callback is registered already finds _bridgeBase set. Each assignment inside a
        /// call argument both saves the delegate in its field and passes that same instance to
        /// native code.
        /// </summary>
        public static void SetBridge(IBridgeBase sbb)
        {
            DLog.Verbose("Setting bridge!");
            _bridgeBase = sbb;
            _RegisterResponseCallback(responseCallback = ReceiveResponse);
            _RegisterAsyncMessageCallback(asyncMessageCallback = ReceiveAsync);
            _RegisterNotificationCallback(notificationCallback = ReceiveNotification);
            _RegisterEnterBackgroundCallback(enterBackgroundCallback = EnterBackgroundCallback);
            _RegisterSignalStrengthCallback(signalStrengthCallback = ReceivedSignalStrength);
            _RegisterRemoteSignalStrengthCallback(remoteSignalStrengthCallback = ReceivedRemoteSignalStrength);
            _RegisterByteKeyValueShareLinkChangedStateCallback(linkChangedStateCallback = ByteKeyValueShareLinkChangedState);
            _RegisterByteKeyValueShareReceivedDataCallback(receivedDataCallback = ByteKeyValueShareReceivedData);
            _RegisterBluetoothStateCallback(bluetoothStateCallback = BluetoothStateHandler);
            _RegisterFirmwareBridgeNotificationCallback(firmwareNotificationCallback = FirmwareBridgeNotification);
            _RegisterFirmwareBridgeProgressCallback(firmwareProgressCallback = FirmwareBridgeProgress);
            _RegisterFirmwareBridgeErrorCallback(firmwareErrorCallback = FirmwareBridgeError);
        }

        private static void DispatchResponse(string robotId, byte responseCode, byte deviceId, byte commandId, byte[] responseBytes)
        {
            // Bytes are logged as two hex digits and the payload in BitConverter form:
            // responseCode 10, deviceId 2, commandId 33 and data {1, 255} log as
            // responseCode=0x0A, deviceId=0x02, commandId=0x21, data=[01-FF].
            DLog.LowLevel(string.Format("{0} received response: <responseCode=0x{1}, deviceId=0x{2}, commandId=0x{3}, data=[{4}]>",
                robotId, responseCode.ToString ("X2"), deviceId.ToString ("X2"), commandId.ToString ("X2"), BitConverter.ToString (responseBytes)));
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateResponseUpdate(robotId, responseCode, deviceId, commandId, responseBytes));
        }

        private static void DispatchAsync(string robotId, byte deviceId, byte commandId, byte[] data)
        {
            // Async messages are forwarded without a log line, unlike the other dispatch paths.
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateAsyncUpdate(robotId, deviceId, commandId, data));
        }

        private static void DispatchNotification(string robotId, int modelNumber, byte notificationType)
        {
            DLog.LowLevel("Native received notification: {0} for robot: {1}", notificationType, robotId);
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(robotId, modelNumber, notificationType));
        }

        private static void DispatchFirmwareNotification(string robotId, byte notification)
        {
            DLog.LowLevel("Received firmware bridge notification {0} for robot {1}", notification, robotId);
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateFirmwareNotificationUpdate(robotId, notification));
        }

        private static void DispatchFirmwareProgress(string robotId, float progress)
        {
            DLog.LowLevel("Received firmware bridge progress update {0} for robot {1}", progress, robotId);
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateFirmwareProgressUpdate(robotId, progress));
        }

        private static void DispatchFirwmareError(string robotId, byte firmwareError)
        {
            DLog.LowLevel("Received firmware bridge error {0} for robot {1}", firmwareError, robotId);
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateFirmwareErrorUpdate(robotId, firmwareError));
        }

        #region callback methods

#region delegate declarations
        /// <summary>
        /// These signatures must match the native callback layout: strings and buffers arrive as a
        /// pointer plus a separate length rather than as managed types, so the callbacks below
        /// convert them by hand.
        /// </summary>
        private delegate void ReceiveResponseCallback(
            IntPtr robotId, 
            int idLength, 
            byte responseCode,
            byte deviceId,
            byte commandId,
            IntPtr data, 
            int dataLength);

        private delegate void ReceiveAsyncMessageCallback(
            IntPtr robotId, 
            int idLength,
            byte deviceId,
            byte commandId,
            IntPtr data,
            int dataLength);

        private delegate void ReceiveNotificationCallback(IntPtr robotId, 
            int idLength, 
            int modelNumber, 
            byte notificationType);

        private delegate void SignalStrengthCallback(IntPtr robotId, 
            int idLength, 
            int modelNumber,
            int signalStrength);

        private delegate void RemoteSignalStrengthCallback(IntPtr robotId, 
            int idLength,
            int signalStrength);

        private delegate void AppWillEnterBackgroundCallback(bool pause);

        private delegate void ByteKeyValueShareLinkChangedStateCallback(byte connectionState, 
            byte destination);

        private delegate void ByteKeyValueShareReceivedDataCallback(IntPtr rawData, 
            int rawDataLength,
            byte destination);

        private delegate void FirmwareBridgeNotificationCallback(IntPtr robotId,
            int idLength,
            byte notification);

        private delegate void FirmwareBridgeProgressCallback(IntPtr robotId,
            int idLength,
            float progress);

        private delegate void FirmwareBridgeErrorCallback(IntPtr robotId,
            int idLength,
            byte errorCode);

        private delegate void BluetoothStateCallback(int state);
#endregion

#region delegate callbacks

        /// <summary>
        /// MonoPInvokeCallback marks the method as callable from native code under ahead-of-time
        /// compilation, where native code can only call static methods that carry this attribute.
        /// </summary>
        [MonoPInvokeCallback(typeof(ReceiveResponseCallback))]
        private static void ReceiveResponse(IntPtr robotId, int idLength, byte responseCode, byte deviceId, byte commandId, IntPtr data, int dataLength)
        {
            // The id and payload become a managed string and byte array here, so the update passed
            // on carries no native pointers.
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            byte[] responseData = MarshalHelper.MarshalBytes(data, dataLength);
            DispatchResponse(idString, responseCode, deviceId, commandId, responseData);
        }

        [MonoPInvokeCallback(typeof(ReceiveAsyncMessageCallback))]
        private static void ReceiveAsync(IntPtr robotId, int idLength, byte deviceId, byte commandId, IntPtr data, int dataLength)
        {
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            byte[] asyncData = MarshalHelper.MarshalBytes(data, dataLength);
            DispatchAsync(idString, deviceId, commandId, asyncData);
        }

        [MonoPInvokeCallback(typeof(ReceiveNotificationCallback))]
        private static void ReceiveNotification(IntPtr robotId, int idLength, int modelNumber, byte notificationType)
        {
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            DispatchNotification(idString, modelNumber, notificationType);
        }

        [MonoPInvokeCallback(typeof(SignalStrengthCallback))]
        private static void ReceivedSignalStrength(IntPtr robotId, int idLength, int modelNumber, int signalStrength)
        {
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            DLog.LowLevel("Native received signal strength update for robot: {0} with strength: {1}", idString, signalStrength);
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateSignalStrengthUpdate(idString, modelNumber, signalStrength));
        }

        /// <summary>
        /// Remote signal strength arrives without a model number, so its update carries only the id
        /// and strength.
        /// </summary>
        [MonoPInvokeCallback(typeof(RemoteSignalStrengthCallback))]
        private static void ReceivedRemoteSignalStrength(IntPtr robotId, int idLength, int signalStrength)
        {
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            DLog.LowLevel("Native received remote signal strength update for robot: {0} with strength: {1}", idString, signalStrength);
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateRemoteSignalStrengthUpdate(idString, signalStrength));
        }

        [MonoPInvokeCallback(typeof(AppWillEnterBackgroundCallback))]
        private static void EnterBackgroundCallback(bool pause)
        {
            DLog.LowLevel("Native received enter background callback {0}", pause);
            // The pause flag is forwarded unchanged as the application background update.
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateApplicationBackgroundUpdate(pause));
        }

        [MonoPInvokeCallback(typeof(ByteKeyValueShareLinkChangedStateCallback))]
        private static void ByteKeyValueShareLinkChangedState(byte connectionState, byte destination)
        {
            DLog.LowLevel("Received link state change to state: " + connectionState);
            // Native code passes connectionState first while the factory takes destination first,
            // so the two bytes are handed on in reverse of the callback's order.
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateByteKeyValueShareConnectionStateUpdate(destination, connectionState));
        }       

        [MonoPInvokeCallback(typeof(ByteKeyValueShareReceivedDataCallback))]
        private static void ByteKeyValueShareReceivedData(IntPtr rawData, int rawDataLength, byte destination)
        {
            byte[] data = MarshalHelper.MarshalBytes(rawData, rawDataLength);
            // The payload is logged in BitConverter form, for example bytes {0x10, 0x0B} as
            // [10-0B].
            DLog.LowLevel("Sytavan Native Bridge Received Peripheral Data: [{0}]", BitConverter.ToString(data));
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateByteKeyValueShareDataUpdate(destination, data));
        }

        [MonoPInvokeCallback(typeof(FirmwareBridgeNotificationCallback))]
        private static void FirmwareBridgeNotification(IntPtr robotId, int idLength, byte notification)
        {
            // Each firmware callback converts the robot id, then its Dispatch helper logs the
            // value and forwards it.
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            DispatchFirmwareNotification(idString, notification);
        }
        
        [MonoPInvokeCallback(typeof(FirmwareBridgeProgressCallback))]
        private static void FirmwareBridgeProgress(IntPtr robotId, int idLength, float progress)
        {
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            DispatchFirmwareProgress(idString, progress);
        }

        [MonoPInvokeCallback(typeof(FirmwareBridgeErrorCallback))]
        private static void FirmwareBridgeError(IntPtr robotId, int idLength, byte errorCode)
        {
            string idString = MarshalHelper.MarshalString(robotId, idLength);
            DispatchFirwmareError(idString, errorCode);
        }

        [MonoPInvokeCallback(typeof(BluetoothStateCallback))]
        private static void BluetoothStateHandler(int state)
        {
            // The cast does not check the value: an int with no matching BluetoothState member is
            // still dispatched, and the log prints it as the bare number.
            BluetoothState stateEnum = (BluetoothState) state;
            DLog.LowLevel("Received bluetooth state: " + stateEnum);
            _bridgeBase.Dispatch(BridgeUpdateFactory.CreateBluetoothStateUpdate(stateEnum));
        }

        #endregion

#endregion

        private static void _RegisterEnterBackgroundCallback(AppWillEnterBackgroundCallback callback)
        {
        }

        private static void _RegisterByteKeyValueShareLinkChangedStateCallback(ByteKeyValueShareLinkChangedStateCallback callback)
        {
        }

        private static void _RegisterByteKeyValueShareReceivedDataCallback(ByteKeyValueShareReceivedDataCallback callback)
        {
        }

        private static void _RegisterRemoteSignalStrengthCallback(RemoteSignalStrengthCallback callback)
        {
        }
    }
}
