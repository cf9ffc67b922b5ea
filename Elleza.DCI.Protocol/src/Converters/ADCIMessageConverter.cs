/*
 * Reads JSON into the polymorphic ADCIMessage: ReadJson buffers the object, reads its Type and
 * Intent properties as enums, and gives that pair plus the full JSON text to the message factory,
 * which builds the matching concrete message.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;

namespace Elleza.DCI.Protocol.Converters
{
    public class ADCIMessageConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches the exact type only, so subclasses of ADCIMessage are not claimed by this
            // converter.
            return objectType == typeof(ADCIMessage);
        }

        /// <summary>
        /// The stored JSON carries no protocol version, so it is read with the latest version's
        /// types, which extend all earlier ones.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Buffering into a JObject lets the same input be searched for Type and Intent and
            // then passed on whole as a string.
            JObject jo = JObject.Load(reader);
            var oType = ProtocolHelper.GetEnumFromJObjectProperty<ADCIMessage.MessageType, string>(jo, "Type");
            var oIntent = ProtocolHelper.GetEnumFromJObjectProperty<ADCIMessage.MessageIntent, string>(jo, "Intent");
            return ADCIMessageFactory.CreateMessageFromTypeAndIntent(oType, oIntent, jo.ToString(), ADCIMessageVersionFactory.LatestVersion.ToString());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
