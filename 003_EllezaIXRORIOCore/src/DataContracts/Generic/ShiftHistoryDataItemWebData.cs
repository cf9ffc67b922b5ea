using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ShiftHistoryDataItemWebData
    {        
        /// <summary>
        /// DateTime is a preformatted string, not a date value, so it is not reparsed or converted
        /// between zones.
        /// </summary>
        public int PeriodId { get; set; }
        public string DateTime { get; set; }        
        public string ShiftName { get; set; }                

        /// <summary>
        /// Each numeric series here has a colour of the same name in ShiftHistoryColorWebData.
        /// </summary>
        public double InCycle { get; set; }
        public double UnknownDowntime { get; set; }
        public double PlannedDowntime { get; set; }
        public double UnplannedDowntime { get; set; }
        public double GoodParts { get; set; }
        public double ScrapParts { get; set; }
        public double PPHPct { get; set; }
        public double UtilizationPct { get; set; }
    }
}
