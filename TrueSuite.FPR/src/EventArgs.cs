/*
 * Generic event arguments carrying one value that is set at construction and read through
 * EventData.
 */
using System;

namespace TrueSuite.FPR
{
    public class EventArgs<T> : EventArgs
    {
        private T eventData;

        public EventArgs(T eventData)
        {
            this.eventData = eventData;
        }

        public T EventData { get { return eventData; } }
    }
    
}
