namespace Elleza.IXRORIO.Core.Serialization
{
    /// <summary>
    /// Interface implemented by classes that support the serialization and de-serialization of owned data
    /// </summary>
    public interface IOwnedDataSerializable
    {
        /// <summary>
        /// Method called to allow an object to serialize any owned data contained within it.
        /// </summary>
        /// <param name="writer">The writer to serialize to</param>
        /// <param name="context">An object containing values users wish passed between methods, initially passed from the Serialize methods optional userData parameter.</param>
        void SerializeOwnedData(SerializationWriter writer, object context);

        /// <summary>
        /// Method called to allow an object to deserialize any owned data it contains.
        /// </summary>
        /// <param name="reader">The SerializationReader providing the owned data.</param>
        /// <param name="context">An object containing values users wish passed between methods, initially passed from the Deserialize methods optional userData parameter.</param>
        void DeserializeOwnedData(SerializationReader reader, object context);
    }
}
