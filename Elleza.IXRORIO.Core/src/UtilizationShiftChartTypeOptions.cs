/*
 * Shift chart style: None is 0, Gauge 1, Bar 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum UtilizationShiftChartTypeOptions
    {
        None = 0,
        Gauge = 1,
        Bar = 2
    }
}
