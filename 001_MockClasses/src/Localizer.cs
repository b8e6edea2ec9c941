using System;
using UnityEngine;

    /// <summary>
    /// A class for localizing text in the app. Uses a LocalizerStrategy so it can be used in Unity scrips too.
    /// </summary>
    public class Localizer
    {
        /// <summary>
        /// A multi-platform, multilingual strategy used for localization.
        /// </summary>
        /// <value>The strategy.</value>
        public ILocalizerStrategy Strategy { private get; set; }

       /// <summary>
       /// The default localizer for the application.
       /// </summary>
       /// <value>The default localizer.</value>
       public static Localizer DefaultLocalizer
        {
            get
            {
                // Each read builds a new localizer and strategy, so callers should keep the result
                // rather than fetching it repeatedly.
                LocalizationPluginStrategy strategy = new LocalizationPluginStrategy();

                Localizer defaultLocalizer = new Localizer
                {
                    Strategy = strategy
                };

                return defaultLocalizer;
            }
        }
        
        /// <summary>
        /// Localize the specified originalText. Returns the originalText if the strategy is not set.
        /// </summary>
        /// <returns>The localize.</returns>
        /// <param name="originalText">Original text.</param>
        public String Localize(String originalText)
        {
            // With no strategy the text passes through untouched, so a localizer without one never
            // fails.
            if (Strategy == null)
            {
                return originalText;
            }
            // The strategy setter is public but the getter is private, so outside code can swap
            // the strategy without reading it.
            return Strategy.Localize(originalText);
        }
	}
