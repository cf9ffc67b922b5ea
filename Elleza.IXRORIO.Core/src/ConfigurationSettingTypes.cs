using System;
using System.Linq;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// Only None is explicit. The rest number upward, so TimeFrameSettings is 1,
    /// SortingOptionsSettings is 6 and MetricTrendOptionsSettings is 15. Inserting a member in the
    /// middle shifts every value after it.
    /// </summary>
    public enum ConfigurationSettingTypes
    {
        /// <summary>
        /// ConfigurationType for selecting no configuration to be returned from GetConfiguration
        /// </summary>
        None = 0,

        /// <summary>
        /// ConfigurationType for selecting all of the time frame settings for a chart.
        /// </summary>
        TimeFrameSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment Status settings for an Equipment Status Chart.
        /// </summary>
        EquipmentStatusSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment Status Tree settings for an Equipment Status Chart.
        /// </summary>
        EquipmentStatusTreeSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment Status Pareto settings for an Equipment Status Chart.
        /// </summary>
        EquipmentStatusParetoSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Metric options settings for an Target Utilization Chart.
        /// </summary>
        MetricOptionsSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Sorting options settings for an Target Utilization Chart.
        /// </summary>
        SortingOptionsSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment OEE Summary options settings for an Target Utilization Chart.
        /// </summary>
        EquipmentOEESummarySettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Alarm options settings for the Alarm Pareto.
        /// </summary>
        AlarmOptionsSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment Status Downtime options settings for the Downtime Summary Pareto.
        /// </summary>
        EquipmentStatusDowntimeSettings,
        
        /// <summary>
        /// ConfigurationType for selecting all of the Part Number options settings for the Part Count Chart.
        /// </summary>
        PartNumberSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment options settings for the Part Count Comparison Chart.
        /// </summary>
        EquipmentSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment options settings for the Part Count Comparison Chart.
        /// </summary>
        SettingsOptionsSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Report Timeline Table about visiblilty of the columns.
        /// </summary>
        ReportDisplayOptionsSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Cumulative and Exclude/Sort ptions settings for the PPH Report .
        /// </summary>
        ExcludeSortOptionsSettings,

        /// <summary>
        /// ConfigurationType for selecting all of the Equipment options settings for the Part Count Trend Chart.
        /// </summary>
        MetricTrendOptionsSettings,
    }
}
