/*
 * Extends AReportFilter with a time window, a client time zone and TMAC selection lists for
 * equipment, equipment processes, tools, sections and jobs. It inherits Report, Type, WizardType
 * and UseCache, and the base's KnownType entry lets it deserialize where an AReportFilter is
 * expected.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class TMACReportFilter : AReportFilter
    {
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Offsets are stored as strings beside plain DateTime values, so an offset is never part
        /// of the DateTime itself.
        /// </summary>
        public string StartOffset { get; set; }

        public DateTime StopDateTime { get; set; }

        public string StopOffset { get; set; }

        public string ClientTimeZoneId { get; set; }

        public List<Int32> TMACEquipmentList { get; set; }

        public List<Int32> TMACEquipmentProcessList { get; set; }

        public List<Int32> TMACToolsList { get; set; }

        public List<Int32> TMACSectionsList { get; set; }

        public List<Int32> TMACJobsList { get; set; }

        public override bool IsValid()
        {
            return true;
        }

        public override IBaseContainer Copy()
        {
            return null;
        }

        public override void Clear()
        {
        }

        public override Int32 CompareTo(object obj)
        {
            return 0;
        }

        public override void DebugDisplay()
        {
        }
    }
}
