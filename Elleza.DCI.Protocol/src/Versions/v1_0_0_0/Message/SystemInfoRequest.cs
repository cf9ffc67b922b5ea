/*
 * Requests system information about one machine and needs authentication but no license. It
 * carries only the machine id and name with a Request intent and adds no fields of its own.
 */
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class SystemInfoRequest : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.SysInfo;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;
        public override DCIEventType EventType => DCIEventType.Request;

        public SystemInfoRequest(int p_machineId, string p_machineName) : base(MessageIntent.Request, p_machineId, p_machineName)
        {
        }
    }
}
