/*
 * Makes the v1_1_0_0 CNCProgramRequest available in v1_2_0_0. The constructor passes the program
 * id, machine id, machine name and paths unchanged to the base, and the type adds no members.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    [Serializable]
    public class CNCProgramRequest : v1_1_0_0.Message.CNCProgramRequest
    {
        public CNCProgramRequest(String p_sProgramId,
            int p_machineId,
            string p_machineName,
            IEnumerable<string> p_paths)
            : base(p_sProgramId, p_machineId, p_machineName, p_paths)
        {
        }
    }
}
