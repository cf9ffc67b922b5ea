/*
 * Makes the v1_2_0_0 PollRateRequest available in v1_3_0_0. The constructor passes the poll rate,
 * machine id and name unchanged to the base.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class PollRateRequest : v1_2_0_0.Message.PollRateRequest
    {
        public PollRateRequest(
            int p_iPollRate,
            int p_machineId,
            string p_machineName) : base(p_iPollRate, p_machineId, p_machineName)
        {
        }
    }
}
