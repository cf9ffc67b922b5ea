/*
 * Describes one path: its spindle count and the names of its active axes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class PathInfo : PathBase
    {
        #region API

        /// <summary>
        /// Being a short, this is written even when zero; only ActiveAxes is dropped when null.
        /// </summary>
        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public short Spindles { get; set; }

        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> ActiveAxes { get; set; }

        #endregion API
    }
}
