/*
 * A simple record holding an alarm code and description. The empty constructor allows creation
 * without arguments, and null fields are left out of the JSON.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class Alarm
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 1)]
        public string Code { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 2)]
        public string Description { get; set; }

        public Alarm()
        {

        }

        public Alarm(string p_code, string p_description)
        {
            Code = p_code;
            Description = p_description;
        }
    }
}
