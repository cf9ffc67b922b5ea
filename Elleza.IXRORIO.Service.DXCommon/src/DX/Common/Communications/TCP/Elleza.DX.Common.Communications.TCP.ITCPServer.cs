/*
 * Declares a listening TCP server contract: listening control, events when a message is ready and
 * when clients are added or removed, a list of connected clients, remote-endpoint lookup for a
 * connection state, and sending a message to a client picked by a byte buffer.
 */
namespace Elleza.DX.Common.Communications.TCP
{
	using Elleza.IXRORIO.Service.DXCommon.Communications.TCP;
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.Sockets;

	public interface ITCPServer
    {
        event EventHandler<TcpMessageArgs> MessageReady;

        event EventHandler<TcpClientArgs> ClientAdded;

        event EventHandler<TcpClientArgs> ClientRemoved;

        IEnumerable<TcpClient> Clients { get; }
		
		bool StartListening();

        void StopListening();

        EndPoint GetRemoteEndpoint(ITCPState p_state);

        bool IsListening();

        void UnsolicitedSendToClient(byte[] p_ipBuf, byte[] p_msg);
    }
}
