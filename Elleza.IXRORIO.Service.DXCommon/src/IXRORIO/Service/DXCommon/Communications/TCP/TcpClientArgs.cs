/*
 * Event arguments carrying a TcpClient, which can only be set through the constructor.
 */
using System;
using System.Net.Sockets;

namespace Elleza.IXRORIO.Service.DXCommon.Communications.TCP
{
    public class TcpClientArgs : EventArgs
    {
        public TcpClient Client { get; private set; }
        public TcpClientArgs(TcpClient p_client)
        {
            Client = p_client;
        }
    }
}
