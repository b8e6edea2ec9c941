using RennoVex.Internal.Macros;
using RennoVex.Utils;

namespace RennoVex.Internal.SytavanSoul.Firmware
{
    public class ModifiersControl
    {
        public ModifiersControl()
        {
            
        }
        /// <summary>
        /// Check to see if the passed in soul has the most up to date
        /// Modifier Soul Attributes (based off the DefaultSoul in this SDK).
        /// </summary>
        /// <returns><c>true</c>, if they need updating, <c>false</c> otherwise.</returns>
        /// <param name="soul">Soul.</param>
        public static bool SoulModifiersNeedUpdating(Soul soul)
        {
            SoulModifiers soulMods = soul.ModifierValues;
            Soul newSoul = Soul.DefaultSoul();
            // If the default modifiers are not newer, nothing is done. A newer default is applied
            // only when the soul's own version is at least the default soul's version.
            if(newSoul.ModifierValues.Version <= soulMods.Version)
            {
                DLog.Info("ModifiersControl - Soul is already up to date");
                return false;
            }
            else if(newSoul.Version > soul.Version)
            {
                DLog.Error("ModifiersControl - Soul/DefaultSoul version mismatch, unable to update modifiers");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Updates some Sytavan's Soul Modifier Values with the ones in this RennoVex
        /// </summary>
        public static void UpdateModifiers(SoulManager soulMan)
        {
            if(SoulModifiersNeedUpdating(soulMan.Soul))
            {
                // The whole modifier set is replaced with the default, then only the 272-byte
                // modifier window is written, not the full 1024-byte soul.
                soulMan.Soul.ModifierValues = Soul.DefaultSoul().ModifierValues;

                soulMan.ReadWriteHandler.WriteModifiers(soulMan.Soul);
                DLog.Info("ModifiersControl - Soul updated with DefaultSoul modifiers");
            }
        }
    }
}
