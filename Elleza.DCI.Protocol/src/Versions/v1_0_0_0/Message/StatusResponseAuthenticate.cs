/*
 * The status reply to authentication, with no license feature and a General event type. It never
 * passes paths, so Paths stays null and is omitted from the JSON. Machine identity is included
 * only if the caller passes true.
 */
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class StatusResponseAuthenticate : StatusResponse
    {
        public override MessageType MsgCategory => MessageType.Authenticate;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;
        public override DCIEventType EventType => DCIEventType.General;

        public StatusResponseAuthenticate(bool p_bIncludeMachineInfo = false, int p_iMachineId = 0, string p_sMachineName = null) : base(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName)
        {
          
        }
    }
}
