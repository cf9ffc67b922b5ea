/*
 * One numbered tool offset holding its offset types, each type with its own measurements. Both
 * fields are always written, even when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class ToolOffset
    {
        [JsonProperty(Order = 1)]
        public int Offset { get; set; }

        [JsonProperty(Order = 2)]
        public IEnumerable<OffsetType> Types { get; set; }
    }
}
