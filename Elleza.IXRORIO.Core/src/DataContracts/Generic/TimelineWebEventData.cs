/*
 * Serializable timeline event with status, color, timestamp and duration. Clone is a shallow
 * MemberwiseClone, but every field is a value type or a string, so the copy shares no mutable
 * state.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class TimelineWebEventData : ICloneable
    {
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public byte StatusAction { get; set; }
        public int Color { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public double Duration { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
