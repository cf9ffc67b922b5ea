/*
 * None is 0, so a default value is None rather than Chart.
 */
namespace Elleza.IXRORIO.Core
{
    public enum AppUsageChartOrReport
    {
        None = 0,
        Chart = 1,
        Report = 2
    }
}
