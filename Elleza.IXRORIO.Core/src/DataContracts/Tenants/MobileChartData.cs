using System;
using System.Collections.Generic;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Chart row for mobile reports; can nest child rows and event lists, and Clone deep copies
    /// both.
    /// </summary>
    public class MobileChartData : ICloneable
    {
        /// <summary>
        /// Unique identification of the Equipment
        /// </summary>
        public int EquipmentId { get; set; }
        /// <summary>
        /// Equipment Name
        /// </summary>
        public string EquipmentName { get; set; }
        /// <summary>
        /// Description about the Equipment Name
        /// </summary>
        public string EquipmentDescription { get; set; }
        /// <summary>
        /// Unique Identification of the Equipment Status
        /// </summary>
        public int EquipmentStatusId { get; set; }
        /// <summary>
        /// Unique Identification of the Equipment Status Type
        /// </summary>
        public int EquipmentStatusTypeId { get; set; }
        /// <summary>
        /// Equipment Status Identifier
        /// </summary>
        public string EquipmentStatusIdentifier { get; set; }
        /// <summary>
        /// Equipment Status Description
        /// </summary>
        public string EquipmentStatusDescription { get; set; }
        /// <summary>
        /// Equipment Status Color
        /// </summary>
        public string EquipmentStatusColor { get; set; }
        /// <summary>
        /// Equipment Status Type Name resource key
        /// </summary>
        public string EquipmentStatusTypeName_resourceKey { get; set; }
        /// <summary>
        /// Equipment Time Zone Id
        /// </summary>
        public string EquipmentTimeZoneId { get; set; }
        /// <summary>
        /// General Status Action
        /// </summary>
        public byte StatusAction { get; set; }
        /// <summary>
        /// General Status State
        /// </summary>
        public byte GeneralStatusState { get; set; }
        /// <summary>
        /// Unique Identifier of the Report Group
        /// </summary>
        public int ReportGroupId { get; set; }

        /// <summary>
        /// Name of the Report Group
        /// </summary>
        public string ReportGroupName { get; set; }
        /// <summary>
        /// Event Timestamp which is converted to Client TimeZone Timestamp
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }
        /// <summary>
        /// SResource key identification for the Equipment Status Description
        /// </summary>
        public string EquipmentStatusDetail { get; set; }
        /// <summary>
        /// Resource key identification for the Equipment Status Type Name
        /// </summary>
        public string EquipmentStatusTypeName { get; set; }
        /// <summary>
        /// Duration of the Status
        /// </summary>
        public double Duration { get; set; } // in seconds
        /// <summary>
        /// Total Duration of all Statuses for each Equipment
        /// </summary>
        public double TotalDurationPerEquipment { get; set; }
        /// <summary>
        /// Set Data for Charts container
        /// </summary>
        public MobileReadyChartData SetDataForCharts { get; set; }
        /// <summary>
        /// Status Duration Records
        /// </summary>
        public List<MobileChartData> StatusDuration { get; set; }
        /// <summary>
        /// Date of the Status Event.
        /// </summary>
        public string ChartDate { get; set; }
        /// <summary>
        /// Cycle Status.
        /// </summary>
        public string CycleStatus { get; set; }
        /// <summary>
        /// List of Events.
        /// </summary>
        public List<MobileEventData> EventData { get; set; }
        /// <summary>
        /// Number of Equipments part of each Report Group
        /// </summary>
        public int ReportGroupEquipmentCount { get; set; }
        /// <summary>
        /// Value of the Report Group Identifier for a Report Group Id.
        /// </summary>
        public string ReportGroupValue { get; set; }
        /// <summary>
        /// Percentage of Duration of the Cycle among other Downtimes.
        /// </summary>
        public decimal Percentage { get; set; }
        /// <summary>
        /// Flag for is First Row
        /// </summary>
        public bool IsFirstRowData { get; set; }
        /// <summary>
        /// Time of Cycle Duration
        /// </summary>
        public double Cycle_Duration { get; set; }
        /// <summary>
        /// Percent of Cycle Duration among Other Downtime
        /// </summary>
        public decimal Cycle_Percent { get; set; }
        /// <summary>
        /// Time of Unknown Status
        /// </summary>
        public double UnknownDowntime_Duration { get; set; }
        /// <summary>
        /// Percent of Unknown among other downtime
        /// </summary>
        public decimal UnknownDowntime_Percent { get; set; }

        /// <summary>
        /// Clones object MobileChartData
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The new instance is discarded at once; MemberwiseClone supplies the copy.
            MobileChartData clone;
            clone = new MobileChartData();
            clone = (MobileChartData)this.MemberwiseClone();
            // MemberwiseClone shares references, so each nested object and list is copied again
            // below to keep the clone independent.
            if (this.SetDataForCharts != null)
            {
                clone.SetDataForCharts = (MobileReadyChartData)this.SetDataForCharts.Clone();
            }
            if (this.StatusDuration != null)
            {
                clone.StatusDuration = new List<MobileChartData>();
                // Recursive: every child row is deep copied, to any depth.
                foreach (MobileChartData chart in this.StatusDuration)
                {
                    clone.StatusDuration.Add((MobileChartData)chart.Clone());
                }
            }
            if (this.EventData != null)
            {
                clone.EventData = new List<MobileEventData>();
                foreach (MobileEventData chart in this.EventData)
                {
                    clone.EventData.Add((MobileEventData)chart.Clone());
                }
            }
            return clone;
        }

    }
}
