/*
 * Requests work offsets from a machine and needs authentication and IntelligentExchange. It adds
 * no fields and passes the machine id, machine name and paths directly to the ADCIRequestMessage
 * constructor.
 */
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class WorkOffsetsRequest : ADCIRequestMessage
    {
        public override MessageType MsgCategory => MessageType.WorkOffsets;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;
        public override DCIEventType EventType => DCIEventType.Request;


        public WorkOffsetsRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
