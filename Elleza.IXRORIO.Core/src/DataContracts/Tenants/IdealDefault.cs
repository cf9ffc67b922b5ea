using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Represents an 'IdealDefault' to be saved to the database
    /// </summary>
    [Serializable]
    [DataContract]
    public class IdealDefault
    {
        /// <summary>
        /// Primary key of database - zero, when saving to database for the first time
        /// </summary>
        [DataMember]
        public Int32 IdealDefaultId { get; set; }

        /// <summary>
        /// IdealDefaultType: See SKIdealTimeDefaultType for a list of values.
        /// </summary>
        [DataMember]
        public Int32 IdealDefaultTypeId { get; set; }

        /// <summary>
        /// IdealDefaultLevel: See SKIdealTimeDefaultLevel for a list of values.
        /// </summary>
        [DataMember]
        public Int32 IdealDefaultLevelId { get; set; }

        /// <summary>
        /// Foreign key of EquipmentId or PartNumberId
        /// </summary>
        [DataMember]
        public Int32? IdealDefaultItemId { get; set; }

        /// <summary>
        /// value for this default
        /// </summary>
        [DataMember]
        public Decimal IdealDefaultValue { get; set; }

        /// <summary>
        /// For keeping track of PartNumber's Ideal Default when adding Equipment Level Id.
        /// </summary>
        [DataMember]
        public string PartNumber { get; set; }

        /// <summary>
        /// A bool to indicate if we need to clear the ideal default times
        /// </summary>
        [DataMember]
        public bool ClearIdealDefault { get; set; }
    }
}
