/*
 * Reports a connectivity change for one piece of equipment as an ICurrentEquipmentEvent, with its
 * state given as a color string and a fixed event type and cache key taken from enum names.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    public class ConnectivityEvent : ICurrentEquipmentEvent
    {
        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string EquipmentDescription { get; set; }

        [DataMember]
        public string EventType { get { return SignalREventType.Connectivity.ToString(); } }

        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public string ConnectivityColor { get; set; }

        [DataMember]
        public DateTime EventTime { get; set; }

        [DataMember]
        public string CacheKey { get { return CachedChartDataEnum.ConnectivityEventData.ToString(); } }

        /// <summary>
        /// Single log line with type, equipment id, color and time; name and description are
        /// omitted.
        /// </summary>
        public override string ToString()
        {
            return $"EventType = {EventType}, EquipmentId = {EquipmentId}, ConnectivityColor = {ConnectivityColor}, EventType = {EventTime}";
        }
    }
}
