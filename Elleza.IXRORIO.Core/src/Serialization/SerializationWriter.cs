using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Elleza.IXRORIO.Core.Serialization
{
    /// <summary>
    /// Writes the values of an ISerializable object one after another into a byte array that
    /// SerializationReader reads back in the same order. Strings may be null; lists and objects
    /// are written with the binary formatter.
    /// </summary>
    public class SerializationWriter
    {
        private readonly MemoryStream m_stream = new MemoryStream();
        private readonly BinaryWriter m_writer;

        public SerializationWriter()
        {
            m_writer = new BinaryWriter(m_stream);
        }

        public void Write(string p_value)
        {
            m_writer.Write(p_value != null);
            if (p_value != null)
            {
                m_writer.Write(p_value);
            }
        }

        public void Write(int p_value) => m_writer.Write(p_value);
        public void Write(double p_value) => m_writer.Write(p_value);
        public void Write(decimal p_value) => m_writer.Write(p_value);
        public void Write(bool p_value) => m_writer.Write(p_value);
        public void Write(byte p_value) => m_writer.Write(p_value);
        public void Write(DateTime p_value) => m_writer.Write(p_value.ToBinary());
        public void Write<T>(List<T> p_value) => WriteObject(p_value);

        public void WriteNullable(double? p_value) => WriteObject(p_value);
        public void WriteNullable(int? p_value) => WriteObject(p_value);

        public void WriteObject(object p_value)
        {
            m_writer.Flush();
            new BinaryFormatter().Serialize(m_stream, new object[] { p_value });
        }

        public byte[] ToArray()
        {
            m_writer.Flush();
            return m_stream.ToArray();
        }
    }
}
