/*
 * Pairs an axis name with its position readings. Newtonsoft writes Axis first and leaves
 * PositionsData out of the JSON when it is null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class AxisPositions
    {
        [JsonProperty(Order = 1)]
        public string Axis { get; set; }

        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PositionData> PositionsData { get; set; }
    }
}
