/*
 * Frame-driven timer. Start hooks Update to the bridge behaviour's TimerUpdated and Stop to its
 * TimerStopped. Update adds Time.deltaTime and fires Elapsed once the total passes SecondInterval,
 * then restarts the count. Without AutoReset it unhooks itself after the first fire.
 */
using UnityEngine;
using System;

namespace RennoVex.Internal.SytavanSoul.Software
{
    public class SwSoulTimer
    {
        // Create a new delegate type Called ElapsedDelegate
        public delegate void ElapsedDelegate ();

        public bool   AutoReset;
        public float  SecondInterval;
        /// <summary>
        /// Seconds accumulated since Start or the last fire.
        /// </summary>
        private float kRunningTime;
        
        private ElapsedDelegate _elapsedInvoker;
        
        
        /// <summary>
        /// Raised when the  entity is elapsed.
        /// </summary>
        public event ElapsedDelegate Elapsed{
            add { _elapsedInvoker += value; }
            remove { _elapsedInvoker -= value; }
        }
        
        public SwSoulTimer (float secondInterval)
        {
            SecondInterval = secondInterval;
            AutoReset = false;
            kRunningTime = 0f;
        }
        
        public void Start ()
        {
            kRunningTime = 0f;
            // Each Start adds another subscription, so Start needs a Stop in between or Update
            // runs more than once per bridge update.
            LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance.TimerUpdated += Update;
            LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance.TimerStopped += Stop;
        }
        
        public void Stop ()
        {
            LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance.TimerUpdated -= Update;
            LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance.TimerStopped -= Stop;
        }
        
        internal void Update()
        {
            kRunningTime += Time.deltaTime;
            
            // The test is strictly greater, and the count resets to zero rather than being
            // reduced, so overshoot is dropped. A 1.0 s interval with 0.3 s frames fires at 1.2 s
            // and then starts again from 0.
            if (kRunningTime > SecondInterval)
            {
                kRunningTime = 0f;
                
                if (_elapsedInvoker != null)
                {
                    _elapsedInvoker();
                }
                
                if (!AutoReset)
                {
                    Stop();
                }
            }
        }
        
        /// <summary>
        /// Overload used to subscribe to TimerStopped, so the bridge stopping unhooks this timer.
        /// </summary>
        internal void Stop (object sender, EventArgs args)
        {
            Stop ();
        }
    }
}
