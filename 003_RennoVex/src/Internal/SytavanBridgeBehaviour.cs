/*
 * A persistent Unity singleton that acts as the high-level bridge. It queues the updates it
 * receives and performs them in Unity's Update loop. On Awake it takes control of BridgeBase. On
 * pause it stops timers, drains the queue and then raises ApplicationBackgroundStateChanged.
 * RelinquishQueue lets BridgeSwitcher take the pending updates when the passthrough bridge takes
 * over.
 */
using System.Collections.Generic;
using System.Reflection;
using RennoVex.Internal.Bridge;
using RennoVex.Internal.Bridge.BridgeUpdate;
using RennoVex.Internal.FirmwareUpdate;
using RennoVex.Internal.Utils;
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Internal
{
    public class SytavanBridgeBehaviour : LazySingletonBehaviour<SytavanBridgeBehaviour>, IHighLevelBridge
    {
        /// <summary>
        /// The accessors add and remove handlers on a private delegate field, which
        /// HandleBackground invokes.
        /// </summary>
        public event ApplicationBackgroundStateChangedDelegate ApplicationBackgroundStateChanged
        {
            add { _applicationBackgroundStateChangedInvoker += value; }
            remove { _applicationBackgroundStateChangedInvoker -= value; }
        }

        public delegate void ApplicationWillEnterBackgroundDelegate();

        internal event TimerUpdatedDelegate TimerUpdated
        {
            add { _timerUpdatedInvoker += value; }
            remove { _timerUpdatedInvoker -= value; }
        }

        internal event TimerStoppedDelegate TimerStopped
        {
            add { _timerStoppedInvoker += value; }
            remove { _timerStoppedInvoker -= value; }
        }

        internal IFirmwareUpdateBridge FirmwareUpdateBridge
        {
            get { return _bridgeBase.FirmwareUpdateBridge; }
        }

        private ApplicationBackgroundStateChangedDelegate _applicationBackgroundStateChangedInvoker;

        private TimerUpdatedDelegate _timerUpdatedInvoker;
        private TimerStoppedDelegate _timerStoppedInvoker;

        private object _central;
        private object _peripheral;

        private MethodInfo _centralHandleLinkStateChangeMethodInfo;
        private MethodInfo _peripheralHandleLinkStateChangeMethodInfo;

        /// <summary>
        /// Every received update waits here until ProcessQueue performs it or RelinquishQueue hands
        /// it to another bridge.
        /// </summary>
        private readonly SynchronizedQueue<IBridgeUpdate> _bridgeUpdateQueue = new SynchronizedQueue<IBridgeUpdate>();

        private BridgeBase _bridgeBase;

        private void Awake()
        {
            DLog.Info("SytavanBridgeBehaviour waking up");
            // Keeps the bridge alive across scene loads so queued updates and event subscribers
            // are not lost.
            DontDestroyOnLoad(gameObject);

            DLog.Verbose("SytavanBridgeBehaviour: Registering external callbacks");

            // Reading Instance may construct BridgeBase on the spot, which runs its reflection
            // lookups.
            _bridgeBase = BridgeBase.Instance;


            AssumeControl();
        }

        internal delegate void TimerUpdatedDelegate();

        internal delegate void TimerStoppedDelegate();

        /// <summary>
        /// Only enqueues. The update runs on the next Update or when HandleBackground(true) drains
        /// the queue.
        /// </summary>
        public void ReceiveBridgeUpdate(IBridgeUpdate update)
        {
            _bridgeUpdateQueue.Enqueue(update);
        }

        private void Update()
        {
            // Queued updates run before the timer tick, so timer handlers see their effects in the
            // same frame.
            ProcessQueue();

            if(_timerUpdatedInvoker!=null)
            _timerUpdatedInvoker();
        }

        private void OnApplicationPause(bool pause)
        {
            // On iPhone player this callback is ignored, so background changes there reach
            // HandleBackground only through ApplicationBackgroundStateChangedUpdate, via
            // ProcessQueue or BridgeSwitcher.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                HandleBackground(pause);
            }
        }

        public void AssumeControl()
        {
            // Registers this object as the target of BridgeBase.Dispatch, replacing any bridge
            // registered earlier.
            _bridgeBase.SetHighLevelBridge(this);
        }

        /// <summary>
        /// Empties the queue in first-in, first-out order. BridgeSwitcher replays the returned list
        /// on the passthrough bridge in that same order.
        /// </summary>
        internal List<IBridgeUpdate> RelinquishQueue()
        {
            var ret = new List<IBridgeUpdate>();
            while (_bridgeUpdateQueue.Count > 0)
            {
                ret.Add(_bridgeUpdateQueue.Dequeue());
            }
            return ret;
        }

        //
        // process all the pending updates from the bridge queue.
        //
        private void ProcessQueue()
        {
            // Count is checked again on every pass, so updates enqueued while processing also run
            // in this call.
            while (_bridgeUpdateQueue.Count > 0)
            {
                IBridgeUpdate update = _bridgeUpdateQueue.Dequeue();
                if (update == null)
                {
                    DLog.Warn("SytavanBridgeBehaviour: Encountered null bridge update. Skipping.");
                    continue;
                }
                //we special case the ApplicationBackgroundStateChanged because of the
                //special circumstance when switching to the background on iOS, we want no delay
                if(update is ApplicationBackgroundStateChangedUpdate)
                {
                    // Background updates bypass Perform, which only logs an error, and go straight
                    // to HandleBackground.
                    var update2 = (ApplicationBackgroundStateChangedUpdate)update;
                    HandleBackground(update2.Pause);
                }else
                update.Perform();
            }
        }


        /// <summary>
        ///     Handles the transition to and from the [application background / quit] state on any platform.
        /// </summary>
        internal void HandleBackground(bool pause)
        {
            DLog.Log("SytavanBridgeBehaviour.OnAppPause " + pause);
            // When pausing, timers stop first and pending updates are performed before listeners
            // are told; resuming only raises the event.
            if (pause)
            {
                if(_timerStoppedInvoker!=null)
                _timerStoppedInvoker();
                // Reached from ProcessQueue, this nested call drains the rest of the queue, and
                // the outer loop then finds it empty.
                ProcessQueue();
            }
            if(_applicationBackgroundStateChangedInvoker!=null)
            _applicationBackgroundStateChangedInvoker(pause);
        }
    }
}
