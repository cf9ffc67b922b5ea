/*
 * Keys for per-equipment metric targets, numbered implicitly 0 through 6, so EfficiencyTarget is
 * 6.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MetricTargetEquipmentSettings
    {
        TargetUtilization,
        AvailabilityTarget,
        PerformanceTarget,
        QualityTarget,
        OeeMethodId,
        OeeTarget,
        EfficiencyTarget
    }
}
