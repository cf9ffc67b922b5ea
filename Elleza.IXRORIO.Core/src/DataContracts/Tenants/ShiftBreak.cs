/*
 * Holds one break within a shift: its name, optional start and stop times, an equipment status id
 * and description, a byte status, and a list of shift hour ids.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ShiftBreak
    {
        public int ShiftBreakId { get; set; }
        public int EquipmentStatusId { get; set; }

        public string ShiftBreakName { get; set; }
        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? StopTime { get; set; }
        public byte StatusId { get; set; }
        public List<int> ShiftHourIds { get; set; }
        public string EquipmentStatusDescription { get; set; }
        public int ShiftId { get; set; }
    }
}
