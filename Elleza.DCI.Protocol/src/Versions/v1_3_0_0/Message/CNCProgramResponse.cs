/*
 * Extends the 1.2 program response for 1.3 with an optional Directory byte payload; all other data
 * comes from the base.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class CNCProgramResponse : Versions.v1_2_0_0.Message.CNCProgramResponse
    {
        /// <summary>
        /// At JSON order 8; when it is null the key is left out of the serialized response.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public byte[] Directory { get; set; }

        public CNCProgramResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths) { }
    }
}
