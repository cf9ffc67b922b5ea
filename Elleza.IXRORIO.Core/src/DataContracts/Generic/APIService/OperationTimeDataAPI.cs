/*
 * Summarizes one operation run on an equipment for data contract serialization: part number, start
 * and stop times, good and scrap part counts, a list of per-status durations, and ideal setup,
 * cycle and operation times.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
    [DataContract]
    public class OperationTimeDataAPI
    {
        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public DateTimeOffset StartDateTime { get; set; }

        [DataMember]
        public DateTimeOffset StopDateTime { get; set; }

        /// <summary>
        /// Good and scrap parts are doubles here, while the part counts in the other contracts are
        /// ints.
        /// </summary>
        [DataMember]
        public double GoodParts { get; set; }

        [DataMember]
        public double ScrapParts { get; set; }

        /// <summary>
        /// Holds one OperationTimeStatusDataAPI per status, each a name and a decimal duration.
        /// </summary>
        [DataMember]
        public List<OperationTimeStatusDataAPI> statusDataAPI { get; set; }

        [DataMember]
        public decimal IdealSetupTime { get; set; }

        [DataMember]
        public decimal IdealCycleTime { get; set; }

        [DataMember]
        public decimal IdealOperationTime { get; set; }
    }
}
