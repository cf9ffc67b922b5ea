/*
 * Pairs an axis name with a feedrate stored as text. Axis is always written, even when null, while
 * a null Feedrate is omitted.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class AxisFeedrate
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Include, Order = 1)]
        public string Axis { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 2)]
        public string Feedrate { get; set; }
    }
}
