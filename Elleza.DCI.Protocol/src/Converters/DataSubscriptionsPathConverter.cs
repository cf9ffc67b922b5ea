/*
 * Reads DataSubscriptionsPath JSON through a version-specific factory, picking the version from
 * the JSON's shape, and writes it as a plain object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using System;

namespace Elleza.DCI.Protocol.Converters
{
    public class DataSubscriptionsPathConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DataSubscriptionsPath);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jo = JObject.Load(reader);
            string json = jo.ToString();
            // Any Variables property, even an empty array, selects "1.1", since Values() on a
            // present token yields a non-null sequence; only a missing property gives "1.0".
            string version = jo["Variables"]?.Values() != null ? "1.1" : "1.0";
            return new DataSubscriptionsPathFactory(version).Deserialize(json);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // JToken.FromObject uses a default serializer, so the supplied serializer's settings
            // do not apply here.
            JToken t = JToken.FromObject(value);
            t.WriteTo(writer);
        }
    }
}
