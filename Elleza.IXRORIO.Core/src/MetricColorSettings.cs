/*
 * Keys for metric color settings, numbered implicitly 0 through 3 in declaration order.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MetricColorSettings
    {
        MetricTargetColor,
        MetricOnTargetColor,
        Metric1stLevelColor,
        Metric2ndLevelColor
    }
}
