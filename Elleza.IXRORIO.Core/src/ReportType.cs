/*
 * Report kind: None is 0, XtraReport is 1 and Chart is 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ReportType
    {
        None = 0,
        XtraReport = 1,
        Chart = 2
    }
}
