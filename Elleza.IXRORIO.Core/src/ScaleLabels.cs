/*
 * Three scale-label modes numbered 0 to 2, with None as the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ScaleLabels
    {
        None = 0,
        AutomaticallyCalculate = 1,
        HourIntervals = 2
    }
}
