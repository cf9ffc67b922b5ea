/*
 * An error event whose constructor sets EventType to Error, so it serializes with type "error".
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    [DataContract(Name = "DCIErrorEvent")]
    public class DCIErrorEvent : ADxDCIEvent
    {
        public DCIErrorEvent() { this.EventType = DCIEventType.Error; }
    }
}
