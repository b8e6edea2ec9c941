/*
 * Keeps one lazily created instance that links the native plug-in to the high-level bridge and,
 * when built, picks a firmware update bridge for the current platform. The constructor looks up
 * the native bridge type by reflection and passes this instance to its SetBridge method. After
 * that, the native side can call Dispatch with updates. Dispatch first lets a BridgeSwitcher
 * consume background-state updates and forwards every other update to the static high-level
 * bridge. The high-level bridge is whichever object last called SetHighLevelBridge, so one must be
 * set before ordinary updates are dispatched.
 */
using System;
using RennoVex.Internal.FirmwareUpdate;
using RennoVex.Utils;
using UnityEngine;
using RennoVex.Internal;
using System.Reflection;

namespace RennoVex.Internal.Bridge
{
    internal class BridgeBase : IBridgeBase
    {
        /// <summary>
        /// The type is found by assembly-qualified name. If it isn't loaded, Type.GetType returns
        /// null and the constructor throws on the GetMethod call.
        /// </summary>
        private const string NativeBridgeTypeIdentifier = "RennoVex.Platform.SytavanNativeBridge, Assembly-CSharp-firstpass";
        private const string NativeBridgeSetBridgeMethodIdentifier = "SetBridge";
        private const BindingFlags ByteKeyValueShareMethodAccessBindingFlags = BindingFlags.Public | BindingFlags.Instance;
        private const BindingFlags InstanceBindingFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        // More specific native bridge identifiers
        private const string IOSFirmwareBridgeIdentifier = "RennoVex.Platform.FirmwareUpdateBridge.IOSFirmwareUpdateBridge, Assembly-CSharp-firstpass";
        private const string AndroidFirmwareBridgeIdentifier = "RennoVex.Platform.FirmwareUpdateBridge.AndroidFirmwareUpdateBridge, Assembly-CSharp-firstpass";
        private const string EditorFirmwareBridgeIdentifier = "RennoVex.Platform.FirmwareUpdateBridge.EditorFirmwareUpdateBridge, Assembly-CSharp-firstpass";

        /// <summary>
        /// Created on the first read of Instance; every later read returns this same object.
        /// </summary>
        private static BridgeBase _instance;
        /// <summary>
        /// Static, so it is shared by all callers. SytavanBridgeBehaviour.AssumeControl and the
        /// bridge switch both replace it through SetHighLevelBridge.
        /// </summary>
        private static IHighLevelBridge _highLevelBridge;

        private IFirmwareUpdateBridge _firmwareUpdateBridge;


        /// <summary>
        /// Built on the first Dispatch rather than in the constructor.
        /// </summary>
        private BridgeSwitcher _bridgeSwitcher;


        private BridgeBase()
        {
            var bridgeType = Type.GetType(NativeBridgeTypeIdentifier);
            var method = bridgeType.GetMethod(NativeBridgeSetBridgeMethodIdentifier);
            // Hands this instance as the only argument to SetBridge on the native bridge type.
            method.Invoke(bridgeType, new object[] { this });


            // Runs after SetBridge, so the firmware bridge is chosen only once the native bridge
            // has been given this instance.
            FindFirmwareBridge();
        }
        internal static BridgeBase Instance
        {
            get { return GetInstance(); }
        }

        internal IFirmwareUpdateBridge FirmwareUpdateBridge
        {
            get { return _firmwareUpdateBridge; }
        }

        private static BridgeBase GetInstance()
        {
            if (_instance == null)
            {
                _instance = new BridgeBase();
            }
            return _instance;
        }

        public void SetHighLevelBridge(IHighLevelBridge highLevelBridge)
        {
            DLog.Verbose("HighLevelBridge Assuming Control: " + highLevelBridge);
            _highLevelBridge = highLevelBridge;
        }

        public void Dispatch(IBridgeUpdate update)
        {
            // Built on the first dispatch. Its constructor fetches the SytavanBridgeBehaviour
            // singleton.
            if (_bridgeSwitcher == null)
            {
                _bridgeSwitcher = new BridgeSwitcher();
            }

            // Returns true only for ApplicationBackgroundStateChangedUpdate, which the switcher
            // handles itself; every other update goes to the current high-level bridge.
            if (!_bridgeSwitcher.ParseUpdateForSwitchCondition(update))
            {
                _highLevelBridge.ReceiveBridgeUpdate(update);
            }
        }

        /// <summary>
        /// Instatiates a new firmware update bridge appropriate for the current platform.
        /// </summary>
        private void FindFirmwareBridge()
        {
            // The guard means a firmware bridge is created at most once per BridgeBase.
            if (_firmwareUpdateBridge == null)
            {
                string bridgeIdentifier = null;
                if (Application.platform == RuntimePlatform.Android)
                {
                    bridgeIdentifier = AndroidFirmwareBridgeIdentifier;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    bridgeIdentifier = IOSFirmwareBridgeIdentifier;
                }
                else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    bridgeIdentifier = EditorFirmwareBridgeIdentifier;
                }
                else
                {
                    DLog.Error("Unsupported platform for firmware updates!");
                    // On any other platform the firmware bridge stays null, and
                    // FirmwareUpdateBridge then returns null.
                    return;
                }

                var type = Type.GetType(bridgeIdentifier);
                // Activator.CreateInstance needs a public parameterless constructor on the chosen
                // type.
                _firmwareUpdateBridge = (IFirmwareUpdateBridge)Activator.CreateInstance(type);
            }
        }
    }

}
