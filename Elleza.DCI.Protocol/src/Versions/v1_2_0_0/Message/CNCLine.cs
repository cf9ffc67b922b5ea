/*
 * Makes the v1_1_0_0 CNCLine message available in v1_2_0_0. Its one constructor passes the intent,
 * machine id, machine name and paths unchanged to the base.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    [Serializable]
    public class CNCLine : Versions.v1_1_0_0.Message.CNCLine
    {
        public CNCLine(MessageIntent p_intent, int p_machineId, string p_machineName, IEnumerable<string> p_paths)
            : base(p_intent, p_machineId, p_machineName, p_paths)
        {
        }
    }
}
