/*
 * Gives the five utilization options short names. Each member takes its number from the matching
 * MetricDefinitions member, so DefaultCycle is 1 and SubtractUnknownDowntime is 5. A cast between
 * the two enums therefore lands on the corresponding member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MetricDefUtilization
    {
        DefaultCycle = (int)MetricDefinitions.Utilization_DefaultCycle,
        UseDefinedShifts = (int)MetricDefinitions.Utilization_UseDefinedShifts,
        SubtractPlannedDowntime = (int)MetricDefinitions.Utilization_SubtractPlannedDowntime,
        SubtractUnplannedDowntime = (int)MetricDefinitions.Utilization_SubtractUnplannedDowntime,
        SubtractUnknownDowntime = (int)MetricDefinitions.Utilization_SubtractUnknownDowntime
    }
}
