/*
 * Holds one custom variable value for a piece of equipment. It serializes itself through
 * ISerializable as a single byte array under the "data" key: GetObjectData writes the fields with
 * SerializationWriter, and the private constructor reads them back with SerializationReader in the
 * same order. Two read-only brush properties turn the Indicator integer into a WPF background
 * brush and a contrasting black or white foreground brush.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Windows.Media;
using Elleza.IXRORIO.Core.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public sealed class CustomVariableData : ISerializable
    {
        public CustomVariableData() { }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        private CustomVariableData(SerializationInfo p_oInfo, StreamingContext p_oContext)
        {
            // Each read must match the write at the same position in GetObjectData. Adding or
            // moving a field on only one side shifts every later value.
            SerializationReader serializationReader = new SerializationReader((byte[])p_oInfo.GetValue("data", typeof(byte[])));

            this.CustomVariableId = serializationReader.ReadInt32();
            this.EquipmentId = serializationReader.ReadInt32();
            this.Value = serializationReader.ReadString();
            // The as cast turns a timestamp stored as a null object into a null nullable instead
            // of throwing.
            this.TimeStamp = serializationReader.ReadObject() as DateTimeOffset?;
            this.Indicator = serializationReader.ReadNullableInt32();
            this.VariableName = serializationReader.ReadString();
            this.VariableDisplayName = serializationReader.ReadString();
            this.VariableDescription = serializationReader.ReadString();
        }

        public int CustomVariableId { get; set; }
        public int EquipmentId { get; set; }
        public string Value { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
        public int? Indicator { get; set; }
        public string VariableName { get; set; }
        public string VariableDisplayName { get; set; }
        public string VariableDescription { get; set; }


        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo p_oInfo, StreamingContext context)
        {
            SerializationWriter serializationWriter = new SerializationWriter();

            serializationWriter.Write(this.CustomVariableId);
            serializationWriter.Write(this.EquipmentId);
            serializationWriter.Write(this.Value);
            serializationWriter.WriteObject(this.TimeStamp);
            serializationWriter.WriteNullable(this.Indicator);
            serializationWriter.Write(this.VariableName);
            serializationWriter.Write(this.VariableDisplayName);
            serializationWriter.Write(this.VariableDescription);

            p_oInfo.AddValue("data", serializationWriter.ToArray());
        }


        public Brush IndicatorBackgroundColorBrush
        {
            get 
            {
                if (!Indicator.HasValue)
                    return Brushes.Transparent;

                // On a little-endian machine, byte 3 is the highest byte, so Indicator is read as
                // 0xAARRGGBB. For example, -65536, which is 0xFFFF0000, gives alpha FF, red FF,
                // green 00 and blue 00: opaque red.
                byte[] bytes = BitConverter.GetBytes(Indicator.Value);
                var Color = System.Windows.Media.Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);

                // Color.ToString produces "#AARRGGBB" text, which BrushConverter parses back into
                // a solid brush.
                return (Brush)new BrushConverter().ConvertFromString(Color.ToString());
            }
        }


        public Brush IndicatorForegroundColorBrush
        {
            get 
            {
                if (!Indicator.HasValue)
                    return Brushes.Black;

                byte[] bytes = BitConverter.GetBytes(Indicator.Value);
                var Color = System.Windows.Media.Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);

                // Computes a weighted brightness of the colour and ignores alpha; a result of 130
                // or more picks black text. White gives 255, so the text is black. Pure red gives
                // the square root of 65025 × 0.241, about 125, so the text is white.
                if ((int)Math.Sqrt(Color.R * Color.R * .241 + Color.G * Color.G * .691 + Color.B * Color.B * .068) >= 130)
                    return Brushes.Black;
                else
                    return Brushes.White;
            }
        }

    }
}
