/*
 * Reports a part count change for one piece of equipment as an ICurrentEquipmentEvent: a quantity
 * of a given count type and part number, with a scrap note. Event type and cache key are fixed
 * from enum names.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    public class PartCountEvent : ICurrentEquipmentEvent
    {
        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string EquipmentDescription { get; set; }

        [DataMember]
        public string EventType { get { return SignalREventType.PartCount.ToString(); } }

        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public int PartCountTypeId { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public int Quantity { get; set; }

        [DataMember]
        public string ScrapNote { get; set; }

        [DataMember]
        public DateTime EventTime { get; set; }

        [DataMember]
        public string CacheKey { get { return CachedChartDataEnum.PartCountEventData.ToString(); } }

        /// <summary>
        /// Unlike the other properties, these two carry no DataMember attribute, though ToString
        /// still prints them.
        /// </summary>
        public int GoodPartCount { get; set; }

        public int ScrapPartCount { get; set; }

        /// <summary>
        /// Log line of all count fields and the event time, without equipment name or description.
        /// </summary>
        public override string ToString()
        {
            return $"EventType = {EventType}, EquipmentId = {EquipmentId}, PartCountTypeId = {PartCountTypeId}, PartNumber = {PartNumber}, " +
                   $"Quantity = {Quantity}, ScrapNote = {ScrapNote}, GoodPartCount = {GoodPartCount}, ScrapPartCount = {ScrapPartCount}, EventTime = {EventTime}";
        }
    }
}
