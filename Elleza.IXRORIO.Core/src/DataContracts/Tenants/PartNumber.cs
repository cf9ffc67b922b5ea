using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Represents a 'Part Number' to be saved to the database
    /// </summary>
    [Serializable]
    [DataContract]
    public class PartNumber
    {
        /// <summary>
        /// primary key of database - zero, when saving to database for the first time
        /// </summary>
        [DataMember]
        public Int32 partNumberID { get; set; }

        /// <summary>
        /// actual number of part
        /// </summary>
        [DataMember]
        public string partNumber { get; set; }

        /// <summary>
        /// a plain string description of part
        /// </summary>
        [DataMember]
        public string partDescription { get; set; }

        /// <summary>
        /// 1 = current, 2 = old
        /// </summary>
        [DataMember]
        public Int32 statusID { get; set; }

        /// <summary>
        /// reference to the partGroup which the Part Number belongs to
        /// </summary>
        [DataMember]
        public Int32? partGroupId { get; set; }

        /// <summary>
        /// The message for the Client UI when user tries to import a Part Number with a Part included in it.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ImportUnsupportedFormatMessage { get; set; }

        /// <summary>
        /// cycle time in seconds
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public String cycleTime { get; set; }

        /// <summary>
        /// operation time in seconds
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public String operationTime { get; set; }

        /// <summary>
        /// quality from 0 - 100
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public String quality { get; set; }
    }
}
