/*
 * Pairs one user id and an assignment type string with a list of equipment ids.
 */
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class UserEquipmentData
    {
        public int UserId { get; set; }
        public string AssigmentType { get; set; }
        public System.Collections.Generic.List<int> EquipmentIds { get; set; }       
    }
}
