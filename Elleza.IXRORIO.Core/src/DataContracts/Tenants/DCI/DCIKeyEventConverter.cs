/*
 * Writes key events and precheck events as JSON objects. Each opens the object, lets
 * ADxDCIEventConverter.AddAdxDCIEvent write the shared fields and then appends its own fields.
 * Most optional fields are omitted when empty. Key events cannot be read here, while precheck
 * reading is delegated to ADxDCIEventConverter and the result is cast.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    public class DCIKeyEventConverter : JsonConverter<DCIKeyEvent>
    {
        public override DCIKeyEvent Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            throw new NotSupportedException();
        }

        public override void Write(Utf8JsonWriter writer, DCIKeyEvent value, JsonSerializerOptions options)
        {
            // Only the shared-field writer of this converter is used; calling its Write method
            // would route a key event back here.
            var adconv = new ADxDCIEventConverter();

            writer.WriteStartObject();

            adconv.AddAdxDCIEvent(writer, value, options);

            writer.WritePropertyName("KeyEvent");
            // KeyEvent is written as its ToString text, not as a number.
            writer.WriteStringValue(value.KeyEvent.ToString());
            writer.WritePropertyName("Category");
            writer.WriteStringValue(value.Category);
            writer.WritePropertyName("ConfidenceLevel");
            writer.WriteNumberValue(value.ConfidenceLevel);

            if (!String.IsNullOrEmpty(value.PartNumber))
            {
                writer.WritePropertyName("PartNumber");
                writer.WriteStringValue(value.PartNumber);
            }
            if (!String.IsNullOrEmpty(value.ProgramNumber))
            {
                writer.WritePropertyName("ProgramNumber");
                writer.WriteStringValue(value.ProgramNumber);
            }
            // PreviousValue and Value are omitted when null or empty; null elements are skipped,
            // so a list holding only nulls still writes an empty array.
            if (value.PreviousValue != null && value.PreviousValue.Count() > 0)
            {
                writer.WritePropertyName("PreviousValue");

                writer.WriteStartArray();

                foreach (var val in value.PreviousValue)
                {
                    if (val != null)
                    {
                        // Elements use the caller's options, so any converters registered there
                        // apply.
                        JsonSerializer.Serialize(writer, val, options);
                    }
                }
                writer.WriteEndArray();
            }
            if (value.Value != null && value.Value.Count() > 0)
            {
                writer.WritePropertyName("Value");
                writer.WriteStartArray();
                foreach (var val in value.Value)
                {
                    if (val != null)
                    {
                        JsonSerializer.Serialize(writer, val, options);
                    }
                }
                writer.WriteEndArray();
            }
            if (!String.IsNullOrEmpty(value.ValueDetail))
            {
                writer.WritePropertyName("ValueDetail");
                writer.WriteStringValue(value.ValueDetail);
            }

            writer.WriteEndObject();
        }
    }

    public class DCIPrecheckEventConverter : JsonConverter<DCIPrecheckEvent>
    {
        /// <summary>
        /// This converter has no fields, so one instance can serve every call on this converter.
        /// </summary>
        ADxDCIEventConverter baseConverter = new ADxDCIEventConverter();

        public override DCIPrecheckEvent Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The as-cast yields null when the JSON's EventType maps to another subclass or when
            // no EventType was present.
            return baseConverter.Read(ref reader, typeToConvert, options) as DCIPrecheckEvent;
        }

        public override void Write(Utf8JsonWriter writer, DCIPrecheckEvent value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            baseConverter.AddAdxDCIEvent(writer, value, options);

            writer.WritePropertyName("AssociatedId");
            // AssociatedId is always written; a null value comes out as JSON null.
            writer.WriteStringValue(value.AssociatedId);

            if (value.PrecheckData != null && value.PrecheckData.Count() > 0)
            {
                writer.WritePropertyName("PrecheckData");
                writer.WriteStartArray();
                foreach (var val in value.PrecheckData)
                {
                    // Precheck values are serialized with default options, not the caller's, and
                    // null elements are not skipped.
                    JsonSerializer.Serialize<DCIPrecheckValue>(writer, val);
                }
                writer.WriteEndArray();
            }

            writer.WriteEndObject();
        }
    }
}
