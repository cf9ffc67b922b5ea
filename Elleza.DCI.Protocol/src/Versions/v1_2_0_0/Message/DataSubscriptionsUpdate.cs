/*
 * Makes the v1_1_0_0 DataSubscriptionsUpdate available in v1_2_0_0. The constructor passes the
 * machine id, machine name and paths unchanged to the base constructor.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    [Serializable]
    public class DataSubscriptionsUpdate : v1_1_0_0.Message.DataSubscriptionsUpdate
    {
        public DataSubscriptionsUpdate(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
