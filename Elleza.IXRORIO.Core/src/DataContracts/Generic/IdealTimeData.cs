/*
 * Holds one ideal-time record for a part number on a piece of equipment: setup, cycle and
 * operation times, each paired with an integer source id, plus a status, a change date and a
 * history id.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class IdealTimeData
    {
        public int IdealTimeId { get; set; }
        public int PartNumberId { get; set; }
        public string PartNumber { get; set; }
        public int EquipmentId { get; set; }
        /// <summary>
        /// Each time is nullable, so an unset time is told apart from zero.
        /// </summary>
        public decimal? SetupTime { get; set; }
        public decimal? CycleTime { get; set; }
        public decimal? OperationTime { get; set; }
        public int SetupTimeSourceId { get; set; }
        public int CycleTimeSourceId { get; set; }
        public int OperationTimeSourceId { get; set; }
        public int StatusId { get; set; }
        public DateTimeOffset ChangeDate { get; set; }
        public int IidealTimeHistId { get; set; }

        public bool ForceUpdate { get; set; }
    }
}
