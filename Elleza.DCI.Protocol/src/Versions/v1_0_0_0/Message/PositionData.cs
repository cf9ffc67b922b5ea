/*
 * One named position reading with its value and unit, all held as strings and nested in
 * AxisPositions. Null values are still written to the JSON.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class PositionData
    {
        [JsonProperty(Order = 1)]
        public string Name { get; set; }

        [JsonProperty(Order = 2)]
        public string Value { get; set; }

        [JsonProperty(Order = 3)]
        public string Unit { get; set; }
    }
}
