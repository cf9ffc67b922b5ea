/*
 * Serializable record of one operation duration for an equipment, with a time stamp and the shift
 * names held as a single string.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class OperationTimeData
    {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public double Duration { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public string ShiftNames { get; set; }
    }
}
