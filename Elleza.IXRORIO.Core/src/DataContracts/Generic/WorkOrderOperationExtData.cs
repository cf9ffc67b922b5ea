/*
 * Links a work order operation, identified by number, operation, part and equipment names, to an
 * external id and integration type.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WorkOrderOperationExtData
    {
        public string WorkOrderNumber { get; set; }
        public string Operation { get; set; }
        public string PartNumber { get; set; }
        public string EquipmentName { get; set; }
        public string ExternalId { get; set; }
        public string IntegrationType { get; set; }
    }
}
