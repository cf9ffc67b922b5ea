/*
 * Lists the metric kinds, numbered implicitly from None at 0 to SetupTimes at 6.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MetricTypes
    {
        None = 0,
        Utilization,
        OEE,
        IdealCycleTimes,
        IdealSetupTimes,
        PartPerHour,
        SetupTimes
    }
}
