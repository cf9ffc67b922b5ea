using System;
using System.Net;

namespace Elleza.DX.Common.Communications.TCP
{
    /// <summary>
    /// Carries one complete message and its sender to MessageReady handlers.
    /// </summary>
    public class TcpMessageArgs : EventArgs
    {
        public byte[] MessageBuffer { get; private set; }
        public EndPoint RemoteEndpoint { get; private set; }

        /// <summary>
        /// Some protocols might have messages passed back and forth over short-lived TCP connections.
        /// In these cases, what is "expected" is a message response immediately over that same
        /// connection/stream, so support that this "event args" structure that contains the message
        /// contents to pass back a response message.
        /// 
        /// Set this in an event wire-up callback, and if set, the TCP server will see this and
        /// write this response immediately upon exiting the event callback (that is, in OnMessageReady).
        /// </summary>
        public byte[] ImmediateResponse { get; set; }

        /// <summary>
        /// An empty array counts as no response, so nothing is written back.
        /// </summary>
        public bool HasResponse
        {
            get
            {
                return (this.ImmediateResponse != null && this.ImmediateResponse.Length != 0);
            }
        }

        public TcpMessageArgs(byte[] p_buf, EndPoint p_remoteEndpoint)
        {
            this.MessageBuffer = p_buf;
            this.RemoteEndpoint = p_remoteEndpoint;
        }

        /// <summary>
        /// RemoteEndpoint stays null when this constructor is used.
        /// </summary>
        public TcpMessageArgs(byte[] p_buf)
        {
            this.MessageBuffer = p_buf;
        }
    }
}
