/*
 * Adds a MemoryStream compression overload to the byte-array compressor contract.
 */
using System.IO;

namespace Elleza.IXRORIO.Core.Serialization
{
    public interface IMemoryStreamByteCompressor : IByteCompressor
    {
        byte[] Compress(MemoryStream memoryStream);
    }
}
