/*
 * Event data carrying three drop counts, UsedDrops, AvailableDrops and Drops, set once in the
 * constructor and read-only afterwards.
 */
using System;

namespace Library.Logic.Subscriptions.Events
{
    public class DropsChangedEvent: EventArgs
    {
        public int UsedDrops { get; }
        public int AvailableDrops { get; }
        public int Drops { get; }

        public DropsChangedEvent(int used, int available, int drops)
        {
            UsedDrops = used;
            AvailableDrops = available;
            Drops = drops;
        }
    }
}
