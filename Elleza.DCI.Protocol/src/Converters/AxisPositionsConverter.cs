/*
 * Reads AxisPositions JSON by choosing a protocol version from its content and giving the raw JSON
 * to a factory built for that version.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;

namespace Elleza.DCI.Protocol.Converters
{
    public class AxisPositionsConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(AxisPositions);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jo = JObject.Load(reader);
            // A non-empty Mode string selects "1.1"; a missing, null or empty Mode selects "1.0",
            // e.g. {"Mode":"X"} gives 1.1.
            string version = !string.IsNullOrEmpty(jo["Mode"]?.Value<string>()) ? "1.1" : "1.0";
            var json = jo.ToString();
            return new AxisPositionsFactory(version).Deserialize(json);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
