/*
 * Adds AssociatedId and ClientId with Order 3 and 4, between Type and MachineID, leaving out null
 * values.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    public interface IDCIMessageProperties
    {
        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        string AssociatedId { get; set; }

        [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Ignore)]
        string ClientId { get; set; }
    }
}
