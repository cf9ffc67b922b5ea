using log4net;
using Elleza.DX.Common.Dornier;
using Elleza.DX.Common.Dornier.Communication;
using Elleza.DX.Common.Dornier.Helpers;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXCommon.Communications.TCP;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Elleza.DX.Common.Communications.TCP
{
    /// <summary>
    /// Accepts loom connections on one port, reassembles length-prefixed messages per connection
    /// and raises MessageReady once for each complete message.
    /// </summary>
    public class TCPAsyncServer : ITCPServer
    {
        public event EventHandler<TcpMessageArgs> MessageReady;

        public event EventHandler<TcpClientArgs> ClientAdded;
        public event EventHandler<TcpClientArgs> ClientRemoved;
        
        /// <summary>
        /// Milliseconds StopListening waits for the listen thread to exit before aborting it.
        /// </summary>
        public const int JOIN_TIMEOUT = 2000; // 2 seconds

        private Thread m_tListen;
        private readonly ITCPStateFactory m_stateFactory;
        private EllezaTCPListener m_oListener;
        private SupportedProtocol m_protocol;
        private bool m_changeEndian;

        /// <summary>
        /// Accept callbacks and StopListening touch this list from different threads with no lock.
        /// </summary>
        private List<TcpClient> m_lstExisitingClients = new List<TcpClient>();

        public int Port { get; set; }

        public IEnumerable<TcpClient> Clients
        {
            get
            {
                return m_lstExisitingClients;
            }
        }

        public ManualResetEvent m_evtStop = new ManualResetEvent(false);
        public ManualResetEvent m_evtSocketAvailable = new ManualResetEvent(false);


        public TCPAsyncServer(int p_port, ITCPStateFactory p_stateFactory, bool p_changeEndian, SupportedProtocol p_protocol)
        {
            m_stateFactory = p_stateFactory ?? throw new ArgumentNullException("p_stateFactory");
            Port = p_port;
            m_changeEndian = p_changeEndian;
            m_protocol = p_protocol;
        }

        /// <summary>
        /// Raises ClientRemoved and closes each client before signalling the listen thread, then
        /// clears the list. Calling it when nothing is running is harmless, so StartListening uses
        /// it to reset.
        /// </summary>
        public void StopListening()
        {
            foreach (TcpClient oClient in m_lstExisitingClients)
            {
                if (oClient != null)
                {
                    try
                    {
                        OnClientRemoved(oClient);
                        oClient.Close();
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Debug(ex.StackTrace);
                    }
                }
            }

            if (m_evtStop != null)
            {
                m_evtStop.Set();
            }
            if (m_tListen != null)
            {
                // If the thread does not exit within JOIN_TIMEOUT it is aborted, and any failure
                // of the abort is ignored.
                if (!m_tListen.Join(JOIN_TIMEOUT))
                {
                    try
                    {
                        m_tListen.Abort();
                    }
                    catch { }
                }

                m_tListen = null;
            }
            m_lstExisitingClients.Clear();
        }

        public bool StartListening()
        {
            // Stops any earlier listen thread and clients first, so at most one listen thread
            // owned by this instance is running.
            StopListening();
            try
            {
                m_tListen = new Thread(listenForClients);
                m_tListen.IsBackground = true;

                // The stop event must be reset before the thread starts, otherwise the wait in the
                // loop would return at once and the thread would exit.
                if (m_evtStop != null)
                {
                    m_evtStop.Reset();
                }

                m_tListen.Start();
                return true;
            }
            catch (Exception ex)
            {
                DXLogger.Error(ex.Message);
                return false;
            }
        }

        public bool IsListening()
        {
            if (m_oListener == null)
                return false;

            return m_oListener.IsActive;
        }

        private void listenForClients()
        {
            // Binds on every local interface. If Start fails here, the loop tries Start again on
            // each pass.
            m_oListener = new EllezaTCPListener(IPAddress.Any, Port);

            try
            {
                m_oListener.Start();
            }
            catch (Exception e)
            {
                DXLogger.Error(e.Message);
            }

            WaitHandle[] handles = new WaitHandle[]
            {
                m_evtStop,
                m_evtSocketAvailable
            };
            // Each pass posts one accept and then blocks until the accept callback sets
            // m_evtSocketAvailable (index 1) or StopListening sets m_evtStop (index 0). A return
            // of 0 ends the loop.
            do
            {
                // Reset before posting the accept so that a signal left over from the previous
                // accept does not start a second accept at once.
                m_evtSocketAvailable.Reset();
                try
                {
                    if (m_oListener != null && !m_oListener.IsActive)
                    {
                        m_oListener.Start();
                    }
                    m_oListener.BeginAcceptTcpClient(new AsyncCallback(tcpAcceptClientCallback), m_oListener);
                }
                catch (ObjectDisposedException e)
                {
                    DXLogger.Error(e.Message);
                    // Set so the loop posts the accept again instead of waiting for a callback
                    // that will never come.
                    m_evtSocketAvailable.Set();
                }
                catch (SocketException e)
                {
                    DXLogger.Error(e.Message);
                    m_evtSocketAvailable.Set();
                }
                catch (Exception e)
                {
                    // Other exceptions do not set the event, so the loop waits until the stop
                    // event or a later signal.
                    DXLogger.Error(e.Message);
                }
            } while (0 != WaitHandle.WaitAny(handles));

            m_oListener.Stop();
        }

        /// <summary>
        /// Runs on a thread-pool thread for each accepted connection. It always signals
        /// m_evtSocketAvailable so the listen loop can post the next accept.
        /// </summary>
        private void tcpAcceptClientCallback(IAsyncResult p_ar)
        {
            var tcpListener = p_ar.AsyncState as TcpListener;
            TcpClient client = null;

            try
            {
                client = tcpListener.EndAcceptTcpClient(p_ar);
                if (client != null)
                {
                    var endpoint = client.Client.RemoteEndPoint as IPEndPoint;
                    if (endpoint != null)
                    {
                        DXLogger.Debug(string.Format("Client connection established for client {0} on ephemeral port {1} ",
                            endpoint.Address, endpoint.Port));
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // This typically occurs when the server is shut down when waiting for a client to connect
                m_evtSocketAvailable.Set();
                return;
            }
            catch (SocketException e)
            {
                DXLogger.Error(e.Message);
                m_evtSocketAvailable.Set();
                return;
            }
            // Signalled before the client is registered, so the next accept can start while this
            // connection is still being set up.
            m_evtSocketAvailable.Set();

            addClient(client);

            // Retrieve the NetworkStream that we will use for writing and reading
            NetworkStream networkStream = client.GetStream();

            // Create and initialize our state object
            ITCPState state = m_stateFactory.CreateTCPState(m_protocol, m_changeEndian);
            // Every connection gets its own state object from the factory, so reassembly progress
            // is never shared between clients.
            state.Stream = networkStream;
            state.Buffer = new byte[state.BufferSize];
            state.Client = client;

            // Begin reading from the NetworkStream
            processBeginRead(state, networkStream);
        }

        /// <summary>
        /// Drops and closes clients that are no longer connected before adding the new one, so the
        /// list only grows with live connections.
        /// </summary>
        private void addClient(TcpClient p_client)
        {
            for (int jj = m_lstExisitingClients.Count - 1; jj >= 0; jj--)
            {
                TcpClient existingClient = m_lstExisitingClients[jj];
                if (!existingClient.Connected)
                {
                    try
                    {
                        existingClient.Close();
                    }
                    catch (Exception e)
                    {
                        DXLogger.Error(e.Message);
                    }
                    m_lstExisitingClients.RemoveAt(jj);
                }
            }
            m_lstExisitingClients.Add(p_client);

            OnClientAdded(p_client);
        }

        /// <summary>
        /// Posts one asynchronous read into the state buffer. If the stream is null it falls back
        /// to the state's stream.
        /// </summary>
        private void processBeginRead(ITCPState p_oState, NetworkStream p_oStream = null)
        {
            bool bKillTheState = false;
            if (p_oStream == null)
            {
                p_oStream = p_oState.Stream;
            }
            string sMsg = "Beginning to read from the TCP connection: ";
            try
            {
                if (p_oStream.CanRead)
                {
                    p_oStream.BeginRead(p_oState.Buffer, 0, p_oState.BufferSize, StreamAcceptReadCallback, p_oState);
                }
                // Set only after BeginRead returns without throwing. Any exception skips it, and
                // the stream is then closed below.
                bKillTheState = true;
            }
            catch (ArgumentNullException)
            {
                DXLogger.Error(sMsg + "Buffer is null. Nothing to read.");
            }
            catch (System.IO.IOException e)
            {
                DXLogger.Error(sMsg + "The TCP server socket was closed unexpectedly.");
                if (e.InnerException is SocketException)
                {
                    var socketException = e.InnerException as SocketException;
                    DXLogger.Debug(
                        string.Format("{0}Socket error: Code={1}; Message={2}.",
                            sMsg, socketException.ErrorCode, socketException.Message));
                }
            }
            catch (ObjectDisposedException)
            {
                DXLogger.Error(sMsg + "The TCP server socket was disposed unexpectedly. Cannot read.");
            }
            catch (Exception e)
            {
                DXLogger.Error(sMsg + "An error occured: " + e.Message + ".");
            }
            if (!bKillTheState && p_oStream != null)
            {
                // If nothing went wrong, we won't close the client until
                // the transmission is complete. This is handled in the callback.
                // Otherwise..
                p_oStream.Close();
            }
        }

        // Point-of-entry to the callback is from processBeginRead.
        public void StreamAcceptReadCallback(IAsyncResult p_ar)
        {
            ITCPState oState = p_ar.AsyncState as ITCPState;
            int nBytesRead = 0;
            try
            {
                nBytesRead = oState.Stream.EndRead(p_ar);
            }
            catch (ObjectDisposedException)
            {
                // Catch when client  disconect and process was stil active
                return;
            }
            catch (System.IO.IOException e)
            {
                DXLogger.Error(e.Message);
                return;
            }
            catch (ArgumentException e)
            {
                DXLogger.Error(e.Message);
                return;
            }

            if (nBytesRead > 0)
            {
                // Client sent us a message.
                try
                {
                    // A parse failure, such as a ProtocolViolationException from readCompleted, is
                    // logged only. Reading continues on the same connection.
                    DataReceived(oState, nBytesRead);
                }
                catch (Exception e)
                {
                    DXLogger.Error(e.Message);
                }

                // If nothing goes wrong, continue reading from the client!
                processBeginRead(oState);
            }
            else
            {
                // If nBytesRead == 0, the client disconnected gracefully: its settings go with it.
                // A handler's failure (a reset socket has no remote end point) is logged, as in
                // StopListening, rather than ending the process from this pool thread.
                try
                {
                    OnClientRemoved(oState.Client);
                }
                catch (Exception ex)
                {
                    DXLogger.Debug(ex.StackTrace);
                }
                oState.Stream.Close();
            }
        }

        /// <summary>
        /// Empty messages are never raised. A handler may set ImmediateResponse, which is then
        /// written synchronously on the same stream.
        /// </summary>
        protected virtual void OnMessageReady(byte[] p_buf, EndPoint p_remoteAddress, ITCPState p_state)
        {
            if (p_buf == null || p_buf.Length < 1)
            {
                return;
            }

            var messageArgs = new TcpMessageArgs(p_buf, p_remoteAddress);

            EventHandler<TcpMessageArgs> handler = MessageReady;
            handler?.Invoke(this, messageArgs);

            if (messageArgs != null && messageArgs.HasResponse && p_state != null && p_state.CanWrite == true)
            {
                p_state.Stream.Write(messageArgs.ImmediateResponse, 0, messageArgs.ImmediateResponse.Length);
            }
        }

        protected virtual void OnClientAdded(TcpClient p_client)
        {
            var oArgs = new TcpClientArgs(p_client);
            EventHandler<TcpClientArgs> oHandler = ClientAdded;
            oHandler?.Invoke(this, oArgs);
        }

        protected virtual void OnClientRemoved(TcpClient p_client)
        {
            var oArgs = new TcpClientArgs(p_client);
            EventHandler<TcpClientArgs> oHandler = ClientRemoved;
            oHandler?.Invoke(this, oArgs);
        }

        // Point-of-entry to DataReceived is from StreamAcceptReadCallback.
        public void DataReceived(ITCPState p_state, int p_nNumberOfBytesRead)
        {
            // i = number of bytes left to process from StreamAcceptReadCallback read.
            int i = 0;
            p_state.BytesProcessed = 0;
            // The loop ends when all bytes are used: every message in this read is raised in turn,
            // and one cut off at its end is completed by the next read.
            while (i != p_nNumberOfBytesRead)
            {
                int bytesLeft = p_nNumberOfBytesRead - i;
                if (null != p_state.BufData)
                {
                    // This '1st' read on the stream was not long enough to create a message.
                    // Read in the rest of the first block of data, fire any event needed by 
                    // the listeners, and clear the TCPState object so we can re-use it again.
                    int nCount = Math.Min(p_state.BufData.Length - p_state.BytesReceived, bytesLeft);

                    // Copy the bytes from state.Buffer, starting at offset i, length
                    // count, to state.BufData starting at offset state.BytesRead.
                    Array.Copy(p_state.Buffer, i, p_state.BufData, p_state.BytesReceived, nCount);

                    // Point i to the byte after the last byte transfered in the prior source buffer (state.Buffer);
                    i += nCount;

                    // Notify readCompleted that nCount bytes were read into state.BufData; readCompleted will adjust p_state.BytesReceived.
                    readCompleted(p_state, nCount);
                }
                else
                {
                    // If first message then BufData is will be null so we will come here.
                    // Read in the message length,
                    // create the data part of the buffer,
                    // and then copy the rest of the buffer down
                    System.Diagnostics.Debug.Assert(null == p_state.BufData, "Only valid if BufData is null");
                    // Takes only as many bytes as are still missing from the length prefix,
                    // counted from MessageLengthBufStartIndex.
                    int nCount = Math.Min(p_state.MessageLengthBufStartIndex + p_state.MessageLengthBuf.Length - p_state.BytesReceived, bytesLeft);
                    // The length bytes are taken from where this message starts in the read, also
                    // when a read ends inside them.
                    Array.Copy(p_state.Buffer, i, p_state.MessageLengthBuf, p_state.BytesReceived, nCount);
                    i += nCount;
                    // Notify readCompleted that nCount bytes were transfered to our state.MessageLengthBuf.
                    readCompleted(p_state, nCount);

                    // Note p_state.BufData will be null until readCompleted is called.
                    if (null != p_state.BufData)
                    {
                        // The message handed on is the whole frame, its length bytes included.
                        Array.Copy(p_state.MessageLengthBuf, 0, p_state.BufData, p_state.MessageLengthBufStartIndex, p_state.MessageLengthBuf.Length);
                        p_state.BytesReceived = p_state.MessageLengthBufStartIndex + p_state.MessageLengthBuf.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Adds p_nCount to BytesReceived. A full length prefix allocates the body buffer; a full
        /// body raises the message and clears the state for the next message.
        /// </summary>
        private void readCompleted(ITCPState p_oState, int p_nCount)
        {
            p_oState.BytesReceived += p_nCount;
            if (null == p_oState.BufData)
            {
                // We do not have a message yet (in which case p_oState.BufData will be null).
                // We first want to fill up the message length buffer (p_oState.MessageLengthBuf).
                // Once the message length buffer is filled,
                //    we then know how long the actual message will be,
                //    and so can allocate the message data buffer (p_oState.BufData).
                if (p_oState.BytesReceived == p_oState.MessageLengthBuf.Length + p_oState.MessageLengthBufStartIndex)
                {
                    // The prefix bytes are reordered as the state decides before being read as a
                    // 32-bit integer in the machine's byte order.
                    p_oState.EndianizeMessageLengthBuffer();
                    int messageLen = BitConverter.ToInt32(p_oState.MessageLengthBuf, 0);
                    if (messageLen < 0)
                    {
                        throw new ProtocolViolationException("Message length is less than zero");
                    }
                    // The declared length is capped by BufferSize, but only when BufferSize is
                    // positive.
                    if (p_oState.BufferSize > 0 && messageLen > p_oState.BufferSize)
                    {
                        throw new ProtocolViolationException("Message length " + messageLen.ToString(System.Globalization.CultureInfo.InvariantCulture) + " is larger than maximum message size " + p_oState.BufferSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    // A zero length allocates no body. BufData stays null, so the next bytes are
                    // read as a new length prefix.
                    if (0 == messageLen)
                    {
                        p_oState.BytesReceived = 0;
                    }
                    else
                    {
                        p_oState.BufData = new Byte[messageLen];
                        p_oState.BytesReceived = 0;
                    }
                }
            }
            else if (p_oState.BytesReceived == p_oState.BufData.Length)
            {
                // We are currently reading a message,
                // and the number of bytes read is equal to the total length of the message.
                // This means we are at the end of the message, and can create it!
                EndPoint remoteEndpoint = GetRemoteEndpoint(p_oState);
                OnMessageReady(p_oState.BufData, remoteEndpoint, p_oState);
                p_oState.BytesProcessed = p_oState.BytesReceived;
                p_oState.BufData = null;
                p_oState.BytesReceived = 0;
            }
        }

        /// <summary>
        /// p_ipAndPortBuf must match GetAddressAndPortBytes of a client's endpoint. Only connected
        /// clients with that exact endpoint are written to.
        /// </summary>
        public void UnsolicitedSendToClient(byte[] p_ipAndPortBuf, byte[] p_msg)
        {
            if (m_lstExisitingClients == null || m_lstExisitingClients.Count < 1)
            {
                DXLogger.Debug("NO CLIENTS REGISTERED TO SEND A MESSAGE TO!");
                return;
            }

            foreach (TcpClient client in m_lstExisitingClients)
            {
                if (client.Connected)
                {
                    IPEndPoint clientEndpoint = client.Client.RemoteEndPoint as IPEndPoint;
                    if (clientEndpoint != null && clientEndpoint.GetAddressAndPortBytes().SequenceEqual(p_ipAndPortBuf))
                    {
                        NetworkStream networkStream = client.GetStream();
                        if (networkStream.CanWrite)
                        {
                            bool bKillTheState = false;
                            bool bDisposeState = false;
                            string sMsg = "Attempted to write to the TCP connection: ";
                            try
                            {
                                networkStream.Write(p_msg, 0, (p_msg != null ? p_msg.Length : 0));
                            }
                            catch (ArgumentNullException)
                            {
                                DXLogger.Error(sMsg + "Buffer is null. Nothing to write.");
                            }
                            catch (System.IO.IOException e)
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("The TCP server socket was closed unexpectedly.");
                                if (e.InnerException is SocketException)
                                {
                                    var socketException = e.InnerException as SocketException;
                                    sb.Append(string.Format(" Socket error: Code={0}; Message={1}.", socketException.ErrorCode, socketException.Message));
                                }
                                DXLogger.Error(string.Format("{0}{1}", sMsg, sb));
                                bKillTheState = true;
                            }
                            catch (ObjectDisposedException)
                            {
                                DXLogger.Error(sMsg + "The TCP server socket was disposed unexpectedly. Cannot write.");
                                bKillTheState = true;
                                bDisposeState = true;
                            }
                            catch (Exception e)
                            {
                                DXLogger.Error(sMsg + "An error occured: " + e.Message + ".");
                                // Any other failure is logged and thrown again to the caller.
                                throw e;
                            }

                            if (bKillTheState == true)
                            {
                                OnClientRemoved(client);
                                // After ObjectDisposedException the socket is already disposed, so
                                // only ClientRemoved is raised and no disconnect is attempted.
                                if (!bDisposeState)
                                {
                                    client?.Client?.Disconnect(false);

                                    if (networkStream != null)
                                        networkStream.Close();

                                    networkStream?.Dispose();
                                }
                            }
                        }
                        else
                        {
                            // Drops the last 4 bytes of the buffer and builds the address for the
                            // log message from what remains.
                            var ipAddLittleEndian = new IPAddress(p_ipAndPortBuf.Take(p_ipAndPortBuf.Length - 4).ToArray());

                            DXLogger.Debug(string.Format("You cannot write to this network stream for {0}", ipAddLittleEndian));
                        }
                    }
                }
            }
        }

        public EndPoint GetRemoteEndpoint(ITCPState p_state)
        {
            if (p_state == null || p_state.Client == null || p_state.Client.Client == null)
                return null;

            return p_state.Client.Client.RemoteEndPoint;
        }
    }
}
