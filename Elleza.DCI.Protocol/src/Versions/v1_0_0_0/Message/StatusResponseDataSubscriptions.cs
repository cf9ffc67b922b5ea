/*
 * The status reply to a data subscriptions update, needing DataExchange and raised as a
 * Notification event. It always includes the machine id and name and echoes the given paths. The
 * paths are left out of the JSON only when null.
 */
using System.Collections.Generic;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class StatusResponseDataSubscriptions : StatusResponse
    {
        public override MessageType MsgCategory => MessageType.DataSubscriptionsUpdate;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.DataExchange;

        public override DCIEventType EventType => DCIEventType.Notification;

        public StatusResponseDataSubscriptions(int p_iMachineId, string p_sMachineName, IEnumerable<string> p_sPaths) : base(true, p_iMachineId, p_sMachineName, p_sPaths)
        {

        }
    }
}
