/*
 * Tool offsets for one path; a null Offsets sequence is left out of the JSON rather than written
 * as null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class ToolOffsetPath : PathBase
    {
        #region API

        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ToolOffset> Offsets { get; set; }

        #endregion API
    }
}
