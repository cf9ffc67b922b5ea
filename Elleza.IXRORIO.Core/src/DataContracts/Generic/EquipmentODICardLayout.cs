using System.Collections.Generic;
using System.Xml.Serialization;
using System.Web;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// This type has no serialization attributes. When ClearFormatAssignment is true, the existing
    /// format is cleared before the layout is assigned to SelectedEquipmentIds.
    /// </summary>
    public class EquipmentODICardLayout
    {
        /// <summary>
        /// card id, nullable
        /// </summary>
        public int? CardId { get; set; }

        /// <summary>
        /// Clear the layout format then set it for the selected equipment IDs
        /// </summary>
        public bool ClearFormatAssignment { get; set; }

        /// <summary>
        /// List of equipment ids that will be assigned the layout
        /// </summary>
        public List<int> SelectedEquipmentIds { get; set; }
    }
}
