/*
 * Requests system variables from a machine and needs authentication and IntelligentExchange. It is
 * built on ADCIRequestMessage from a machine id, a machine name and paths. Variables, a list of
 * names, is set after construction and written even when null. MachineID and MachineName are
 * redeclared as this class's own auto-properties.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class SystemVariableRequest : ADCIRequestMessage
    {
        public override MessageType MsgCategory => MessageType.SystemVariable;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;

        public override int MachineID { get; set; }
        public override string MachineName { get; set; }
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonProperty(Order = 8)]
        public List<string> Variables { get; set; }

        public SystemVariableRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
