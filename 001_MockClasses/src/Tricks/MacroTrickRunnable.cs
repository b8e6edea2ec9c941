using System.Linq;
using RennoVex;
using RennoVex.Language;
using RennoVex.Internal;
using RennoVex.Internal.Macros;
using RennoVex.AsyncMessages;
using RennoVex.Internal.Control;
using UnityEngine;

namespace Tricks
{
	/// <summary>
	/// Represents a trick that runs a Sphero Macro
	/// </summary>
	internal class MacroTrickRunnable : ITrickRunnable
	{
	    public bool AbortOnEnd
	    {
	        get;
	        internal set;
	    }

	    public TextAsset Program
	    {
	        get;
	        internal set;
	    }

        public AudioClip CollisionSound { get; set; }
        public bool ShouldRun { get; protected set; }
        /// <summary>
        /// Only assigned when a collision sound exists at Begin.
        /// </summary>
        ICollisionMonitor CollisionMonitor;
        SoundPlayer SoundPlayer;

        bool m_hasRegisteredListener = false;

	    RennoVex.Internal.Control.MacroControl m_macroControl;

        // HACK so we don't register multiple times
        bool _alreadyRegistered = false;

	    /// <summary>
	    /// Saves Program as macro slot 0xFF with the Cleanup flag, then runs that macro once
	    /// ReadyToExecute fires, but only while ShouldRun is true.
	    /// </summary>
	    public void Begin()
	    {
            ShouldRun = true;
                        
            var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
            m_macroControl = spheroApp.Sphero.MacroControl;
		    // The listener is attached before saving, so a ReadyToExecute raised during the save
		    // is still caught.
		    m_macroControl.ReadyToExecute += HandleMacroCanRun;
            m_hasRegisteredListener = true;

            // really important that we don't run the macro from Cleanup itself i think

            m_macroControl.SaveMacro(Program.bytes, (byte)0xFF, MacroFlags.Cleanup);

            // Only set this up if we need it
            if (CollisionSound != null && !_alreadyRegistered)
            {
                _alreadyRegistered = true;
                CollisionMonitor = spheroApp.StreamingControl;
                SoundPlayer = spheroApp.SoundPlayer;
                CollisionMonitor.CollisionEvent += HandleCollisionEvent;
            }
	    }

        /// <summary>
        /// Detaches after the first run so the macro is executed only once for each Begin.
        /// </summary>
        void HandleMacroCanRun()
        {
            if (ShouldRun)
            {
                m_macroControl.ExecuteMacro(0xFF);
                UnregisterMacroControl();
            }
        }

        void UnregisterMacroControl()
        {
            if(m_hasRegisteredListener && m_macroControl != null)
            {
                m_macroControl.ReadyToExecute -= HandleMacroCanRun;
                m_hasRegisteredListener = false;
            }
        }

	    public void End()
	    {
            DebugLogManager.Log("MacroTrickRunnable+End", DebugLogManager.LogLevel.LOG, 1u);
	        if (AbortOnEnd)
	        {
	            Abort();
	        }
	    }

	    /// <summary>
	    /// ShouldRun is cleared so a ReadyToExecute that arrives late does not start the macro.
	    /// </summary>
	    public void Abort()
	    {
            DebugLogManager.Log("MacroTrickRunnable+Abort", DebugLogManager.LogLevel.LOG, 1u);

            UnregisterMacroControl();
            ShouldRun = false;

            // Unhooks collisions when CollisionSound is set and Begin attached them.
            if (CollisionSound != null && CollisionMonitor != null)
            {
                DebugLogManager.Log("MacroTrickRunnable+Abort: unregistering collisions", DebugLogManager.LogLevel.LOG, 1u);
                CollisionMonitor.CollisionEvent -= HandleCollisionEvent;
            }

            // the abort message came on wayy too late most of the time. We should be safe to just use sphero at this point

            SpheroApp spheroApp = SingletonBehaviour<SpheroApp>.Instance;
            // The robot is stopped and stabilization restored right away instead of waiting for an
            // abort response.
            spheroApp.Sphero.MacroControl.AbortMacro();
            
            spheroApp.Sphero.Stop();
            DriveControl drive = spheroApp.DriveControl;
            drive.Stabilization = true;
            drive.TailLightIntensity = 0;

            // HACK? if the isntance is going to get ded and nuked after this command anyways and we dont ever need ot send another macro, we just set a flag here so that
            // no further Macro commands are sent. When tricks are overhauled then this may also need to be changed but for now this unblocks being able to polish the ios build.
            _alreadyRegistered = false;
            
	    }

        void HandleCollisionEvent(object sender, CollisionEventArgs e)
        {
            if (CollisionSound != null && SoundPlayer != null)
            {
                SoundPlayer.PlaySound(CollisionSound, 1.0f, 1.0f);
            }
        }
	}
}
