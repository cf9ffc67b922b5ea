/*
 * Snapshot of an equipment's current status at two levels, a general status and a more specific
 * one, each with its own id, name, background and foreground colors and start time. Unlike the
 * sibling event classes it is marked DataContract, so only members with DataMember take part in
 * serialization. Event type and cache key are read-only and fixed from enum names.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    [DataContract]
    public class EquipmentStatusCurrent : ICurrentEquipmentEvent
    {
        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string EquipmentDescription { get; set; }

        [DataMember]
        public string EventType { get { return SignalREventType.EquipmentStatus.ToString(); } }

        [DataMember]
        public int GeneralStatusId { get; set; }

        [DataMember]
        public string GeneralStatus { get; set; }

        [DataMember]
        public int SpecificStatusId { get; set; }

        [DataMember]
        public string SpecificStatus { get; set; }

        [DataMember]
        public string GeneralStatusColor { get; set; }

        [DataMember]
        public string SpecificStatusColor { get; set; }

        /// <summary>
        /// Start times are kept as strings, not dates, and are passed through as given; EventTime
        /// is the only DateTime here.
        /// </summary>
        [DataMember]
        public string GeneralStatusStartTime { get; set; }

        [DataMember]
        public string SpecificStatusStartTime { get; set; }

        [DataMember]
        public string EquipmentStatusNotes { get; set; }

        [DataMember]
        public string GeneralStatusForegroundColor { get; set; }

        [DataMember]
        public string SpecificStatusForegroundColor { get; set; }

        [DataMember]
        public int EquipmentStatusTypeId { get; set; }

        [DataMember]
        public DateTime EventTime { get; set; }

        /// <summary>
        /// Fixed to the most-recent-status key for every instance.
        /// </summary>
        [DataMember]
        public string CacheKey { get { return CachedChartDataEnum.MostRecentEquipmentStatus.ToString(); } }

        /// <summary>
        /// Log line of all status fields and the event time; equipment name, description and notes
        /// are left out.
        /// </summary>
        public override string ToString()
        {
            return $"EventType = {EventType}, EquipmentId = {EquipmentId}, GeneralStatusId = {GeneralStatusId}, GeneralStatus = {GeneralStatus}, " +
                   $"SpecificStatusId = {SpecificStatusId}, SpecificStatus = {SpecificStatus}, GeneralStatusColor = {GeneralStatusColor},  SpecificStatusColor = {SpecificStatusColor} " +
                   "GeneralStatusStartTime = " + GeneralStatusStartTime + ", SpecificStatusStartTime = " + SpecificStatusStartTime + ", GeneralStatusForegroundColor = " + GeneralStatusForegroundColor + " " +
                   $"SpecificStatusForegroundColor = {SpecificStatusForegroundColor}, EquipmentStatusTypeId = {EquipmentStatusTypeId}, EventType = {EventTime}";
        }
    }
}
