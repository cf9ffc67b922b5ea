/*
 * Pairs a shift id with a duration and serializes the two as one byte array under "data".
 * GetObjectData writes the id and then the duration, and the private constructor reads them back
 * in that order. EquipmentChartData keeps a list of these and sums their Duration values.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public sealed class ShiftDuration : ISerializable
    {
        public ShiftDuration() { }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        private ShiftDuration(SerializationInfo p_oInfo, StreamingContext p_oContext)
        {
            SerializationReader serializationReader = new SerializationReader((byte[])p_oInfo.GetValue("data", typeof(byte[])));

            this.ShiftId = serializationReader.ReadInt32();
            this.Duration = serializationReader.ReadDouble();
        }
               

        public int ShiftId { get; set; }
        public double Duration { get; set; }

        
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo p_oInfo, StreamingContext context)
        {
            SerializationWriter serializationWriter = new SerializationWriter();
            
            // The int is written before the double. Swapping these writes without swapping the
            // reads would misread both values.
            serializationWriter.Write(this.ShiftId);
            serializationWriter.Write(this.Duration);

            p_oInfo.AddValue("data", serializationWriter.ToArray());
        }
    }
}
