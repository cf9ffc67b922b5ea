/*
 * Legend shown is 1 and hidden is 2; zero matches neither member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ChartLegendStatus
    {
        ShowLegend = 1,
        NoShowLegend = 2
    }
}
