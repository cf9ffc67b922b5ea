/*
 * Keeps one lazily built, process-wide pair of TCP servers, using port 12201 to send requests and
 * port 12200 to receive telegrams. Start creates any missing server and then starts the send
 * server before the receive server; Stop only stops listening, so a later Start reuses the same
 * objects. Buffers raised by the receive server's MessageReady event are parsed by
 * DefaultDornierMessageFactory and passed on through MessageReceived, and Request sends raw bytes
 * to an IP address through the send server.
 */
using System;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXCommon;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class DornierServerManager : IDornierServerManager, IDisposable
    {
        #region Members

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the single instance once, on the first access
        /// to Instance, even when callers arrive concurrently.
        /// </summary>
        private static readonly Lazy<DornierServerManager> m_oInstance = new Lazy<DornierServerManager>(() => { return new DornierServerManager(); });

        private readonly ITCPServerFactory m_serverFactory;
        private readonly IDornierMessageFactory m_messageFactory;
        private ITCPServer m_sendServer;
        private ITCPServer m_receiveServer;
        private bool m_bDisposed;
        /// <summary>
        /// Read once in the constructor, so a configuration change made afterwards does not affect
        /// how received telegrams are parsed here.
        /// </summary>
        private bool m_changeEndian;

        #endregion Members

        #region Events

        public event EventHandler<IDornierMessage> MessageReceived;

        #endregion Events

        #region Properties

        public static DornierServerManager Instance { get { return m_oInstance.Value; } }

        #endregion Properties

        #region Constructor

        private DornierServerManager()
        {
            m_serverFactory = new DefaultTCPServerFactory();
            m_messageFactory = new DefaultDornierMessageFactory();
            m_changeEndian = UserConfiguration.Current.ChangeEndian;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Returns true at once only when both servers exist and are listening; otherwise it
        /// creates any missing servers and starts both. If the send server fails to start, the
        /// receive server is not tried, so a true result means both started.
        /// </summary>
        public bool Start()
        {
            if ((m_sendServer != null && m_sendServer.IsListening()) &&
                (m_receiveServer != null && m_receiveServer.IsListening()))
            {
                return true;
            }
            DXLogger.Debug("Starting server...");
            bool bRetVal = CreateSockets();
            if (!bRetVal)
            {
                DXLogger.Debug("Could not create necessary sockets.");
                return bRetVal;
            }

            bRetVal = m_sendServer.StartListening();
            if (bRetVal)
            {
                bRetVal = m_receiveServer.StartListening();
                if (!bRetVal)
                {
                    DXLogger.Debug("Could not start receive socket.");

                }
            }
            else
            {
                DXLogger.Debug("Could not start send socket.");
            }
            if (bRetVal)
            {
                DXLogger.Debug("Server started successfully.");

            }
            return bRetVal;
        }

        /// <summary>
        /// Creates only the servers that are still null, so the MessageReady handler is attached
        /// once per receive server. If creating the receive server throws after the send server
        /// exists, the send server is kept and the next call creates only the receive server; the
        /// error is logged and false is returned.
        /// </summary>
        public bool CreateSockets()
        {
            try
            {
                if (m_sendServer == null)
                {
                    m_sendServer = m_serverFactory.CreateTCPServer(12201);
                }
                if (m_receiveServer == null)
                {
                    m_receiveServer = m_serverFactory.CreateTCPServer(12200);
                    m_receiveServer.MessageReady += onMessageReady;
                }
                return true;
            }
            catch (Exception e)
            {
                DXLogger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Stops listening but keeps both server objects and the event subscription, unlike
        /// Dispose.
        /// </summary>
        public void Stop()
        {
            if (m_sendServer != null)
            {
                m_sendServer.StopListening();
            }
            if (m_receiveServer != null)
            {
                m_receiveServer.StopListening();
            }
            DXLogger.Debug("Server stopped");
        }

        private void onMessageReady(object sender, TcpMessageArgs e)
        {
            IDornierMessage dornierMessage = m_messageFactory.CreateDornierMessage(e.MessageBuffer, e.RemoteEndpoint, m_changeEndian);
            // ProductionCounterMessage is dropped before the usability check, so it never reaches
            // MessageReceived subscribers; null and unusable messages are dropped too.
            if (dornierMessage is ProductionCounterMessage) { return; }
            if ((dornierMessage != null) && (dornierMessage.IsUsable))
            {
                MessageReceived?.Invoke(this, dornierMessage);
            }
        }

        /// <summary>
        /// Returns without sending only when the send server was never created. The address string
        /// is converted to bytes by IPHelper, and send failures are logged, not thrown.
        /// </summary>
        public void Request(string p_ipAddress, byte[] p_message)
        {
            if (m_sendServer == null)
            {
                DXLogger.Debug("Send server is null");
                return;
            }
            byte[] ipAddress = Helpers.IPHelper.IpAddressToBytes(p_ipAddress);
            sendMessage(new SendMessage(ipAddress, p_message));
        }

        private void sendMessage(SendMessage outgoingMessage)
        {
            try
            {
                if (outgoingMessage != null)
                {
                    m_sendServer.UnsolicitedSendToClient(outgoingMessage.IPAddressBuf, outgoingMessage.Message);
                }
            }
            catch (Exception e)
            {
                DXLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Guarded by m_bDisposed so a second call does nothing; the handler is removed before the
        /// receive server stops, so no further telegrams are forwarded.
        /// </summary>
        protected virtual void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }
            if (p_bDisposing)
            {
                // dispose managed state (managed objects).
                if (m_receiveServer != null)
                {
                    m_receiveServer.MessageReady -= onMessageReady;
                    m_receiveServer.StopListening();
                    m_receiveServer = null;
                }
                if (m_sendServer != null)
                {
                    m_sendServer.StopListening();
                    m_sendServer = null;
                }
            }
            // Note disposing has been done.
            m_bDisposed = true;
        }

        public void Dispose() => Dispose(true);
       
        #endregion Public Methods
    }
}
