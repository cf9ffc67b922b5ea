/*
 * Pairs one ODIEquipmentCardLayout with its list of ODIEquipmentCardLayoutPosition entries; both
 * are plain, unannotated properties.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Web;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class ODIEquipmentCardLayoutWithPositions
    {

        public ODIEquipmentCardLayout layout { get; set; }

        public List<ODIEquipmentCardLayoutPosition> positions { get; set; }

    }
}
