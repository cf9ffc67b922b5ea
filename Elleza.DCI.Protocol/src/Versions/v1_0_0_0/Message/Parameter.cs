/*
 * Describes one parameter entry by name, size and axis, all held as strings. Each property is left
 * out of the JSON when it is null.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class Parameter
    {
        [JsonProperty(Order = 1, NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public string Size { get; set; }

        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public string Axis { get; set; }
    }
}
