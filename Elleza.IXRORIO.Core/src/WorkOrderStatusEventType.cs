/*
 * Work order status events numbered 0 to 6 without gaps, with None as the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WorkOrderStatusEventType
    {
        None = 0,
        Activate = 1,
        Inactivate = 2,
        Close = 3,
        SetupTime = 4,
        MachineHours = 5,
        LaborHours = 6
    }
}
