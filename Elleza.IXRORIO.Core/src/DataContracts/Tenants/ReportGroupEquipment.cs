/*
 * Pairs a report group id with an equipment id, one link per instance.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ReportGroupEquipment
    {
        public int ReportGroupId { get; set; }
        public int EquipmentId { get; set; }
    }
}
