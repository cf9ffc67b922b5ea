/*
 * Mirrors the Communications.TCP server contract without the client list and client events:
 * listening control, a message event, endpoint lookup and unsolicited sends.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Elleza.DX.Common.Dornier.Communication
{
    public interface ITCPServer
    {
        event EventHandler<TcpMessageArgs> MessageReady;

        bool StartListening();

        void StopListening();

        EndPoint GetRemoteEndpoint(ITCPState p_state);

        bool IsListening();

        void UnsolicitedSendToClient(byte[] p_ipBuf, byte[] p_msg);
    }
}
