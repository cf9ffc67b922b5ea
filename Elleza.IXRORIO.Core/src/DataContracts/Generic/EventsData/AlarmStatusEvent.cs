/*
 * Reports an alarm change on one piece of equipment as an ICurrentEquipmentEvent. Event type and
 * cache key are read-only and built from enum member names, so every instance gives the same pair.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    public class AlarmStatusEvent : ICurrentEquipmentEvent
    {
        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string EquipmentDescription { get; set; }

        [DataMember]
        public string EventType { get { return SignalREventType.AlarmStatus.ToString(); } }

        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public string AlarmCode { get; set; }

        [DataMember]
        public string AlarmDescription { get; set; }

        [DataMember]
        public string AlarmType { get; set; }

        [DataMember]
        public int StatusAction { get; set; }

        [DataMember]
        public DateTime EventTime { get; set; }

        [DataMember]
        public string CacheKey { get { return CachedChartDataEnum.AlarmEventData.ToString(); } }

        /// <summary>
        /// Builds a single log line from the alarm fields and the event time; equipment name,
        /// description and cache key are left out.
        /// </summary>
        public override string ToString()
        {
            return $"EventType = {EventType}, EquipmentId = {EquipmentId}, AlarmCode = {AlarmCode}, AlarmDescription = {AlarmDescription}, " +
                   $"AlarmType = {AlarmType}, StatusAction = {StatusAction}, EventType = {EventTime}";
        }
    }
}
