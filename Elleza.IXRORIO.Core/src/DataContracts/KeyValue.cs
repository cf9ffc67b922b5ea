/*
 * KeyValue is a serializable string pair whose properties turn null into an empty string.
 * AlarmChartEvent holds alarm times, counts and summary figures and derives minutes from its start
 * and stop times. ScrapChartEvent holds a scrap quantity with percentage and cumulative values.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [DataContract(Namespace = "")]
    public class KeyValue
    {
        /// <summary>
        /// Public fields that bypass the property guards and can be set to null directly; they are
        /// not DataMembers, so only Key and Value are serialized, and the getters turn a null field
        /// into an empty string.
        /// </summary>
        public string m_sKey;
        public string m_sValue;

        [DataMember(Order = 1)]
        public string Key
        {
            get { return m_sKey ?? (string.Empty); }
            set { m_sKey = string.IsNullOrEmpty(value) ? string.Empty : value; }
        }

        [DataMember(Order = 2)]
        public string Value
        {
            get { return m_sValue ?? (string.Empty); }
            set { m_sValue = string.IsNullOrEmpty(value) ? string.Empty : value; }
        }
    }

    [Serializable()]
    public class AlarmChartEvent : ICloneable
    {
        public int EquipmentHistId { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string AlarmType { get; set; }
        public string AlarmCode { get; set; }
        public string AlarmDescription { get; set; }
        public int TotalOccurrence { get; set; }
        public int TotalTime { get; set; }
        public string ShiftNames { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset StopTime { get; set; }
        public int AlarmStatusEventId { get; set; }
        public DateTimeOffset? Timestamp { get; set; }
        public byte StatusAction { get; set; }
        /// <summary>
        /// Computed with no backing field: StartTime 10:00 and StopTime 10:45 give 45.0. It is
        /// negative when StopTime is earlier, and DateTimeOffset subtraction compares instants, so
        /// differing offsets are taken into account.
        /// </summary>
        public double Minutes
        {
            get
            {
                return StopTime.Subtract(StartTime).TotalMinutes;
            }
        }
        public string DurationDisplay { get; set; }
        public string SumDurationDisplay { get; set; }
        /// <summary>
        /// Stored values set by the caller, separate from the computed Minutes.
        /// </summary>
        public double TotalMinutes { get; set; }
        public double AvgMinutes { get; set; }
        public double MeanBetweenMinutes { get; set; }
        public decimal Percentage { get; set; }
        public decimal Cumulative { get; set; }
        public decimal CutOff { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Every member is a value type or a string, so the shallow copy shares nothing mutable.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }

    [Serializable()]
    public class ScrapChartEvent
    {
        public int PartCountId { get; set; }
        public string PartCountDescription { get; set; }
        public string PartCountIdentifier { get; set; }
        public int Quantity { get; set; }
        public string ShiftNames { get; set; }
        public decimal Percentage { get; set; }
        public decimal Cumulative { get; set; }
    }
}
