/*
 * Requests machine positions and needs authentication and IntelligentExchange. It is built on
 * ADCIRequestMessage from a machine id, a machine name and paths, with no fields of its own.
 * MachineID and MachineName are overridden as plain auto-properties, so their values are stored in
 * this class itself.
 */
using System.Collections.Generic;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class PositionsRequest : ADCIRequestMessage
    {
        public override MessageType MsgCategory => MessageType.Positions;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;

        public override int MachineID { get; set; }
        public override string MachineName { get; set; }
        public override DCIEventType EventType => DCIEventType.Request;

        public PositionsRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
