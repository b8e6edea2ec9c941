/*
 * Carries the JSON text a source delivers; it may be null, which the provider handlers check.
 */
using System;

namespace Achievements
{
    public class JsonIsAvailableEventArgs : EventArgs
    {
        public string Json { get; set; }
    }
}
