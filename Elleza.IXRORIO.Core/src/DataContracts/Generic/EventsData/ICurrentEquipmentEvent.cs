using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    /// <summary>
    /// For Events that pertain to Current Equipment
    /// </summary>
    public interface ICurrentEquipmentEvent
    {
        /// <summary>
        /// Equipment Name.
        /// </summary>
        string EquipmentName { get; set; }

        /// <summary>
        /// Equipment Description
        /// </summary>
        string EquipmentDescription { get; set; }

        /// <summary>
        /// Type of Event.
        /// </summary>
        string EventType { get; }

        /// <summary>
        /// Event Equipment Id.
        /// </summary>
        int EquipmentId { get; set; }

        /// <summary>
        /// Event Time.
        /// </summary>
        DateTime EventTime { get; set; }

        /// <summary>
        /// The Cache Key reference for this event.
        /// </summary>
        string CacheKey { get; }
    }
}
