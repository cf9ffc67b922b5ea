/*
 * A stream event that adds no members; its constructor only sets EventType to Stream.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    [Serializable]
    [DataContract(Name = "DCIStreamEvent")]
    public class DCIStreamEvent : ADxDCIEvent
    {
        public DCIStreamEvent()
        {
            this.EventType = DCIEventType.Stream;
        }
    }
}
