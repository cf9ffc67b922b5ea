/*
 * Reads DiscreteData JSON as the newest shape its fields need: optional-stop fields mean the 1.3
 * type, otherwise the 1.2 type, and writing serializes the given object as it stands.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_3_0_0.Message;
using System;

namespace Elleza.DCI.Protocol.Converters
{
    public class DiscreteDataConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DiscreteData);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jo = JObject.Load(reader);
            var json = jo.ToString();
            var osbe = jo["OptionalStopButtonEngaged"]?.Value<string>();
            var oss = jo["OptionalStopState"]?.Value<string>();
            // Either field being non-empty picks 1.3, e.g. {"OptionalStopState":"On"}; only when
            // both are missing or empty does 1.2 apply.
            if (!(string.IsNullOrEmpty(osbe) && string.IsNullOrEmpty(oss)))
            {
                // JsonConvert uses default settings here, not the serializer passed to ReadJson.
                return JsonConvert.DeserializeObject<Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData>(json);
            }
            return JsonConvert.DeserializeObject<Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData>(json);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            JToken t = JToken.FromObject(value);
            t.WriteTo(writer);
        }
    }
}
