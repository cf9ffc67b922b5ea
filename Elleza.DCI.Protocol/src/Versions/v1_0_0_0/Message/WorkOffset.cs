/*
 * One work offset, named by a string, together with its measurements. Measurements is left out of
 * the JSON when null, while Offset is always written.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class WorkOffset
    {
        [JsonProperty(Order = 1)]
        public string Offset { get; set; }

        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<OffsetMeasurement> Measurements { get; set; }
    }
}
