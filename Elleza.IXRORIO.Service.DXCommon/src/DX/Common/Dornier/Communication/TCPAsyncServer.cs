/*
 * Accepts TCP connections on a port, splits each connection's byte stream into length-prefixed
 * telegrams and raises MessageReady for each complete one. StartListening runs ListenForClients on
 * a background thread. That thread keeps one asynchronous accept pending at a time and waits on
 * the stop and socket-available events between accepts. Each accepted client is added to a shared
 * list and gets its own state object, whose read callback re-arms itself. DataReceived and
 * readCompleted move bytes from that state's buffer first into the length field, then into the
 * message body. StopListening closes the tracked clients and ends the thread, and
 * UnsolicitedSendToClient writes to tracked clients chosen by IP address.
 */
using Elleza.DX.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class TCPAsyncServer : ITCPServer
    {
        /// <summary>
        /// Raised from inside the asynchronous read callbacks, once for each complete telegram with
        /// a non-empty body.
        /// </summary>
        public event EventHandler<TcpMessageArgs> MessageReady;

        /// <summary>
        /// Milliseconds StopListening waits for the listener thread before it aborts the thread.
        /// </summary>
        public const int JOIN_TIMEOUT = 2000;
        private Thread m_tListen;
        private Int32 m_nPort;
        /// <summary>
        /// Set by StopListening to end the listen loop, where it is index 0 of the WaitAny handles.
        /// StartListening resets it before starting a new thread, because its own StopListening
        /// call has just set it.
        /// </summary>
        public ManualResetEvent m_evtStop = new ManualResetEvent(false);
        /// <summary>
        /// Signals that the pending accept has finished or failed, so ListenForClients may post the
        /// next one. It is reset at the top of each loop pass.
        /// </summary>
        public ManualResetEvent m_evtSocketAvailable = new ManualResetEvent(false);

        /// <summary>
        /// Holds the accepted clients and is used by the accept callback, StopListening and
        /// UnsolicitedSendToClient. Disconnected entries are pruned only when a new client is
        /// added, or all at once in StopListening.
        /// </summary>
        private List<TcpClient> m_lstExisitingClients = new List<TcpClient>();
        private EllezaTCPListener m_oListener = null;

        /// <summary>
        /// Passed unchanged to the state factory for each accepted client.
        /// </summary>
        private bool m_changeEndian = false;

        private readonly ITCPStateFactory m_stateFactory = null;

        public TCPAsyncServer(int p_port, ITCPStateFactory p_stateFactory, bool p_changeEndian)
        {
            if (p_stateFactory == null)
                throw new ArgumentNullException("p_stateFactory");

            m_stateFactory = p_stateFactory;
            this.m_nPort = p_port;
            m_changeEndian = p_changeEndian;
        }

        public int Port
        {
            get { return m_nPort; }
            // A new port only takes effect when ListenForClients next creates its listener, that
            // is after StartListening.
            set { m_nPort = value; }
        }

        /// <summary>  
        /// Stops the thread if it's running.  
        /// </summary> 
        public void StopListening()
        {
            // Clients are closed first. A close that throws is only logged, so the remaining
            // clients still get closed.
            foreach (TcpClient client in m_lstExisitingClients)
            {
                if (client != null)
                {
                    try
                    {
                        client.Close();
                    }
                    catch (Exception e)
                    {
                        DXLogger.Debug(e.StackTrace, "legacyscx_139_");
                    }
                }
            }

            if (m_evtStop != null)
            {
                // Wakes the WaitAny in ListenForClients with index 0, which ends its loop and
                // stops the listener.
                m_evtStop.Set();
            }

            if (m_tListen != null)
            {
                // Any exception from Abort is swallowed, so stopping always runs through to
                // clearing the list.
                if (!m_tListen.Join(JOIN_TIMEOUT))  // wait up to two seconds
                {
                    // still running...abort!
                    try
                    {
                        m_tListen.Abort();
                    }
                    catch
                    {
                    }
                }
                m_tListen = null;
            }
            m_lstExisitingClients.Clear();
        } // StopListening()  

        /// <summary>  
        /// Invokes a thread - with method ListenForClients,   
        /// which listens to connecting clients.  
        /// </summary> 
        public bool StartListening()
        {
            // Stopping first leaves at most one listener thread. It also sets m_evtStop, which is
            // why the event is reset before the new thread starts.
            StopListening();

            try
            { 
                m_tListen = new Thread(new ThreadStart(ListenForClients));
                // A background thread does not keep the process alive on exit.
                m_tListen.IsBackground = true;
                if (m_evtStop != null)
                {
                    m_evtStop.Reset();
                }
                m_tListen.Start();

                return true;
            }
            catch (Exception e)
            {
                DXLogger.Error(e.Message, "legacyscx_143_");

                return false;
            }
        } // StartListening()   

        public bool IsListening()
        {
            // False until the listener thread has created its listener. After that it reports the
            // listener's IsActive, because the reference is kept after Stop.
            if (m_oListener == null)
            {
                return false;
            }

            return this.m_oListener.IsActive;
        }

        /// <summary>  
        /// Listens to connections, when accepts one - handles in  
        /// tcpAcceptClientCallback, continues to listen.  
        /// </summary>  
        private void ListenForClients()
        {
            // Binds to all local addresses. A failed Start is only logged, and the loop below
            // retries Start on each pass while the listener is inactive.
            m_oListener = new EllezaTCPListener(IPAddress.Any, this.m_nPort);

            try
            {
                m_oListener.Start();
            }
            catch (Exception e)
            {
                DXLogger.Error(e.Message, "legacyscx_144_");
            }

            // WaitAny returning 0 means the stop event fired and ends the loop. Index 1 means the
            // last accept finished and another must be posted.
            WaitHandle[] waitHandles = new WaitHandle[] { m_evtStop, m_evtSocketAvailable };

            do
            {
                // Reset happens before BeginAcceptTcpClient, so the callback's Set, even one that
                // completes at once, is what releases the next WaitAny.
                m_evtSocketAvailable.Reset();
                try
                {
                    if (m_oListener != null && !m_oListener.IsActive)
                    {
                        m_oListener.Start();
                    }

                    m_oListener.BeginAcceptTcpClient(
                        new AsyncCallback(tcpAcceptClientCallback),
                        (object)m_oListener);
                }
                catch (ObjectDisposedException e)
                {
                    DXLogger.Error(e.Message, "legacyscx_145_");
                    // this can happen when we abort the tread
                    m_evtSocketAvailable.Set();
                }
                catch (SocketException e)
                {
                    DXLogger.Error(e.Message, "legacyscx_146_");
                    // Setting the event makes the loop retry right away instead of waiting on an
                    // accept that was never posted. Other exceptions don't set it, so the loop
                    // then waits for the stop event.
                    m_evtSocketAvailable.Set();
                }
                catch (Exception e)
                {
                    DXLogger.Error(e.Message, "legacyscx_147_");
                }
            } while (WaitHandle.WaitAny(waitHandles) != 0);

            // Stopping the listener completes any pending accept with an error, which
            // tcpAcceptClientCallback handles by returning.
            m_oListener.Stop();
        } // ListenForClients()  

        private void tcpAcceptClientCallback(IAsyncResult p_ar)
        {
            TcpListener listener = p_ar.AsyncState as TcpListener;

            TcpClient oNewClient = null;
            try
            {
                oNewClient = listener.EndAcceptTcpClient(p_ar);
            }
            catch (ObjectDisposedException)
            {
                // Every outcome sets m_evtSocketAvailable so the listen loop posts the next
                // accept. After a failure no client is added.
                m_evtSocketAvailable.Set();
                // this can happen when we abort the tread
                return;
            }
            catch (SocketException e)
            {
                DXLogger.Error(e.Message, "legacyscx_148_");
                m_evtSocketAvailable.Set();
                return;
            }
            m_evtSocketAvailable.Set();

            // The client is tracked before its read starts, so StopListening and
            // UnsolicitedSendToClient can reach it even if setting up the read fails.
            this.addClient(oNewClient);

            try
            {
                NetworkStream stream = oNewClient.GetStream();

                // Each connection gets its own state, so the partial telegrams of different
                // clients never mix. The buffer is sized by BufferSize, which also caps the
                // message length in readCompleted.
                ITCPState state = m_stateFactory.CreateTCPState(SupportedProtocol.Dornier, m_changeEndian);
                state.Stream = stream;
                state.Buffer = new byte[state.BufferSize];
                state.Client = oNewClient;

                if (stream.CanRead)
                {
                    // Starts the read chain that StreamAcceptReadCallback continues.
                    stream.BeginRead(state.Buffer, 0, state.Buffer.Length,
                        new AsyncCallback(this.StreamAcceptReadCallback), state);
                }
            }
            catch (Exception e)
            {
                DXLogger.Error(e.Message, "legacyscx_148_");
            }
        }

        private void addClient(TcpClient p_client)
        {
            // Walks backwards so RemoveAt doesn't shift entries not yet checked. Connected
            // reflects the socket's last operation, so a peer that hung up may stay listed until
            // I/O on it fails.
            for (int i = m_lstExisitingClients.Count - 1; i >= 0; i--)
            {
                if (!m_lstExisitingClients[i].Connected)
                {
                    try
                    {
                        m_lstExisitingClients[i].Close();
                    }
                    catch (Exception e)
                    {
                        DXLogger.Error(e.Message, "legacyscx_149_");
                    }

                    m_lstExisitingClients.RemoveAt(i);
                }
            }

            m_lstExisitingClients.Add(p_client);
        }

        /// <summary> 
        /// Accepts incoming bytes, hands them to DataReceived and continues reading. 
        /// </summary> 
        /// <param name="p_ar"> 
        /// Result of an asynchronous operation. 
        /// </param> 
        public void StreamAcceptReadCallback(IAsyncResult p_ar)
        {
            ITCPState state = p_ar.AsyncState as ITCPState;

            int nBytesRead = 0;
            // reads the bytes received and returns the number of bytes read
            try
            {
                // Each caught exception returns without a new BeginRead, which ends reading on
                // this connection.
                nBytesRead = state.Stream.EndRead(p_ar);
            }
            catch (ObjectDisposedException)
            {
                // this can happen if the readcallback gets canceled
                // 'Cannot access a disposed object.'
                return;
            }
            catch (System.IO.IOException e)
            {
                // stream has been closed
                DXLogger.Error(e.Message, "legacyscx_150_");
                return;
            }
            catch (ArgumentException e)
            {
                DXLogger.Error(e.Message, "legacyscx_152_");
                return;
            }

            if (nBytesRead > 0)
            {
                // something was read
                try
                {
                    // Parse errors, such as the ProtocolViolationException from readCompleted, are
                    // logged and reading continues with the same state.
                    this.DataReceived(state, nBytesRead);
                }
                catch (Exception e)
                {
                    DXLogger.Error(e.Message, "legacyscx_154_");
                }

                if (state.Stream.CanRead)
                {
                    state.Stream.BeginRead(state.Buffer, 0, state.BufferSize,
                        new AsyncCallback(this.StreamAcceptReadCallback), state);
                }
            }
            else
            {
                // they hung up the client
                state.Stream.Close();
            } // end else we read 0 bytes
        } // end StreamAcceptReadCallback()

        /*
         * notify any observers we readyed a message s.t. some one overwrite the method as needed 
         */
        protected virtual void OnMessageReady(byte[] p_buf, EndPoint p_remoteAddress)
        {
            // Nothing is raised for a null or empty body.
            if (p_buf == null || p_buf.Length < 1)
                return;

            // Reads the delegate once, so a handler removed on another thread between the check
            // and the call can't cause a NullReferenceException.
            var messageReady = Volatile.Read(ref MessageReady);
            messageReady?.Invoke(this, new TcpMessageArgs(p_buf, p_remoteAddress));
        }

        /// <summary>
        /// Consumes the first p_nNumberOfBytesRead bytes of p_state.Buffer in two phases: a header
        /// phase (BufData null) that gathers the length field, and a body phase that fills BufData.
        /// Partial telegrams carry over to the next call through BytesReceived and BufData. Example
        /// with MessageLengthBufStartIndex 4, a 4-byte length field and a 20-byte read holding one
        /// telegram of length 20: the header pass takes 8 bytes, the length decodes to 20, i
        /// rewinds to 0, and the body pass copies all 20 bytes and raises MessageReady.
        /// </summary>
        public void DataReceived(ITCPState p_state, int p_nNumberOfBytesRead)
        {

            // loop until all bytes read
            int i = 0;
            int firstMsgLength = 0;
            // BytesProcessed becomes non-zero only when readCompleted finishes a message; the
            // loop runs until every byte of this read is consumed.
            p_state.BytesProcessed = 0; // reset byte counter s.t. we "can read" eventually.
            while (i != p_nNumberOfBytesRead)
            {
                int nRemainingBytes = p_nNumberOfBytesRead - i;
                if (p_state.BufData != null)
                {
                    // Copies no more than the message still needs, leaving later bytes for the
                    // next loop pass.
                    int nBytes =
                        Math.Min(p_state.BufData.Length - p_state.BytesReceived, nRemainingBytes);

                    Array.Copy(p_state.Buffer, i,
                        p_state.BufData, p_state.BytesReceived, nBytes);

                    i += nBytes;

                    this.readCompleted(p_state, nBytes);
                }
                else
                {
                    // Takes just enough bytes to reach the end of the length field. nSkip counts
                    // the header bytes before that field that are not yet received; they are
                    // skipped, not copied.
                    int nBytes = Math.Min(
                        p_state.MessageLengthBufStartIndex + p_state.MessageLengthBuf.Length - p_state.BytesReceived,
                        nRemainingBytes);
                    int nSkip = Math.Max(0, p_state.MessageLengthBufStartIndex - p_state.BytesReceived);
                    // Where the telegram starts in this read; negative when it started in an earlier read.
                    int nMessageStart = i - p_state.BytesReceived;

                    if (nBytes > nSkip)
                    {
                        // The destination is the position inside the length field. With the same
                        // layout, a first read of 6 bytes copies its bytes 4 and 5 into
                        // MessageLengthBuf[0..1] and leaves BytesReceived at 6. The next read has
                        // nBytes 2 and nSkip 0, and copies its bytes 0 and 1 into
                        // MessageLengthBuf[2..3].
                        Array.Copy(p_state.Buffer, i + nSkip, p_state.MessageLengthBuf,
                            p_state.BytesReceived + nSkip - p_state.MessageLengthBufStartIndex, nBytes - nSkip);
                    }
                    i += nBytes;
                    
                    this.readCompleted(p_state, nBytes);

                    if (p_state.BufData != null)
                    {
                        firstMsgLength = p_state.BufData.Length;
                        // The length counts the whole telegram, header included, so the copy starts
                        // again where the telegram starts; bytes of it from an earlier read stay 0.
                        i = Math.Max(nMessageStart, 0);
                        // Continuing the split example, nMessageStart is -6, so i becomes 0 and
                        // BytesReceived 6. The body copy then starts at BufData[6] with this
                        // read's first byte, and BufData[0..5] stay zero.
                        p_state.BytesReceived = Math.Max(-nMessageStart, 0);
                    }
                }
            }

            // Reached when the loop stops with unconsumed bytes; the whole buffer is dumped to the
            // debug log.
            if (i != p_nNumberOfBytesRead)
            {
                string sBuffer = "";
                foreach (byte b in p_state.Buffer)
                {
                    sBuffer += " " + b;
                }
                DXLogger.Debug($"TCPAsyncServer.DataRecieved: Hacked! Jumped out of while loop with i = {i}, p_state.BytesProcessed = {p_state.BytesProcessed}, firstMsgLength = {firstMsgLength}, p_nNumberOfBytesRead = {p_nNumberOfBytesRead}", "legacyscx_155_");
                DXLogger.Debug("Buffer = " + sBuffer, "legacyscx_156_");
            }
        } // end DataReceived

        private void readCompleted(ITCPState p_oState, int p_nCount)
        {
            p_oState.BytesReceived += p_nCount;

            if (p_oState.BufData == null)
            {
                // The header is complete once the count reaches the end of the length field. The
                // field is then reordered and read with BitConverter, which uses the machine's
                // byte order.
                if (p_oState.BytesReceived == p_oState.MessageLengthBuf.Length + p_oState.MessageLengthBufStartIndex)
                {
                    p_oState.EndianizeMessageLengthBuffer();

                    Int32 msglen = BitConverter.ToInt32(p_oState.MessageLengthBuf, 0);

                    // These throws propagate out of DataReceived, so the rest of the current read
                    // is not consumed. A BufferSize of 0 or less disables the upper limit.
                    if (msglen < 0)
                        throw new ProtocolViolationException("Message length is less than zero");

                    if (p_oState.BufferSize > 0 && msglen > p_oState.BufferSize)
                        throw new ProtocolViolationException("Message length " +
                            msglen.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                            " is larger than maximum message size " +
                            p_oState.BufferSize.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // A zero length discards the header, and the following bytes are parsed as a
                    // new header.
                    if (msglen == 0) // Zero Byte Data, ignore
                    {
                        p_oState.BytesReceived = 0;
                        return;
                    }

                    // Switches to the body phase. DataReceived then rewinds i to the telegram
                    // start.
                    p_oState.BufData = new byte[msglen];
                    p_oState.BytesReceived = 0; // reset bytes counter
                }
            }
            else if (p_oState.BytesReceived == p_oState.BufData.Length)
            {
                EndPoint remoteEndpoint = this.GetRemoteEndpoint(p_oState);

                // Notify message reception
                this.OnMessageReady(p_oState.BufData, remoteEndpoint);

                // Reset buffers
                p_oState.BytesProcessed = p_oState.BytesReceived;
                // A fresh array is allocated for each message, so handlers may keep the one they
                // received.
                p_oState.BufData = null;
                p_oState.BytesReceived = 0; // reset bytes counter
            }
        }

        public void UnsolicitedSendToClient(byte[] p_ipBuf, byte[] p_msg)
        {
            if (m_lstExisitingClients == null || m_lstExisitingClients.Count < 1)
            {
                DXLogger.Debug("NO CLIENTS REGISTERED TO SEND A MESSAGE TO!", "legacyscx_157_");
                return;
            }

            foreach (TcpClient client in m_lstExisitingClients)
            {
                if (!client.Connected)
                    continue;

                IPEndPoint endpoint = client.Client.RemoteEndPoint as IPEndPoint;

                // Matches raw address bytes, so a 4-byte IPv4 buffer never equals a 16-byte IPv6
                // or IPv4-mapped address. Every connected client from that address gets the
                // message.
                if (endpoint != null && endpoint.Address.GetAddressBytes().SequenceEqual(p_ipBuf))
                {
                    // send message to this particular client only
                    NetworkStream netstream = client.GetStream();

                    if (netstream.CanWrite)
                    {
                        // Synchronous write; its exceptions propagate to the caller.
                        netstream.Write(p_msg, 0, p_msg.Length);
                    }
                    else
                    {
                        IPAddress ip = new IPAddress(p_ipBuf);
                        DXLogger.Debug("You cannot write to this network stream for " + ip.ToString(), "legacyscx_158_");
                    }
                }
            }
        }
        public EndPoint GetRemoteEndpoint(ITCPState p_state)
        {
            // Returns null if the state, its client or the client's socket is missing.
            if (p_state == null || p_state.Client == null || p_state.Client.Client == null)
                return null;

            return p_state.Client.Client.RemoteEndPoint;
        }
    }
}
