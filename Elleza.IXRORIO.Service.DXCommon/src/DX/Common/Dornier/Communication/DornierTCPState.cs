/*
 * Holds the per-connection receive state for the Dornier protocol: the client, its stream, buffers
 * and byte counters, plus a 4-byte length buffer that can be byte-swapped when ChangeEndian is
 * set.
 */
using System.Net.Sockets;
using Elleza.DX.Common.Dornier.Helpers;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class DornierTCPState : ITCPState
    {
        #region Fields

        private byte[] m_messageLengthBuf;

        #endregion Fields

        #region Properties

        public SupportedProtocol Protocol { get => SupportedProtocol.Dornier; }
        public int BufferSize { get => 2048; }
        public byte[] MessageLengthBuf
        {
            get
            {
                // Created on first access, after which the same array is returned every time, so
                // EndianizeMessageLengthBuffer works on the same array that callers read through
                // this property.
                if (m_messageLengthBuf == null)
                {
                    m_messageLengthBuf = new byte[4];
                }
                return m_messageLengthBuf;
            }
        }
        public int MessageLengthBufStartIndex { get => 4; }
        public int HeaderLength { get; set; }
        public TcpClient Client { get; set; }
        public NetworkStream Stream { get; set; }
        public byte[] Buffer { get; set; }
        public byte[] BufData { get; set; }
        public int BytesReceived { get; set; }
        public int BytesProcessed { get; set; }
        public bool ChangeEndian { get; set; }

        #endregion Properties

        #region Constructors

        public DornierTCPState(bool p_changeEndian)
        {
            this.ChangeEndian = p_changeEndian;
        }

        #endregion Constructors

        #region Methods

        public void EndianizeMessageLengthBuffer()
        {
            // Any return value of ChangeTheEndian is discarded, so only the changes it makes to
            // this array take effect; with ChangeEndian false the buffer stays as received.
            if (this.ChangeEndian)
            {
                DornierMessageHelper.ChangeTheEndian(this.MessageLengthBuf);
            }
        }

        #endregion Methods
    }
}
