/*
 * Base type for DCI events exchanged as data contracts; the subtypes are registered as known types
 * for data contract and XML serialization. Enum and time values stay typed in memory but travel as
 * strings through wrapper properties: the event type as lower-case text and the time in round-trip
 * format. ParseMessageField rewrites Message so that JSON stored as string values under nested
 * Message keys becomes real nested objects.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    [Serializable]
    [KnownType(typeof(DCIConfigurationChangeEvent))]
    [XmlInclude(typeof(DCIConfigurationChangeEvent))]
    [KnownType(typeof(DCIConfigurationEvent))]
    [XmlInclude(typeof(DCIConfigurationEvent))]
    [KnownType(typeof(DCIErrorEvent))]
    [XmlInclude(typeof(DCIErrorEvent))]
    [KnownType(typeof(DCIStreamEvent))]
    [XmlInclude(typeof(DCIStreamEvent))]
    [KnownType(typeof(DCIKeyEvent))]
    [XmlInclude(typeof(DCIKeyEvent))]
    [DataContract(Namespace = "http://schemas.vendor.example")]
    public abstract class ADxDCIEvent
    {
        [DataMember(Name = "ClientGUID")]
        public Guid ClientGUID { get; set; }

        [IgnoreDataMember]
        public DateTimeOffset Timestamp { get; set; }

        [DataMember(Name = "EquipmentId")]
        public int EquipmentId { get; set; }

        [IgnoreDataMember]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
        public DCIEventType EventType { get; set; }

        /// <summary>
        /// The getter emits the lower-cased enum name. The setter parses without regard to case and
        /// throws on a null or unknown name.
        /// </summary>
        [DataMember(Name = "EventType")]
        public string EventTypeString
        {
            get { return this.EventType.ToString().ToLower(); }
            set { this.EventType = (DCIEventType)Enum.Parse(typeof(DCIEventType), value, true); }
        }

        [DataMember(Name = "Message")]
        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public virtual string Message { get; set; }

        [DataMember(Name = "Timestamp")]
        public string TimestampForJson
        {
            // The setter converts the parsed time to UTC, so a value with offset +02:00 reads back
            // at the same instant with offset +00:00.
            get { return this.Timestamp.ToString("o"); }
            set { this.Timestamp = DateTimeOffset.Parse(value).ToUniversalTime(); }
        }

        [DataMember(Name = "ProtocolVersion")]
        public string ProtocolVersion { get; set; }

        public void ParseMessageField()
        {
            var listOfJObject = new List<JObject>();
            if (string.IsNullOrEmpty(this.Message))
            {
                return;
            }
            var messagePropertyName = "Message";
            var messagePropertyValue = this.Message;
            var parsedMessagePropertyValue = new JObject();
            // Any failure inside is swallowed, such as a Message that is plain text or a JSON
            // array. Message then stays unchanged, because it is reassigned only after the loop
            // ends.
            try
            {
                parsedMessagePropertyValue = JObject.Parse(messagePropertyValue);
                listOfJObject.Add(parsedMessagePropertyValue);
                // Walks down while the current object has a non-empty Message. Each string child
                // is parsed and written back in place, so an object whose Message is the text
                // {"a":1} ends with Message as the object {"a":1}.
                while (parsedMessagePropertyValue.ContainsKey(messagePropertyName) && !string.IsNullOrEmpty(parsedMessagePropertyValue[messagePropertyName].ToString()))
                {
                    var parsedMessagePropertyValueChildProperty = JObject.Parse(parsedMessagePropertyValue[messagePropertyName].ToString());
                    listOfJObject.Add(parsedMessagePropertyValueChildProperty);
                    parsedMessagePropertyValue[messagePropertyName] = parsedMessagePropertyValueChildProperty;
                    parsedMessagePropertyValue = parsedMessagePropertyValueChildProperty;
                }
                this.Message = listOfJObject.First().ToString(Newtonsoft.Json.Formatting.None);
            }
            catch (Exception) { }
        }
    }
}
