/*
 * Holds the general status color and timestamp for one equipment's status.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CurrentEquipmentStatusColor
    {
        public int EquipmentID { get; set; }
        public int EquipmentStatusID { get; set; }
        public DateTime TimeStamp { get; set; }
        public int GeneralStatusColor { get; set; }
    }
}
