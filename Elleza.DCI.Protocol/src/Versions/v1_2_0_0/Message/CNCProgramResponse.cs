/*
 * Makes the v1_1_0_0 CNCProgramResponse available in v1_2_0_0. The constructor passes the machine
 * id, machine name and path strings unchanged to the base, and the type adds no members.
 */
using Newtonsoft.Json;
using System;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    [Serializable]
    public class CNCProgramResponse : v1_1_0_0.Message.CNCProgramResponse
    {
        public CNCProgramResponse(
                int p_machineId,
                string p_machineName,
                System.Collections.Generic.IEnumerable<String> p_paths)
                : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
