/*
 * Holds one row of equipment status for a grid, flattened from an EquipmentChartData. The mapping
 * constructor copies every property one-to-one by name. The parameterless constructor leaves all
 * values at their defaults, to be filled in directly.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class RTVGridData
    {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentDescription { get; set; }
        public int EquipmentStatusId { get; set; }
        public int EquipmentStatusTypeId { get; set; }
        public string EquipmentStatusIdentifier { get; set; }
        public string EquipmentStatusDescription { get; set; }
        public int EquipmentStatusColor { get; set; }
        public string EquipmentStatusTypeName_resourceKey { get; set; }
        public byte StatusAction { get; set; }
        public byte GeneralStatusState { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public string EquipmentTimeZoneId { get; set; }
        /// <summary>
        /// Durations appear three ways: as DateTime values here and in IntervalDuration, and as
        /// text in CurrentDuration. This class does nothing to keep them consistent.
        /// </summary>
        public DateTime DurationDateTime { get; set; }
        public int GeneralStatusColor { get; set; }
        public string GeneralStatus { get; set; }
        public string CurrentDuration { get; set; }        
        public DateTime IntervalDuration { get; set; }
        public int EquipmentStatusOverallId { get; set; }

        public RTVGridData() { }

        public RTVGridData(EquipmentChartData p_oEquipChartData)
        {
            // A null source returns early instead of throwing. The object is then left as the
            // parameterless constructor would leave it: numbers 0, strings null, and DateTime and
            // DateTimeOffset at their default values.
            if (p_oEquipChartData == null)
                return;

            // Each assignment copies the property of the same name. A property added to both
            // classes also needs a line here, or it stays at its default.
            EquipmentId = p_oEquipChartData.EquipmentId;
            EquipmentName = p_oEquipChartData.EquipmentName;
            EquipmentDescription = p_oEquipChartData.EquipmentDescription;
            EquipmentStatusId = p_oEquipChartData.EquipmentStatusId;
            EquipmentStatusTypeId = p_oEquipChartData.EquipmentStatusTypeId;
            EquipmentStatusIdentifier = p_oEquipChartData.EquipmentStatusIdentifier;
            EquipmentStatusDescription = p_oEquipChartData.EquipmentStatusDescription;
            EquipmentStatusColor = p_oEquipChartData.EquipmentStatusColor;
            EquipmentStatusTypeName_resourceKey = p_oEquipChartData.EquipmentStatusTypeName_resourceKey;
            StatusAction = p_oEquipChartData.StatusAction;
            GeneralStatusState = p_oEquipChartData.GeneralStatusState;
            TimeStamp = p_oEquipChartData.TimeStamp;
            EquipmentTimeZoneId = p_oEquipChartData.EquipmentTimeZoneId;
            DurationDateTime = p_oEquipChartData.DurationDateTime;
            GeneralStatusColor = p_oEquipChartData.GeneralStatusColor;
            GeneralStatus = p_oEquipChartData.GeneralStatus;
            CurrentDuration = p_oEquipChartData.CurrentDuration;
            IntervalDuration = p_oEquipChartData.IntervalDuration;
            EquipmentStatusOverallId = p_oEquipChartData.EquipmentStatusOverallId;
        }

    }

}
