/*
 * Pairs an outgoing byte message with the destination address bytes. Both constructors reject a
 * null message, and the single-argument one leaves IPAddressBuf null.
 */
using System;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class SendMessage
    {
        public byte[] IPAddressBuf { get; private set; }
        public byte[] Message { get; private set; }

        public SendMessage(byte[] p_ipAddress, byte[] p_message)
        {
            IPAddressBuf = p_ipAddress ?? throw new ArgumentNullException(nameof(p_ipAddress));
            Message = p_message ?? throw new ArgumentNullException(nameof(p_message));
        }

        public SendMessage(byte[] p_message)
        {
            Message = p_message ?? throw new ArgumentNullException(nameof(p_message));
        }
    }
}
