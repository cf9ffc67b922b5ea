/*
 * Numbers every metric option, grouped by a prefix that matches a MetricTypes member name. The
 * values are explicit and unique from 1 to 18, so reordering members never renumbers them.
 * MetricDefUtilization copies values 1 to 5.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MetricDefinitions
    {
        Utilization_DefaultCycle = 1,
        Utilization_UseDefinedShifts = 2,
        Utilization_SubtractPlannedDowntime = 3,
        Utilization_SubtractUnplannedDowntime = 4,
        Utilization_SubtractUnknownDowntime = 5,

        OEE_UseDefinedShifts = 6,
        OEE_LimitPerformance = 7,

        IdealCycleTimes_CalculateFromPreviousData = 8,
        IdealCycleTimes_IdealTimeCycleStatus = 9,
        IdealCycleTimes_MinimumPartCountForCalc = 10,

        IdealSetupTimes_CalculateFromPreviousData = 11,
        IdealSetupTimes_IdealTimePlannedDowntimeStatus = 12,
        IdealSetupTimes_MinimumSetupsForCalc = 13,

        PartPerHour_PlannedDowntimes = 14,

        SetupTimes_PlannedDowntimes = 15,
        SetupTimes_UnplannedDowntimes = 16,

        /// <summary>
        /// PartPerHour_DisplayAs (17) and OEE_TreatUnknownDTasUnplanned (18) sit apart from their
        /// prefix groups, so only the explicit numbers tie these members to their values.
        /// </summary>
        PartPerHour_DisplayAs = 17,
        OEE_TreatUnknownDTasUnplanned = 18
    }
}
