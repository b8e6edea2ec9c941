using System;
using RennoVex;
using RennoVex.Internal.Bridge.BridgeUpdate;
using RennoVex.Internal.FirmwareUpdate;
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Internal.Bridge
{
    /// <summary>
    /// Switches the active high-level bridge when the application moves to or from the background.
    /// </summary>
    public class BridgeSwitcher
    {

        private readonly SytavanBridgeBehaviour _sbb;
        private readonly PassthroughBridge _passthroughBridge;

        private IHighLevelBridge _currentBridge;

        public BridgeSwitcher()
        {
            DLog.Verbose("Creating bridge switcher");
            //instantiate all the bridges
            _sbb = LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance;
            _passthroughBridge = new PassthroughBridge();

            //start with the normal SytavanBridgeBehaviour
            _currentBridge = LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance;
        }

        /// <summary>
        /// Returns true when the update was consumed as a switch signal. The Pause value is not
        /// read, so each such update toggles between the two bridges.
        /// </summary>
        public bool ParseUpdateForSwitchCondition(IBridgeUpdate update)
        {
            if (update is ApplicationBackgroundStateChangedUpdate)
            {
                DLog.Verbose("Backgrounded update detected, switching bridge!");
                Switch();
                return true;
            }
            
            return false;
        }

        public void Switch()
        {
            // Going to the background, the behaviour's pending updates are taken before the switch
            // and replayed into the passthrough bridge in their original order. Listeners are told
            // of the pause only after that.
            if (_currentBridge is SytavanBridgeBehaviour)
            {
                var sbb = (SytavanBridgeBehaviour)_currentBridge;
                //grab the sbb queued updates and transfer them to passthrough
                //receive the updates on the passthrough bridge
                var transferUpdates = sbb.RelinquishQueue();

                //switch over the bridges
                _currentBridge = _passthroughBridge;
                for (int i = 0; i < transferUpdates.Count; i++)
                {
                    DLog.Verbose("Transferring queued bridge update: " + transferUpdates[i]);
                    _currentBridge.ReceiveBridgeUpdate(transferUpdates[i]);
                }
                //pass the application into the background after the switch is complete
                sbb.HandleBackground(true);
            }
            else if (_currentBridge is PassthroughBridge)
            {
                // Back in the foreground, new updates queue on the behaviour again. This branch
                // moves no updates back from the passthrough bridge.
                _currentBridge = _sbb;
                //pass the application into the foreground
                _sbb.HandleBackground(false);
            }
            else
            {
                throw new Exception("Unexpected bridge switch value: " + _currentBridge);
            }

            // Runs last, so BridgeBase keeps routing to the previous bridge until the switch and
            // the transfer are complete.
            _currentBridge.AssumeControl();
        }

    }
}
