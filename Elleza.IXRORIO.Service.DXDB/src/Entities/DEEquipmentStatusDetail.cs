/*
 * Carries an equipment status reading together with display fields: two color values, a status
 * type resource key, a description and notes. It has no table mapping, equality or copy method.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class DEEquipmentStatusDetail
    {
        public int equipmentID { set; get; }
        public int equipmentStatusID { set; get; }
        public DateTime timeStamp { set; get; }
        public int currentlyActive { set; get; }
        public int generalStatusColor { set; get; }
        public int statusColor { set; get; }
        public string equipmentStatusTypeName_ResourceKey { set; get; }
        public string equipmentStatusDescription { set; get; }
        public string notes { set; get; }
    }
}
