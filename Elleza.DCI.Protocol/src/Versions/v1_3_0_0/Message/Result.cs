/*
 * Makes the v1_2_0_0 Result message available in v1_3_0_0. It has a parameterless constructor and
 * one that passes the machine id and name, a result type and v1_1_0_0 result values to the base.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class Result : v1_2_0_0.Message.Result
    {
        public Result()
        {
        }

        public Result(int p_machineId, string p_machineName, Versions.v1_0_0_0.Message.ADCIMessage.MessageResultType p_eResultType,
            IEnumerable<Versions.v1_1_0_0.Message.MessageResultValue> p_eResultValue)
            : base(p_machineId, p_machineName, p_eResultType, p_eResultValue)
        {
        }
    }
}
