/*
 * WebEquipmentChartData mirrors EquipmentChartData property for property, holding equipment
 * status, colors, durations and chart axis values. The static converter copies each scalar and
 * assigns EventData as is. It converts the nested StatusDuration list by calling itself on each
 * element, so a tree of status durations comes out as a tree of the same shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts
{
    public class WebEquipmentChartData
    {
        public int EquipmentId { get; set; }

        public string EquipmentName { get; set; }

        public string EquipmentDescription { get; set; }

        public int EquipmentStatusId { get; set; }

        public int EquipmentStatusTypeId { get; set; }

        public string EquipmentStatusIdentifier { get; set; }

        public string EquipmentStatusDescription { get; set; }

        public int EquipmentStatusColor { get; set; }

        public int InCycleGeneralColor { get; set; }

        public int UnknownDowntimeGeneralColor { get; set; }

        public int PlannedDowntimeGeneralColor { get; set; }

        public int UnplannedDowntimeGeneralColor { get; set; }

        public string EquipmentStatusTypeName_resourceKey { get; set; }

        public string EquipmentTimeZoneId { get; set; }

        public byte StatusAction { get; set; }

        public byte GeneralStatusState { get; set; }


        public int ReportGroupId { get; set; }

        public string ReportGroupName { get; set; }

        /// <summary>
        /// TimeStamp keeps its offset as a DateTimeOffset, while DurationDateTime and
        /// IntervalDuration are plain DateTime values.
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }

        public string EquipmentStatusTypeName { get; set; }

        public double Duration { get; set; }

        /// <summary>
        /// Child entries of the same type; after conversion this is either null or a non-empty
        /// list, never an empty one.
        /// </summary>
        public List<WebEquipmentChartData> StatusDuration { get; set; }

        public string ChartDate { get; set; }

        public string EquipmentStatus { get; set; }

        /// <summary>
        /// The converter assigns this straight from the source without converting each entry,
        /// unlike StatusDuration.
        /// </summary>
        public List<EventData> EventData { get; set; }

        public DateTime DurationDateTime { get; set; }

        public string AxisXName { get; set; }

        public double AxisYValue { get; set; }

        public string SeriesDescription { get; set; }

        public string CurrentDuration { get; set; }

        public string CurrentSpecificDuration { get; set; }

        public int GeneralStatusColor { get; set; }

        public string GeneralStatus { get; set; }

        public int EquipmentStatusOverallId { get; set; }

        public DateTime IntervalDuration { get; set; }

        public int LookUpStatusTypeId { get; set; }

        public int LookUpStatus { get; set; }

        public int LookUpEntity { get; set; }

        /// <summary>
        /// Returns null for null input; otherwise every property is assigned from the source. Only
        /// StatusDuration is converted rather than copied: a null or empty source list becomes
        /// null, and a list of three entries becomes three new objects, each built by this same
        /// method. Deeper nesting is therefore converted too, and a null element stays null.
        /// </summary>
        public static WebEquipmentChartData ConvertFromEquipmentChartData(EquipmentChartData p_oECD)
        {
            if (p_oECD == null)
            {
                return null;
            }
            else
            {
                // A property added to either class needs its own assignment here; any property
                // left out keeps its default value.
                return new WebEquipmentChartData() 
                { 
                EquipmentId = p_oECD.EquipmentId,
                EquipmentName = p_oECD.EquipmentName,
                EquipmentDescription = p_oECD.EquipmentDescription,
                EquipmentStatusId = p_oECD.EquipmentStatusId,
                EquipmentStatusTypeId = p_oECD.EquipmentStatusTypeId,
                EquipmentStatusIdentifier = p_oECD.EquipmentStatusIdentifier,
                EquipmentStatusDescription = p_oECD.EquipmentStatusDescription,
                EquipmentStatusColor = p_oECD.EquipmentStatusColor,
                InCycleGeneralColor = p_oECD.InCycleGeneralColor,
                UnknownDowntimeGeneralColor = p_oECD.UnknownDowntimeGeneralColor,
                PlannedDowntimeGeneralColor = p_oECD.PlannedDowntimeGeneralColor,
                UnplannedDowntimeGeneralColor = p_oECD.UnplannedDowntimeGeneralColor,
                EquipmentStatusTypeName_resourceKey = p_oECD.EquipmentStatusTypeName_resourceKey,
                EquipmentTimeZoneId = p_oECD.EquipmentTimeZoneId,
                StatusAction = p_oECD.StatusAction,
                GeneralStatusState = p_oECD.GeneralStatusState,
                ReportGroupId = p_oECD.ReportGroupId,
                ReportGroupName = p_oECD.ReportGroupName,
                TimeStamp = p_oECD.TimeStamp,
                EquipmentStatusTypeName = p_oECD.EquipmentStatusTypeName,
                Duration = p_oECD.Duration,
                StatusDuration = (p_oECD.StatusDuration != null && p_oECD.StatusDuration.Count > 0) ? (from x in p_oECD.StatusDuration select ConvertFromEquipmentChartData(x)).ToList() : null,
                ChartDate = p_oECD.ChartDate,
                EquipmentStatus = p_oECD.EquipmentStatus,
                EventData = p_oECD.EventData,
                DurationDateTime = p_oECD.DurationDateTime,
                AxisXName = p_oECD.AxisXName,
                AxisYValue = p_oECD.AxisYValue,
                SeriesDescription = p_oECD.SeriesDescription,
                CurrentDuration = p_oECD.CurrentDuration,
                CurrentSpecificDuration = p_oECD.CurrentSpecificDuration,
                GeneralStatusColor = p_oECD.GeneralStatusColor,
                GeneralStatus = p_oECD.GeneralStatus,
                EquipmentStatusOverallId = p_oECD.EquipmentStatusOverallId,
                IntervalDuration = p_oECD.IntervalDuration,
                LookUpStatusTypeId = p_oECD.LookUpStatusTypeId,
                LookUpStatus = p_oECD.LookUpStatus,
                LookUpEntity = p_oECD.LookUpEntity
                };
            }
        }
    }
}
