using System;

namespace Elleza.IXRORIO.Core.Serialization
{
    /// <summary>
    /// An interface for enabling the serialization and deserialization of a type
    /// which is required to proactively provide serialization and deserialization capabilities.
    /// </summary>
    public interface IFastSerializationTypeSurrogate
    {
        /// <summary>
        /// Indicates if the surrogate supports specified type.
        /// </summary>
        /// <param name="type">The type to provide serialization and deserialization capabilities for.</param>
        bool SupportsType(Type type);

        /// <summary>
        /// Provides serialization for the specified value. To save the value use the <code>SerializationWriter.Write()</code>
        /// methods.
        /// </summary>
        /// <param name="writer">The writer to write the serialized value with.</param>
        /// <param name="value">The value to serialize.</param>
        void Serialize(SerializationWriter writer, object value);

        /// <summary>
        /// Provides deserialization for the specified type.
        /// </summary>
        /// <param name="reader">The reader to read the serialized value from.</param>
        /// <param name="type">The type to deserialize.</param>
        /// <returns>The deserialized value.</returns>
        object Deserialize(SerializationReader reader, Type type);
    }
}
