/*
 * Per-connection receive state matching the Communications.TCP ITCPState except that CanWrite is
 * absent: client and stream, buffers, header length, received and processed byte counts, protocol,
 * and an endian flag with its endianize method.
 */
using System.Net.Sockets;

namespace Elleza.DX.Common.Dornier.Communication
{
    public interface ITCPState
    {
        byte[] Buffer { get; set; }

        TcpClient Client { get; set; }
        
        NetworkStream Stream { get; set; }

        int BufferSize { get; }

        byte[] MessageLengthBuf { get; }

        int MessageLengthBufStartIndex { get; }

        int HeaderLength { get; set; }

        byte[] BufData { get; set; }

        int BytesReceived { get; set; }

        int BytesProcessed { get; set; }

        SupportedProtocol Protocol { get; }

        bool ChangeEndian { get; set; }

        void EndianizeMessageLengthBuffer();
    }
}
