/*
 * Links a string MappingId to a resource key and its resource string text.
 */
using System.Xml.Serialization;
using System.Web;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class ODIEquipmentCardMappingResource
    {

        public string MappingId { get; set; } 
        public string ResourceKey { get; set; }
        public string ResourceString { get; set; }
    }
}
