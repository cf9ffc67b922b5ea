/*
 * Report grouping choice: None is 0, by time is 1 and by resource is 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ReportTypeSelect
    {
        None = 0,
        By_Time = 1,
        By_Resource = 2
    }
}
