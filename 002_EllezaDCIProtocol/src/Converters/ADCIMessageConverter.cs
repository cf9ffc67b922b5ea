using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;

namespace Elleza.DCI.Protocol.Converters
{
    public class ADCIMessageConverter : JsonConverter
    {
        /// <summary>
        /// Matches only the exact ADCIMessage type, never subclasses of it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ADCIMessage);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
