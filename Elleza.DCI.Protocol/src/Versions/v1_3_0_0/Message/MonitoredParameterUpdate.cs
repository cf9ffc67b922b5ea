/*
 * Makes the v1_2_0_0 MonitoredParameterUpdate available in v1_3_0_0. The constructor passes the
 * machine id, machine name and paths unchanged to the base, and the type adds no members.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class MonitoredParameterUpdate : v1_2_0_0.Message.MonitoredParameterUpdate
    {
        public MonitoredParameterUpdate(
            int p_machineId,
            string p_machineName,
            System.Collections.Generic.IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
