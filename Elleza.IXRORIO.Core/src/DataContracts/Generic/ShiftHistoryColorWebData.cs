/*
 * Holds color strings for shift history: a foreground and background plus one per series, matching
 * the InCycle through ScrapParts values of ShiftHistoryDataItemWebData.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ShiftHistoryColorWebData
    {
        public string ForegroundColor { get; set; }
        public string BackgroundColor { get; set; }
        public string InCycle { get; set; }
        public string UnknownDowntime { get; set; }
        public string PlannedDowntime { get; set; }
        public string UnplannedDowntime { get; set; }
        public string GoodParts { get; set; }
        public string ScrapParts { get; set; }
    }
}
