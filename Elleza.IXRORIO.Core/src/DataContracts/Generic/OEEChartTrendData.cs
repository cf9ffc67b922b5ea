/*
 * Serializable row for an OEE trend chart: one equipment status with its report group value,
 * description and shift names, plus a list of DateRangeColumn values for the columns across the
 * date range. SubReportColumns is a byte, so it can only hold 0 to 255.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class OEEChartTrendData
    {
        public string EquipmentStatus { get; set; }
        public string ReportGroupValue { get; set; }
        public string EquipmentStatusDescription { get; set; }
        public byte SubReportColumns { get; set; }
        /// <summary>
        /// The property has the same name as its element type and is null until a list is assigned.
        /// </summary>
        public List<DateRangeColumn> DateRangeColumn { get; set; }
        public string ShiftNames { get; set; }
        public int EquipmentId { get; set; }
        public int EquipmentStatusTypeId { get; set; }
        public int EquipmentStatusId { get; set; }
    }
}
