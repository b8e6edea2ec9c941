/*
 * Carries the progress entities sent with EventEntitiesReceived, a copy of the provider's cache.
 */
using System;
using System.Collections.Generic;

namespace Achievements
{
    public class EventEntitiesReceivedEventArgs : EventArgs
    {
        public List<EventEntity> EventEntities { get; set; }
    }
}
