/*
 * A serializable data-contract event that labels itself a stream event when constructed and holds
 * a private BSON document, initially null.
 */
using MongoDB.Bson;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    [DataContract(Name = "DCIStreamEvent")]
    public class DCIStreamEvent : ADxDCIEvent
    {
        private BsonDocument m_bsonMessage = null;

        public DCIStreamEvent() : base()
        {
            // Runs after the base constructor, so this value replaces any event type the base may
            // have set.
            EventType = DCIEventType.Stream;
        }
    }
}
