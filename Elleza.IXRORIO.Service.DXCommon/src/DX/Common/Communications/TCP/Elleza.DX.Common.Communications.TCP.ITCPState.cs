/*
 * Describes per-connection receive state: the client and its stream, a receive buffer and data
 * buffer, counts of bytes received and processed, a header length, message-length bytes with their
 * start index, the protocol, whether it can write, and an endian flag with a method to endianize
 * those length bytes.
 */
namespace Elleza.DX.Common.Communications.TCP
{
	using System.Net.Sockets;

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

        bool CanWrite { get; }

        void EndianizeMessageLengthBuffer();
    }
}
