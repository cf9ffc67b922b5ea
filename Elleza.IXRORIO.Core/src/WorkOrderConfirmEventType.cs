/*
 * Part confirmation kinds numbered 0 to 5, with None as the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WorkOrderConfirmEventType
    {
        None = 0,
        GoodAndScrapPart = 1,
        GoodPart = 2,
        ScrapPart = 3,
        Rework = 4,
        NonConform = 5
    }
}
