/*
 * Carries the planned and unplanned downtime settings of a setup-times metric as two serializable
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable, DataContract]
    public class MetricDefinitionSetupTimes : ICloneable
    {
        [DataMember]
        public string PlannedDowntimes { get; set; }
        [DataMember]
        public string UnplannedDowntimes { get; set; }

        /// <summary>
        /// Both start empty; DataContractSerializer does not run this constructor, so a setting
        /// absent from the payload deserializes as null.
        /// </summary>
        public MetricDefinitionSetupTimes()
        {
            PlannedDowntimes = string.Empty;
            UnplannedDowntimes = string.Empty;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
