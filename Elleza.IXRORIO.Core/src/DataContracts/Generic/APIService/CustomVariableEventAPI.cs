/*
 * Carries one custom variable reading for data contract serialization: when it started, the
 * equipment and variable it belongs to, and the part number and shift it falls under.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract for custom variable data. 
    /// StartTime is in UTC.
    /// </summary>
    [DataContract]
    public class CustomVariableEventAPI
    {
        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public string EquipmentName { get; set; }

        [DataMember]
        public string CustomVariableName { get; set; }

        /// <summary>
        /// The value is held as text whatever the variable's own type is.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string PartNumber { get; set; }

        [DataMember]
        public string ShiftName { get; set; }
    }
}
