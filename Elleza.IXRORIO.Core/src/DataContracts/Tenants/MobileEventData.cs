using System;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// One event span; all members are value types, so the shallow copy in Clone is complete.
    /// </summary>
    public class MobileEventData : ICloneable
    {
        /// <summary>
        /// Start time of the Event
        /// </summary>
        public DateTimeOffset? StartTime { get; set; }
        /// <summary>
        /// Stop time of the Event
        /// </summary>
        public DateTimeOffset? StopTime { get; set; }
        /// <summary>
        /// Duration of the Event
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Clones object MobileEventData
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The new instance is replaced at once by the memberwise copy.
            MobileEventData clone;
            clone = new MobileEventData();
            clone = (MobileEventData)this.MemberwiseClone();
            return clone;
        }
    }
}
