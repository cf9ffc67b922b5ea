/*
 * Carries the current value of one custom variable on a piece of equipment as an
 * ICurrentEquipmentEvent, with display hints for its indicator. Event type and cache key are fixed
 * from enum names.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.EventsData
{
    public class CustomVariableCurrent : ICurrentEquipmentEvent
    {
        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string EquipmentDescription { get; set; }

        [DataMember]
        public string EventType { get { return SignalREventType.CustomVariable.ToString(); } }

        [DataMember]
        public int EquipmentId { get; set; }

        [DataMember]
        public string Indicator { get; set; }

        [DataMember]
        public string IndicatorForeground { get; set; }

        /// <summary>
        /// Held as text whatever the DataTypeID is; nothing here parses it.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public int DataTypeID { get; set; }

        [DataMember]
        public int CustomVariableID { get; set; }

        [DataMember]
        public string VariableName { get; set; }

        [DataMember]
        public DateTime EventTime { get; set; }

        /// <summary>
        /// The key is the same for every instance, whichever variable it carries.
        /// </summary>
        [DataMember]
        public string CacheKey { get { return CachedChartDataEnum.EquipmentCustomVariableData.ToString(); } }

        /// <summary>
        /// Log line of every field except equipment name, description and cache key.
        /// </summary>
        public override string ToString()
        {
            return $"EventType = {EventType}, EquipmentId = {EquipmentId}, DataTypeID = {DataTypeID}, Value = {Value}, " +
                   $"Indicator = {Indicator}, IndicatorForeground = {IndicatorForeground}, CustomVariableID = {CustomVariableID} " +
                   $"VariableName = {VariableName}, EventType = {EventTime}";
        }
    }
}
