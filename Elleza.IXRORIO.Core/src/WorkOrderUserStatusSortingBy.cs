/*
 * Sort orders numbered 0 to 3; every member except None carries a ResourceKey attribute with its
 * own key string.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WorkOrderUserStatusSortingBy
    {
        None = 0,
        [ResourceKey("SortByEquipmentStatusStartTime")]
        Equipment_User_StartTime = 1,
        [ResourceKey("SortByUserEquipmentStartTime")]
        User_Equipment_StartTime = 2,
        [ResourceKey("SortByWorkOrderOperationStartTime")]
        WorkOrder_Operation_StartTime = 3
    }
}
