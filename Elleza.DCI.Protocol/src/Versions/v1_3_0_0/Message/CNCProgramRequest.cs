/*
 * Extends the 1.2 program request for 1.3 with a Directory byte payload; everything else comes
 * from the base constructor.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class CNCProgramRequest : Versions.v1_2_0_0.Message.CNCProgramRequest
    {
        /// <summary>
        /// Written at JSON order 8 and left out when null, so a request with no directory carries
        /// no Directory key.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public byte[] Directory { get; set; }

        public CNCProgramRequest(string p_sProgramId, int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(p_sProgramId, p_machineId, p_machineName, p_paths)
        { }
    }
}
