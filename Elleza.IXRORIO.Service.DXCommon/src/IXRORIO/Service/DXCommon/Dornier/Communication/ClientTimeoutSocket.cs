/*
 * Opens an IPv4 TcpClient with a connect timeout. The connect method starts BeginConnect, then
 * blocks on two ManualResetEvents until connectCallback signals success or failure, or until the
 * timeout passes. The callback gets the client, both events and an error slot through a
 * CTcpAsyncObject, and the waiting thread reads the error back from that object. Because both
 * events are instance fields shared by every call, calls on one instance must not overlap.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXCommon.Dornier.Communication
{
    internal class ClientTimeoutSocket
    {
        /// <summary>
        /// Both constructors fall back to this value when no timeout is given, so the 30000 initial
        /// value of m_nTimeoutMilliSeconds is always replaced.
        /// </summary>
        public const int DEFAULT_TIMEOUT = 2000;
        /// <summary>
        /// Every client this class creates is built for the InterNetwork (IPv4) family.
        /// </summary>
        AddressFamily ADDRESS_KIND = AddressFamily.InterNetwork;

#region Properties
        public string HostName { get; set; }
        public int Port { get; set; }
        public int Timeout
        {
            get
            {
                return m_nTimeoutMilliSeconds;
            }

            set
            {
                // Values below -1 are clamped to -1, which WaitHandle.WaitAny treats as waiting
                // forever. A value of 0 makes the wait return at once.
                m_nTimeoutMilliSeconds = value < -1 ? -1 : value;
            }
        }

#endregion

        public ClientTimeoutSocket(int p_nTimeoutMilliseconds = DEFAULT_TIMEOUT)
        {
            this.Timeout = p_nTimeoutMilliseconds;
        }

        public ClientTimeoutSocket(string p_sHostName, int p_nPort, int p_nTimeoutMilliseconds = DEFAULT_TIMEOUT)
        {
            this.HostName = p_sHostName;
            this.Port = p_nPort;

            this.Timeout = p_nTimeoutMilliseconds;
        }

#region Public Members
        public TcpClient Connect()
        {
            return connect(HostName, Port, Timeout);
        }

        public TcpClient Connect(string p_sHostName, int p_nPort)
        {
            return connect(p_sHostName, p_nPort, Timeout);
        }

#endregion

#region Private Members
        private ManualResetEvent m_evtConnectionSuccessful = new ManualResetEvent(false);
        private ManualResetEvent m_evtException = new ManualResetEvent(false);

        private int m_nTimeoutMilliSeconds = 30000;

        private TcpClient connect(string p_sHostName, int p_nPort, int p_nTimeoutMilliseconds)
        {
            // Reset due to reused event
            m_evtConnectionSuccessful.Reset();
            m_evtException.Reset();

            Exception ex = null;
            TcpClient client = new TcpClient(ADDRESS_KIND);

            // The ex passed in here is always null; the callback fills Error only on failure.
            CTcpAsyncObject obj = new CTcpAsyncObject(client, m_evtConnectionSuccessful, m_evtException, ex);

            // KeepAlive is set before connecting, so it applies to the connection that connect
            // returns.
            obj.ClientSocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            client.BeginConnect(p_sHostName, p_nPort, new AsyncCallback(this.connectCallback), obj);

            WaitHandle[] waitHandles = new ManualResetEvent[] { m_evtConnectionSuccessful, m_evtException };
            // WaitAny returns 0 when the connected event fires, 1 for the exception event, or
            // WaitTimeout when neither fires in time.
            int nWaitResult = WaitHandle.WaitAny(waitHandles, p_nTimeoutMilliseconds, false);

            if (nWaitResult == WaitHandle.WaitTimeout)
            {
                // Connection timeout: Close connection to be sure..
                if (client != null)
                    client.Close();
                // Closing the client also ends the BeginConnect that is still pending; the message
                // carries the host name and port.
                throw new TimeoutException(string.Format("Timeout connecting {0} on port {1}", p_sHostName, p_nPort));
            }
            else if (nWaitResult == 0)
            {
                // Connection successful..
                return client;
            }
            else
            {
                // Exception in connection -> rethrow..
                throw obj.Error;
            }
        }

        private void connectCallback(IAsyncResult p_oAsyncResult)
        {
            // Runs on a background thread when BeginConnect finishes. Each path ends by setting
            // one of the two events, so the waiting connect call wakes up.
            CTcpAsyncObject obj = (CTcpAsyncObject)p_oAsyncResult.AsyncState;

            try
            {
                if (obj.ClientSocket.Client != null)
                {
                    // EndConnect throws when the connection failed, which sends the failure to the
                    // catch block below.
                    obj.ClientSocket.EndConnect(p_oAsyncResult);
                    obj.ConnectedEvent.Set();
                }
                else
                {
                    throw new NullReferenceException("Client socket null in CClientTimeoutSocket.connectCallback");
                }
            }
            catch (Exception ex)
            {
                obj.Error = ex;
                obj.ExceptionEvent.Set();
            }
        }

        #endregion

        /// <summary>
        /// Async state handed to BeginConnect. The callback writes Error before setting
        /// ExceptionEvent, so connect can read Error once WaitAny returns 1.
        /// </summary>
        private class CTcpAsyncObject
        {
            #region Properties
            public TcpClient ClientSocket { get; set; }

            /// <summary>
            /// Event for connection established
            /// </summary>
            public ManualResetEvent ConnectedEvent { get; set; }

            /// <summary>
            /// Event for exception thrown while connecting..
            /// </summary>
            public ManualResetEvent ExceptionEvent { get; set; }

            /// <summary>
            /// Error returned in exception event
            /// </summary>
            public Exception Error { get; set; }

            #endregion

            /// <summary>
            /// Custom async. state object for tcp async. operations
            /// </summary>
            /// <param name="p_oTcpClient"></param>
            /// <param name="p_evtConnected"></param>
            /// <param name="p_evtException"></param>
            /// <param name="p_ex"></param>
            public CTcpAsyncObject(TcpClient p_oTcpClient, ManualResetEvent p_evtConnected, ManualResetEvent p_evtException, Exception p_ex)
            {
                this.ClientSocket = p_oTcpClient;
                this.ConnectedEvent = p_evtConnected;
                this.ExceptionEvent = p_evtException;
                this.Error = p_ex;
            }
        }
    }
}
