namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// None is 0, so an unset field selects no table to sync.
    /// </summary>
    public enum TablesSync
    {
        None = 0,
        PartCountEvent = 1,
        EquipmentStatusEvent = 2,
        ActivateEquipmentPartNumber = 3,
        WorkOrder = 4,
        WorkOrderOperation = 5,
        User_Equipment = 6,
        ConnectivityEvent = 7
    }
}
