/*
 * A response carrying system variable results grouped by SystemVariablePath, needing
 * authentication and IntelligentExchange. The constructor sets the Response intent and the machine
 * identity. Paths is assigned afterwards and is written even when null. MachineID and MachineName
 * are this class's own auto-properties, and the EventType is Request.
 */
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class SystemVariableResponse : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.SystemVariable;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;

        public override int MachineID { get; set; }
        public override string MachineName { get; set; }
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonProperty(Order = 7)]
        public IEnumerable<SystemVariablePath> Paths { get; set; }


        public SystemVariableResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(MessageIntent.Response, p_machineId, p_machineName)
        {
        }
    }
}
