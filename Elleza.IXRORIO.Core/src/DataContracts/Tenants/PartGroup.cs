using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Represents a 'PartGroup' to be saved to the database
    /// </summary>
    [Serializable]
    public class PartGroup
    {
        /// <summary>
        /// PartGroupId
        /// </summary>
        public Int32 PartGroupId { get; set; }

        /// <summary>
        /// PlantId (must be a valid PlantId)
        /// </summary>
        public Int32? PlantId { get; set; }

        /// <summary>
        /// Status of this part group (1 = Active, 2 = Retired, 3 = Pending Deletion)
        /// </summary>
        public Int32 StatusId { get; set; }

        /// <summary>
        /// Name of group
        /// </summary>
        public string PartGroupName { get; set; }

        /// <summary>
        /// sort ordering
        /// </summary>
        public Int16 Ordinal { get; set; }

        /// <summary>
        /// to add to a different gorup in the warehouse
        /// </summary>
        public Int32? ParentGroupId { get; set; }
    }
}
