/*
 * Manages Dornier sockets: creating them, starting and stopping, sending a byte request to an IP
 * address given as a string, and raising MessageReceived with IDornierMessage data.
 */
using System;
using System.Net.Sockets;

namespace Elleza.DX.Common.Dornier.Communication
{
    public interface IDornierServerManager
    {
        /// <summary>
        /// Event for handling received messages.
        /// </summary>
        event EventHandler<IDornierMessage> MessageReceived;

        bool Start();

        void Stop();

        bool CreateSockets();

        void Request(string p_ipAddress, byte[] p_message);
    }
}
