/*
 * Work order section fields 1 to 5; zero names no member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionWorkOrdersOptions
    {
        WorkOrder = 1,
        Operation = 2,
        BuildQuantity = 3,
        Good = 4,
        Scrap = 5
    }
}
