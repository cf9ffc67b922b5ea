/*
 * Serves as the ITCPState that DefaultTCPStateFactory returns for any protocol other than DCI. Its
 * getters return fixed values, such as a new empty array on each read, a buffer size of 1024 and a
 * header length of 4, and their setters discard what is written. Only Client, Stream, ChangeEndian
 * and Respond keep what is assigned. CanWrite is false and both methods do nothing.
 */
namespace Elleza.DX.Common.Communications.TCP
{
	using System.Net.Sockets;

	/// <summary>
	/// A generic ITCPState that returns null values for all functions.
	/// </summary>
	public class NullTCPState : ITCPState
	{
		public SupportedProtocol Protocol { get { return SupportedProtocol.None; } }
		public NullTCPState() { }
		public byte[] Buffer { get { return new byte[0]; } set { } }
		public TcpClient Client { get; set; }
		public NetworkStream Stream { get; set; }
		public int BufferSize { get { return 1024; } }
		public byte[] MessageLengthBuf { get { return new byte[0]; } }
		public int MessageLengthBufStartIndex { get { return 0; } }
		public int HeaderLength { get { return 4; } set { } }
		public byte[] BufData { get { return new byte[0]; } set { } }
		public int BytesReceived { get { return 0; } set { } }
		public int BytesProcessed { get { return 0; } set { } }
		public bool ChangeEndian { get; set; }
		public bool Respond { get; set; }

		public bool CanWrite
		{
			get { return false; }
		}

		public void RespondToClient() { }

		public void EndianizeMessageLengthBuffer() { }
	}
}
