/*
 * The status reply to a poll rate update, raised as a Notification and needing no license. It
 * always includes the machine id and name but never paths, so Paths is left out of the JSON.
 */
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class StatusResponsePollRate : StatusResponse
    {
        public override MessageType MsgCategory => MessageType.PollRateUpdate;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;

        public override DCIEventType EventType => DCIEventType.Notification;

        public StatusResponsePollRate(int p_iMachineId, string p_sMachineName) : base(true, p_iMachineId, p_sMachineName)
        {

        }
    }
}
