/*
 * Serializable row for part count charts. It holds an equipment with its shift durations, an
 * X-axis name and Y value, part count type and part details, colors, scrap notes, and per-column
 * count, scrap, reject and quality values. It only stores values; nothing here derives
 * ColumnQuality from the counts.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    
    public class PartCountsData
    {
        public int EquipmentId { get; set; }
        public List<ShiftDuration> ShiftDuration { get; set; }
        public string ShiftNames { get; set; }
        public string AxisXName { get; set; }
        public string SeriesDescription { get; set; }

        /// <summary>
        /// The Y value is a double, while MaxPartCount and the column counts are ints.
        /// </summary>
        public double AxisYValue { get; set; }

        public int MaxPartCount { get; set; }

        public int PartCountTypeId { get; set; }
        public string PartCountTypeName_resourceKey { get; set; }
        public int PartNumberId { get; set; }
        public string PartCountIdentifier { get; set; }
        public string PartCountDescription { get; set; }
        public int PartCountColor { get; set; }
        public string EquipmentDescription { get; set; }
        public string PartDescription { get; set; }
        public int ScrapPartCountColor { get; set; }
        public string ScrapNotes { get; set; }
        public string ColumnGroup { get; set; }
        public string ColumnData { get; set; }

        public int ColumnCount { get; set; }

        public int ColumnScrapCount { get; set; }

        public int ColumnRejectCount { get; set; }

        public double ColumnQuality { get; set; }
    }
}
