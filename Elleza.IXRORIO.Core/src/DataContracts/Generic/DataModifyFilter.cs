/*
 * Selection criteria for changing data: equipment, part number and work order operation can each
 * be given as one id or as a list, along with a time window, status ids and a cache flag. The
 * lists start null because no constructor creates them.
 */
using System;
using System.Collections.Generic;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class DataModifyFilter
    {
        public int EquipmentId { get; set; }
        public List<int> EquipmentIds { get; set; }
        public string EquipmentIdsList { get; set; }

        public int PartNumberId { get; set; }
        public List<int> PartNumberIds { get; set; }
        public string PartNumberIdsList { get; set; }

        public int WorkOrderOperationId { get; set; }
        public List<int> WorkOrderOperationIds { get; set; }

        /// <summary>
        /// Both bounds hold DateTimeOffset.MinValue until they are set.
        /// </summary>
        public DateTimeOffset FromDateTime { get; set; }
        public DateTimeOffset ToDateTime { get; set; }

        public List<int> StatusIds { get; set; }

        public bool UseCache { get; set; }
      

    }
}
