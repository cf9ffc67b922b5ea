/*
 * Converts the DCI event family to and from JSON with System.Text.Json. Reading walks the
 * properties of one object, collects the shared fields in locals, creates the concrete subclass
 * from the EventType value and copies the fields onto it once the object ends. If EventType never
 * appears, reading returns null. Writing hands key and precheck events to their own converters,
 * which reuse AddAdxDCIEvent so every kind starts with the same shared fields; other kinds are
 * written as those shared fields alone.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    public class ADxDCIEventConverter : JsonConverter<ADxDCIEvent>
    {
        public override ADxDCIEvent Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The reader must sit on the object's opening brace, because ReadAdxDCIEvent reads
            // from the next token up to the closing brace.
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            return ReadAdxDCIEvent(ref reader, typeToConvert, options);
        }

        public override void Write(Utf8JsonWriter writer, ADxDCIEvent value, JsonSerializerOptions options)
        {
            // Subclasses with extra fields go to their own converters before any token is written,
            // since those converters open and close the object themselves.
            if (value is DCIKeyEvent)
            {
                new DCIKeyEventConverter().Write(writer, value as DCIKeyEvent, options);
                return;
            }
            else if (value is DCIPrecheckEvent)
            {
                new DCIPrecheckEventConverter().Write(writer, value as DCIPrecheckEvent, options);
                return;
            }

            writer.WriteStartObject();

            // Configuration, configuration-change, error and stream events, and any other
            // subclass, carry only these shared fields.
            AddAdxDCIEvent(writer, value, options);

            writer.WriteEndObject();
        }

        public void AddAdxDCIEvent(Utf8JsonWriter writer, ADxDCIEvent value, JsonSerializerOptions options)
        {
            writer.WritePropertyName("EventType");
            writer.WriteNumberValue((int)value.EventType);
            writer.WritePropertyName("ClientGUID");
            writer.WriteStringValue(value.ClientGUID.ToString());
            writer.WritePropertyName("Timestamp");
            // The instant is written as Unix milliseconds, so sub-millisecond precision is lost;
            // for example, one and a half seconds after the epoch becomes 1500, which the numeric
            // branch of the read accepts back.
            writer.WriteNumberValue(new DateTimeOffset(value.Timestamp.UtcDateTime).ToUnixTimeMilliseconds());
            writer.WritePropertyName("EquipmentId");
            writer.WriteNumberValue(value.EquipmentId);
            writer.WritePropertyName("Message");
            // An empty message is written as JSON null, so it reads back as null rather than an
            // empty string.
            if (!string.IsNullOrEmpty(value.Message))
            {
                writer.WriteStringValue(value.Message);
            }
            else
            {
                writer.WriteNullValue();
            }
        }

        public ADxDCIEvent ReadAdxDCIEvent(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // These defaults remain when a property is absent or its token type is not handled.
            var clientId = Guid.Empty;
            var timeStamp = DateTimeOffset.MinValue;
            var equipmentId = 0;
            string message = null;
            string timeStampForJson = null;
            string assossiatedId = null;
            DCIEventType eventType = DCIEventType.NONE;

            List<DCIPrecheckValue> precheckData = null;

            ADxDCIEvent dCIEvent = null;

            // The loop ends at the first EndObject token it meets.
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    break;
                }

                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    var propertyName = reader.GetString();

                    // Moves from the property name to its value token, which each case below
                    // reads.
                    reader.Read();

                    switch (propertyName)
                    {
                        case "ClientGUID":
                            // TryGetGuid succeeds only for a string in Guid format; on failure
                            // clientId ends up as Guid.Empty, and both branches move on to the
                            // next token.
                            if (reader.TryGetGuid(out clientId))
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        case "Timestamp":
                            if (reader.TokenType == JsonTokenType.String)
                            {
                                var ts = reader.GetString();
                                DateTimeOffset dts = DateTimeOffset.MinValue;
                                // Text is tried as a date first, then as Unix milliseconds in
                                // digits; text that is neither makes long.Parse throw, and a null
                                // token leaves MinValue.
                                if (DateTimeOffset.TryParse(ts, out dts))
                                {
                                    timeStamp = dts;
                                }
                                else
                                {
                                    timeStamp = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(ts));
                                }
                            }
                            else if (reader.TokenType == JsonTokenType.Number)
                            {
                                timeStamp = DateTimeOffset.FromUnixTimeMilliseconds(reader.GetInt64());
                            }

                            break;
                        case "EquipmentId":
                            // GetInt32 throws unless the token is a number that fits in an int.
                            equipmentId = reader.GetInt32();
                            break;
                        case "Message":
                            message = reader.GetString();
                            break;
                        case "EventType":
                            // Accepts a number, a numeric string or an enum member name;
                            // Enum.Parse is case-sensitive and throws on an unknown name, and a
                            // null token leaves NONE.
                            eventType = DCIEventType.NONE;

                            if (reader.TokenType == JsonTokenType.String)
                            {
                                var et = reader.GetString();
                                int eti = 0;
                                if (Int32.TryParse(et, out eti))
                                {
                                    eventType = (DCIEventType)eti;
                                }
                                else
                                {
                                    eventType = (DCIEventType)System.Enum.Parse(typeof(DCIEventType), et);
                                }

                            }
                            else if (reader.TokenType == JsonTokenType.Number)
                            {
                                eventType = (DCIEventType)reader.GetInt32();
                            }

                            // The instance is created as soon as EventType is read, so the other
                            // properties may come before or after it; NONE, or any number without
                            // a case here, makes the read throw.
                            switch (eventType)
                            {
                                case DCIEventType.Configuration:
                                    dCIEvent = new DCIConfigurationEvent();
                                    break;
                                case DCIEventType.ConfigurationChange:
                                    dCIEvent = new DCIConfigurationChangeEvent();
                                    break;
                                case DCIEventType.Error:
                                    dCIEvent = new DCIErrorEvent();
                                    break;
                                case DCIEventType.Stream:
                                    dCIEvent = new DCIStreamEvent();
                                    break;
                                case DCIEventType.KeyEvent:
                                    dCIEvent = new DCIKeyEvent();
                                    break;
                                case DCIEventType.DCIPrecheckEvent:
                                    dCIEvent = new DCIPrecheckEvent();
                                    break;
                                default:
                                    throw new JsonException("Invalid event type mapped in ADxDCIEventConverter");
                            }
                            break;
                        // TimestampForJson and AssociatedId are kept only when their token is a
                        // string; other token types leave them null.
                        case "TimestampForJson":
                            if (reader.TokenType == JsonTokenType.String)
                            {
                                timeStampForJson = reader.GetString();
                            }
                            break;
                        case "AssociatedId":
                            if (reader.TokenType == JsonTokenType.String)
                            {
                                assossiatedId = reader.GetString();
                            }
                            break;
                        case "PrecheckData":
                            // Deserialize consumes the whole array and leaves the reader on its
                            // closing token, so the loop then moves on to the next property.
                            precheckData = JsonSerializer.Deserialize<List<DCIPrecheckValue>>(ref reader, options);
                            break;
                        default:
                            // Any property not listed above makes the read throw, including the
                            // extra fields that DCIKeyEventConverter writes.
                            throw new JsonException("Unknown DCIEvent Mapping");
                    }
                }
            }

            // Fields are applied only after the whole object has been read; without an EventType,
            // null is returned and the collected values are dropped.
            if (dCIEvent != null)
            {
                dCIEvent.ClientGUID = clientId;
                dCIEvent.Timestamp = timeStamp;
                dCIEvent.EquipmentId = equipmentId;
                dCIEvent.Message = message;
                dCIEvent.TimestampForJson = timeStampForJson;
                // AssociatedId and PrecheckData are applied only to precheck events; on every
                // other kind they are dropped.
                if (dCIEvent is DCIPrecheckEvent)
                {
                    (dCIEvent as DCIPrecheckEvent).AssociatedId = assossiatedId;
                    (dCIEvent as DCIPrecheckEvent).PrecheckData = precheckData;
                }
            }

            return dCIEvent;
        }
    }
}
