using System;
using RennoVex;

    /// <summary>
    /// Localization strategy for use within a Unity Plugin.
    /// </summary>
    public class LocalizationPluginStrategy : ILocalizerStrategy
    {
        public LocalizationPluginStrategy()
        {
            
        }

        /// <summary>
        /// Localize the specified originalText.
        /// </summary>
        /// <returns>The localize.</returns>
        /// <param name="originalText">Original text.</param>
	    public String Localize(String originalText)
	    {
            // Lookup is delegated entirely to the language plugin; whatever it returns for unknown
            // text is passed through unchanged.
            return Language.GetAllSheets(originalText);
	    }
            
    }
