/*
 * Re-exposes the 1.2 subscription stop response as the 1.3 type; machine id, name and paths pass
 * unchanged to the base.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Elleza.IXRORIO.Core;


namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class DataSubscriptionsStopResponse : Versions.v1_2_0_0.Message.DataSubscriptionsStopResponse
    {
        public DataSubscriptionsStopResponse(int p_iMachineId, string p_sMachineName, IEnumerable<string> p_sPaths)
            : base(p_iMachineId, p_sMachineName, p_sPaths)
        {            }
    }
}
