/*
 * Reads values back from a byte array in the order the matching writer stored them. Fixed-size
 * values and flagged strings go through the BinaryReader, and lists and nullable numbers go
 * through the binary formatter. Both read the one stream, so every read must mirror the writer's
 * call order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Elleza.IXRORIO.Core.Serialization
{
    /// <summary>
    /// Reads back, in the same order, the values a SerializationWriter wrote.
    /// </summary>
    public class SerializationReader
    {
        private readonly MemoryStream m_stream;
        private readonly BinaryReader m_reader;

        public SerializationReader(byte[] p_data)
        {
            m_stream = new MemoryStream(p_data);
            m_reader = new BinaryReader(m_stream);
        }

        public string ReadString() => m_reader.ReadBoolean() ? m_reader.ReadString() : null;
        public int ReadInt32() => m_reader.ReadInt32();
        public double ReadDouble() => m_reader.ReadDouble();
        public decimal ReadDecimal() => m_reader.ReadDecimal();
        public bool ReadBoolean() => m_reader.ReadBoolean();
        public byte ReadByte() => m_reader.ReadByte();
        public DateTime ReadDateTime() => DateTime.FromBinary(m_reader.ReadInt64());
        public List<T> ReadList<T>() => (List<T>)ReadObject();
        public double? ReadNullableDouble() => (double?)ReadObject();
        public int? ReadNullableInt32() => (int?)ReadObject();

        public object ReadObject()
        {
            // The writer wraps each object in a one-element array, so element 0 is the value. A
            // null written value comes back as null, and the casts turn it into a null list or an
            // empty nullable.
            return ((object[])new BinaryFormatter().Deserialize(m_stream))[0];
        }
    }
}
