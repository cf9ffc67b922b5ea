/*
 * Re-exposes the 1.2 line data message as the 1.3 type; the constructor forwards intent, machine
 * id, machine name and paths to the base unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;


namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    /// <summary>
    /// Handles messages for Line Data Request and Responses
    /// </summary>
    public class CNCLine : Versions.v1_2_0_0.Message.CNCLine
    {
        public CNCLine(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(p_intent, p_machineId, p_machineName, p_paths) { }
    }
}
