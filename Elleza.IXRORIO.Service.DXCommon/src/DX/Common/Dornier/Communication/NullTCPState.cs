/*
 * Placeholder state for protocols other than Dornier. Getters return fresh empty arrays or fixed
 * values, setters for the buffers, header length and counters discard what they are given, and
 * both methods do nothing.
 */
using System;
using System.Net.Sockets;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class NullTCPState : ITCPState
    {
        #region Properties

        public SupportedProtocol Protocol { get => SupportedProtocol.None; }
        public byte[] Buffer { get => new byte[] { }; set { } }
        public TcpClient Client { get; set; }
        public NetworkStream Stream { get; set; }
        public int BufferSize { get => 1024; }
        public byte[] MessageLengthBuf { get => new byte[] { }; }
        public int MessageLengthBufStartIndex { get => 0; }
        /// <summary>
        /// Always reports 4 and ignores assignments, so callers that set it still read 4 back.
        /// </summary>
        public int HeaderLength { get => 4; set { } }
        public byte[] BufData { get => new byte[] { }; set { } }
        public int BytesReceived { get => 0; set { } }
        public int BytesProcessed { get => 0; set { } }
        public bool ChangeEndian { get; set; }
        public bool Respond { get; set; }

        #endregion Properties

        #region Methods
        public void RespondToClient()
        {
        }
        public void EndianizeMessageLengthBuffer()
        {
        }

        #endregion Methods
    }
}
