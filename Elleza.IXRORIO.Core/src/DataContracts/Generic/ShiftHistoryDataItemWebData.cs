/*
 * Carries one period of shift history: an id, a preformatted date/time string, the shift name, and
 * doubles for in-cycle time, three downtime kinds, good and scrap parts, and PPH and utilization
 * percentages.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ShiftHistoryDataItemWebData
    {        
        [DataMember]
        public int PeriodId { get; set; }
        /// <summary>
        /// Inside this class the name DateTime resolves to this string property, so System.DateTime
        /// must be written in full here.
        /// </summary>
        [DataMember]
        public string DateTime { get; set; }        
        [DataMember]
        public string ShiftName { get; set; }                

        [DataMember]
        public double InCycle { get; set; }
        [DataMember]
        public double UnknownDowntime { get; set; }
        [DataMember]
        public double PlannedDowntime { get; set; }
        [DataMember]
        public double UnplannedDowntime { get; set; }
        [DataMember]
        public double GoodParts { get; set; }
        [DataMember]
        public double ScrapParts { get; set; }
        [DataMember]
        public double PPHPct { get; set; }
        [DataMember]
        public double UtilizationPct { get; set; }
    }
}
