/*
 * Chooses a software-held soul for a Sytavan from a web copy and a locally stored copy, adjusts it
 * to defaults where needed and installs it through the soul manager. Perform subscribes to the
 * manager's web fetch event and starts the read. The handler compares the two souls, falls back to
 * defaults where needed, injects the software handlers, writes the soul and enables asynchronous
 * messages before marking the step done.
 */
using System;
using System.Linq;
using RennoVex.Utils;

using RennoVex.Internal.SytavanSoul;
using RennoVex.Internal.SytavanSoul.Software;

namespace RennoVex.Internal.Initialization.Step
{
    internal class ReadWebSoulInitializationStep : AbstractInitializationStep
    {
        private readonly DeviceCommandId _enableAsyncSSBDci = new DeviceCommandId(0x02, 0x4F);

        public ReadWebSoulInitializationStep(Robot robot) :
            base(robot) { }

        public override void Perform()
        {
            // The cast throws for a robot that is not a Sytavan.
            Sytavan sytavan = (Sytavan)this._robot;
            
            // enable ssb for software soul devices so end user can put into drive lock
            sytavan.RegisterResponseType(this._enableAsyncSSBDci, typeof(RennoVex.Responses.EnableAsyncMessagesResponse));
            
            sytavan.SoulManager.SoulFetchedFromWeb += this.Sytavan_SoulManager_SoulFetchedFromWeb;
            sytavan.SoulManager.ReadSoul();
        }

        private void Sytavan_SoulManager_SoulFetchedFromWeb(Robot robot, Soul soul)
        {
            Sytavan sytavan = (Sytavan) robot;
            sytavan.SoulManager.SoulFetchedFromWeb -= this.Sytavan_SoulManager_SoulFetchedFromWeb;

            DLog.Verbose("Soul fetched from web: " + soul);

            Soul persistentSoul;
            try
            {
                // A local soul that fails to parse with a FormatException is replaced by the
                // default S2 soul, so the choice below still has a local candidate.
                persistentSoul = new Soul(SwReadWriteHandler.ReadPersistentSoul(robot.Identifier));
            }
            catch (FormatException e)
            {
                DLog.Error("Error loading local soul: " + e.Message);
                persistentSoul = Soul.DefaultS2Soul();                
            }

            Soul finalSoul;
            // A null web soul means only the local copy is used. Otherwise the web soul wins
            // unless the local copy has more commits: 5 web against 7 local picks local, and 7
            // against 7 picks web.
            if(soul == null)
            {
                DLog.Verbose("Trying persistent soul, device has no internet");
                DLog.Verbose("Local soul: " + persistentSoul);
                finalSoul = persistentSoul;
            }
            else
            {
                finalSoul = soul;
                if (persistentSoul != null)
                {
                    DLog.Verbose("Persistenct has {0} commits, web has {1} commits", persistentSoul.NumberOfCommits, soul.NumberOfCommits);
                    if (soul.NumberOfCommits < persistentSoul.NumberOfCommits)
                    {
                        DLog.Verbose("Using persistent soul");
                        finalSoul = persistentSoul;
                    }
                    else
                    {
                        DLog.Verbose("Using web soul");
                        finalSoul = soul;
                    }
                }
            }

            // A version of 0 is replaced by the default S2 soul, keeping only its Cores value.
            if (finalSoul.Version == 0)
            {
                uint cores = finalSoul.Cores;
                finalSoul = Soul.DefaultS2Soul();
                finalSoul.Cores = cores;
            }

            if (SytavanSoul.Firmware.ModifiersControl.SoulModifiersNeedUpdating(finalSoul))
            {
                DLog.Verbose("Updating software soul modifiers");
                finalSoul.ModifierValues = Soul.DefaultS2Soul().ModifierValues;
                finalSoul.SetConsumablesRetainAvailableCount(Soul.DefaultS2Soul().Consumables);

                // Once the modifier values have been replaced, the shield and boost levels are
                // recomputed from them at the current skill level.
                finalSoul.ShieldBankLevel = finalSoul.ModifierValues.Shield.GetTuningAtCurrentSkillLevel();
                finalSoul.BoostMeterLevel = finalSoul.ModifierValues.Boost.GetTuningAtCurrentSkillLevel();
            }
            
            SoulManager sm = (SoulManager) sytavan.SoulManager;
            sm.Soul = finalSoul;
            sm.InjectAllSoftwareHandlers();
            sm.WriteSoul();

            this.EnableAsyncSSB();
            this.MarkDone();
        }
        
        private void EnableAsyncSSB()
        {
            this._robot.WriteMessage(new DeviceMessage(this._enableAsyncSSBDci, new byte[]{0x01}));
        }
    }
}
