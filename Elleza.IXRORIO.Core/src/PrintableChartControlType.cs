/*
 * Kind of printable chart control, numbered implicitly: None is 0, ChartControl is 1 and
 * XamlControl is 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum PrintableChartControlType
    {
        None,
        ChartControl,
        XamlControl
    }
}
