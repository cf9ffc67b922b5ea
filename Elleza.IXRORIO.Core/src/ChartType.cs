/*
 * Chart kinds numbered 1 to 3; a default zero matches no kind.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ChartType
    {
        Comparison = 1,
        Trend = 2,
        Timeline = 3
    }
}
