/*
 * A synchronous ping that needs no authentication or license and carries no machine identity. The
 * caller chooses the intent, so the same type can carry either the request or the reply.
 */
using static Elleza.IXRORIO.Core.LicenseEnums;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class Ping : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.Ping;
        public override MessageResponseType MsgResponseType => MessageResponseType.Synchronous;
        public override bool RequiresAuthentication => false;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;
        public override DCIEventType EventType => DCIEventType.General;



        public Ping(MessageIntent p_intent) : base(p_intent)
        {
        }
    }
}
