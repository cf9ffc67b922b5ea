/*
 * Carries a metric definition's planned-downtime and display settings as two serializable strings
 * that start empty.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable, DataContract]
    public class MetricDefinitionPPH : ICloneable
    {
        [DataMember]
        public string PlannedDowntimes { get; set; }
        [DataMember]
        public string DisplayAs { get; set; }

        public MetricDefinitionPPH()
        {
            PlannedDowntimes = string.Empty;
            DisplayAs = string.Empty;
        }

        public object Clone()
        {
            // A shallow copy; both members are immutable strings, so the copy and the original
            // change independently.
            return MemberwiseClone();
        }
    }
}
