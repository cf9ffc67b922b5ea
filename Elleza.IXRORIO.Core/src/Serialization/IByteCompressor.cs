namespace Elleza.IXRORIO.Core.Serialization
{
    /// <summary>
    /// Interface for <see cref="ByteCompressor"/>
    /// </summary>
    public interface IByteCompressor
    {
        /// <summary>
        /// Compress serialized data.
        /// </summary>
        /// <param name="serializedData">Serialized data to compress.</param>
        /// <returns>The compressed data.</returns>
        byte[] Compress(byte[] serializedData);

        /// <summary>
        /// Decompress compressed data into an array of bytes.
        /// </summary>
        /// <param name="compressedData">The data to decompress.</param>
        /// <returns>The decompressed data in an array of bytes.</returns>
        byte[] Decompress(byte[] compressedData);
    }
}
