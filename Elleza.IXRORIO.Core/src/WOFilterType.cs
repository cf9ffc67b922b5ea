/*
 * Work order filters numbered 0 to 3; AllWorkOrders is the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WOFilterType
    {
        AllWorkOrders = 0,
        ActiveWorkOrders = 1,
        InactiveWorkOrders = 2,
        WorkOrderOnDemand = 3
    }
}
