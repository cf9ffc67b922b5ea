/*
 * Validation scope: None is 0, work order 1, or its operation 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ValidateWorkOrderOperationCreation
    {
        None = 0,
        WorkOrder = 1,
        WorkOrderOperation = 2
    }
}
