namespace RennoVex.Internal.Mock.Firmware
{
    using System;
    using System.Collections;
    using UnityEngine;
    using RennoVex.Utils;

    /// <summary>
    /// MonoBehaviour that hosts a coroutine raising PowerStateNeedsUpdate every 10 seconds while
    /// notices are running.
    /// </summary>
    internal class MockNativeRobotCoroutineManager : MonoBehaviour
    {
        private const float SecondsBetweenPowerNotifications = 10f;
        bool _powerNotificationsRunning = false;
        Coroutine _powerNotifications;
        public delegate void PowerStateNeedsUpdateHandler();
        PowerStateNeedsUpdateHandler _powerStateNeedsUpdateInvoker;

        public event PowerStateNeedsUpdateHandler PowerStateNeedsUpdate
        {
            add
            {
                _powerStateNeedsUpdateInvoker += value;
            }
            remove
            {
                _powerStateNeedsUpdateInvoker -= value;
            }
        }
        /// <summary>
        /// Raised once a frame with the frame's game time in seconds, from StartFrameUpdates on.
        /// </summary>
        internal event Action<float> FrameElapsed;

        /// <summary>
        /// We use this class to handle coroutines to simulate responses for non mobile devices.
        /// This logic lives in the native robots in mobile and is exposed in the native bridge. Because we are testing
        /// using the Unity engine only, we need to use coroutines to order the write and read of bytes in a natural order.
        /// </summary>
        internal static MockNativeRobotCoroutineManager Create()
        {
            // Each call creates a new GameObject, which survives scene loads because of Awake.
            var emulatedSuspendedCoroutinesManager = new GameObject("EditorNativeDeviceCoroutineManager");
            return emulatedSuspendedCoroutinesManager.AddComponent<MockNativeRobotCoroutineManager>();
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        internal void StartPowerNotifications()
        {
            // The guard stops a second coroutine chain from starting and doubling the notice rate.
            if (_powerNotificationsRunning)
            {
                DLog.Warn("ENDCM: Attempted to start power notifications while they are already running");
                return;
            }
            _powerNotificationsRunning = true;
            _powerNotifications = StartCoroutine(Coroutine_PowerNotificationsOnDelay());
        }

        internal void StopPowerNotifications()
        {
            _powerNotificationsRunning = false;
            if (_powerNotifications != null) StopCoroutine(_powerNotifications);
        }

        internal void StartFrameUpdates()
        {
            StartCoroutine(Coroutine_FrameUpdates());
        }

        IEnumerator Coroutine_FrameUpdates()
        {
            while (true)
            {
                yield return null;
                if (FrameElapsed != null)
                {
                    FrameElapsed(Time.deltaTime);
                }
            }
        }

        IEnumerator Coroutine_PowerNotificationsOnDelay()
        {
            yield return new WaitForSeconds(SecondsBetweenPowerNotifications);
            // The flag is checked after the wait, so clearing it ends the chain at the next tick.
            if (_powerNotificationsRunning)
            {
                // This throws if there is no subscriber. MockNativeRobot subscribes before it
                // starts notices.
                _powerStateNeedsUpdateInvoker();

                // Kickoff the coroutine again so that power notifications are still being received on the interval.
                _powerNotifications = StartCoroutine(Coroutine_PowerNotificationsOnDelay());
            }
        }
    }
}
