/*
 * RTV, charts and reports take 1 to 3; their Company variants take 4 to 6 in the same order.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CustomizeRibbonType
    {
        RTVCustomizeRibbon = 1,
        ChartsCustomizeRibbon = 2,
        ReportsCustomizeRibbon = 3,
        RTVCustomizeRibbonCompany = 4,
        ChartsCustomizeRibbonCompany = 5,
        ReportsCustomizeRibbonCompany = 6
    }
}
