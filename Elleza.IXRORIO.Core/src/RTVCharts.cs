/*
 * Chart kinds numbered 0 to 18. Each carries a System.ComponentModel Description that spells the
 * member name as spaced words; for example, EquipmentStatusCurrent is 1 with "Equipment Status
 * Current". None also has a Description, so every value from 0 to 18 has readable text.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum RTVCharts
    {
        [Description("None")]
        None = 0,
        [Description("Equipment Status Current")]
        EquipmentStatusCurrent = 1,
        [Description("Equipment Status Grid")]
        EquipmentStatusGrid = 2,
        [Description("Equipment Status Summary")]
        EquipmentStatusSummary = 3,
        [Description("Equipment Status Timeline")]
        EquipmentStatusTimeline = 4,
        [Description("Equipment Status Downtime Summary")]
        EquipmentStatusDowntimeSummary = 5,
        [Description("Equipment Status Downtime Pareto")]
        EquipmentStatusDowntimePareto = 6,
        [Description("Part Counts")]
        PartCounts = 7,
        [Description("Current Part Count Per Equipment")]
        CurrentPartCountPerEquipment = 8,
        [Description("Target Utilization")]
        TargetUtilization = 9,
        [Description("Web Browser")]
        WebBrowser = 10,
        [Description("Equipment TMAC Grid")]
        EquipmentTMACGrid = 11,
        [Description("Shop Floor Layout")]
        ShopFloorLayout = 12,
        [Description("Equipment OEE Summary")]
        EquipmentOEESummary = 13,
        [Description("Equipment OEE Grid")]
        EquipmentOEEGrid = 14,
        /// <summary>
        /// The alarm charts are not numbered together: AlarmPareto is 15 and AlarmGrid is 18, with
        /// PartsPerHour and SavedChart between them.
        /// </summary>
        [Description("Alarm Pareto")]
        AlarmPareto = 15,
        [Description("Parts Per Hour")]
        PartsPerHour = 16,
        [Description("Saved Chart")]
        SavedChart = 17,
        [Description("Alarm Grid")]
        AlarmGrid = 18
    }
}
