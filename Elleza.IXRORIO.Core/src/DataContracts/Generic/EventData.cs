/*
 * Records one event span as optional start and stop times plus a duration. It serializes them
 * through ISerializable as one byte array under "data", and the private constructor reads the
 * three values back in the order GetObjectData writes them.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public sealed class EventData : ISerializable
    {
        public EventData() { }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        private EventData(SerializationInfo p_oInfo, StreamingContext p_oContext)
        {
            SerializationReader serializationReader = new SerializationReader((byte[])p_oInfo.GetValue("data", typeof(byte[])));

            // Both times are read as objects with an as cast, so a time written as null comes back
            // as null instead of throwing.
            this.StartTime = serializationReader.ReadObject() as DateTimeOffset?;
            this.StopTime = serializationReader.ReadObject() as DateTimeOffset?;
            this.Duration = serializationReader.ReadDouble();
        }

        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? StopTime { get; set; }
        public double Duration { get; set; }                

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo p_oInfo, StreamingContext context)
        {
            SerializationWriter serializationWriter = new SerializationWriter();

            // WriteObject boxes the nullable times, so a missing time can be stored; it pairs with
            // the ReadObject calls in the constructor.
            serializationWriter.WriteObject(this.StartTime);
            serializationWriter.WriteObject(this.StopTime);
            serializationWriter.Write(this.Duration);

            p_oInfo.AddValue("data", serializationWriter.ToArray());
        }
    }
}
