/*
 * Declares what a protocol version must offer: its version, and reading a timestamp, total length,
 * message ids and message text from received byte buffers.
 */
using System;

namespace Elleza.DCI.Protocol
{
    public interface IDCITCPProtocol
    {
        Version ProtocolVersion { get; }
        DateTime DateTimeFromBytes(byte[] buf);
        DateTime GetTimestampFromTotalBytes(byte[] p_buf);
        int GetTotalLengthFromTotalBytes(byte[] p_buf);
        Guid GetMessageIdFromTotalBytes(byte[] p_buf);
        Guid GetOriginMessageIdFromTotalBytes(byte[] p_buf);
        string GetMessageFromTotalBytes(byte[] p_buf);
        string MessageAsJSONString(byte[] buf);
        byte[] Version();
    }
}
