/*
 * Makes the v1_2_0_0 PositionsResponse available in v1_3_0_0. The constructor passes the machine
 * id, machine name and path strings unchanged to the base, adding nothing.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class PositionsResponse : v1_2_0_0.Message.PositionsResponse
    {
        public PositionsResponse(
            int p_machineId,
            string p_machineName,
            System.Collections.Generic.IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
