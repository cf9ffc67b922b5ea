/*
 * Carries one received message's bytes to MessageReady handlers, plus the sender's endpoint when
 * given. The one-argument constructor leaves RemoteEndpoint null.
 */
namespace Elleza.DX.Common.Dornier.Communication
{
    public class TcpMessageArgs : System.EventArgs
    {
        public byte[] MessageBuffer { get; private set; }
        public System.Net.EndPoint RemoteEndpoint { get; private set; }

        public TcpMessageArgs(byte[] p_buf, System.Net.EndPoint p_remoteEndpoint)
        {
            MessageBuffer = p_buf;
            RemoteEndpoint = p_remoteEndpoint;
        }
        public TcpMessageArgs(byte[] p_buf)
        {
            MessageBuffer = p_buf;
        }
    }
}
