/*
 * Runs the server end of the session layer: one background thread receives each request of the
 * single inner reply channel, reads its session id header and hands it to the matching
 * HttpSessionReplyChannel, creating and queueing a new one for an unseen id. Accepting a channel
 * takes the next queued session. The same thread ends sessions idle longer than the inactivity
 * timeout. Closing or aborting the listener ends all sessions and completes the queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Server listener that takes every request of the one inner HTTP reply channel and hands it to
    /// the session channel of its session id, accepting a new session channel for a new id.
    /// </summary>
    class HttpSessionChannelListener : ChannelListenerBase<IReplySessionChannel>
    {
        private readonly IChannelListener<IReplyChannel> m_oInnerListener;
        private readonly TimeSpan m_tsInactivityTimeout;
        /// <summary>
        /// Live sessions by id; every read or change holds the lock on this dictionary, which the
        /// reply channels also take through EndSession.
        /// </summary>
        private readonly Dictionary<string, HttpSessionReplyChannel> m_dicSessions = new Dictionary<string, HttpSessionReplyChannel>();
        /// <summary>
        /// Sessions created by dispatch and not yet accepted; completed when the listener closes,
        /// which makes accepting return null.
        /// </summary>
        private readonly BlockingCollection<HttpSessionReplyChannel> m_colNewSessions = new BlockingCollection<HttpSessionReplyChannel>();
        private IReplyChannel m_oInnerChannel;

        public HttpSessionChannelListener(IChannelListener<IReplyChannel> p_oInnerListener, BindingContext p_oContext, TimeSpan p_tsInactivityTimeout)
            : base(p_oContext.Binding)
        {
            m_oInnerListener = p_oInnerListener;
            m_tsInactivityTimeout = p_tsInactivityTimeout;
        }

        public override Uri Uri { get { return m_oInnerListener.Uri; } }

        public override T GetProperty<T>()
        {
            return base.GetProperty<T>() ?? m_oInnerListener.GetProperty<T>();
        }

        /// <summary>
        /// Null once the listener is closing.
        /// </summary>
        protected override IReplySessionChannel OnAcceptChannel(TimeSpan timeout)
        {
            HttpSessionReplyChannel oChannel;
            // After CompleteAdding, with the queue empty, TryTake fails at once, IsCompleted is
            // true and oChannel is still null, so null comes back instead of a timeout.
            if (m_colNewSessions.TryTake(out oChannel, HttpPollingChannel.toMilliseconds(timeout)) || m_colNewSessions.IsCompleted)
                return oChannel;
            throw new TimeoutException("No new session within " + timeout + ".");
        }

        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => OnAcceptChannel(timeout), callback, state); }
        protected override IReplySessionChannel OnEndAcceptChannel(IAsyncResult result) { return HttpPollingChannel.end<IReplySessionChannel>(result); }
        /// <summary>
        /// Also true once the queue is completed, so a waiter then accepts and gets null.
        /// </summary>
        protected override bool OnWaitForChannel(TimeSpan timeout) { return HttpPollingChannel.SpinWaitFor(() => m_colNewSessions.Count > 0 || m_colNewSessions.IsCompleted, timeout); }
        protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => OnWaitForChannel(timeout), callback, state); }
        protected override bool OnEndWaitForChannel(IAsyncResult result) { return HttpPollingChannel.end<bool>(result); }

        /// <summary>
        /// The HTTP transport hands out one reply channel at a time, which then carries every request.
        /// </summary>
        protected override void OnOpen(TimeSpan timeout)
        {
            m_oInnerListener.Open(timeout);
            m_oInnerChannel = m_oInnerListener.AcceptChannel(timeout);
            m_oInnerChannel.Open(timeout);
            // The thread reads m_oInnerChannel, so it starts only after that channel is accepted
            // and opened.
            new Thread(receive) { IsBackground = true, Name = "DuplexHttp sessions" }.Start();
        }

        protected override void OnClose(TimeSpan timeout)
        {
            // Sessions are ended first, so their receives and any waiting accept return null
            // before the shared inner channel is closed.
            endAllSessions();
            m_oInnerChannel.Close(timeout);
            m_oInnerListener.Close(timeout);
        }

        protected override void OnAbort()
        {
            endAllSessions();
            // Abort can come before OnOpen has accepted the inner channel, when it is still null.
            m_oInnerChannel?.Abort();
            m_oInnerListener.Abort();
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => { OnOpen(timeout); return true; }, callback, state); }
        protected override void OnEndOpen(IAsyncResult result) { HttpPollingChannel.end<bool>(result); }
        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => { OnClose(timeout); return true; }, callback, state); }
        protected override void OnEndClose(IAsyncResult result) { HttpPollingChannel.end<bool>(result); }

        private void receive()
        {
            while (m_oInnerChannel.State == CommunicationState.Opened)
            {
                try
                {
                    RequestContext oContext;
                    // Waiting at most the inactivity timeout means the idle sweep below runs at
                    // least once per timeout even without traffic.
                    if (m_oInnerChannel.TryReceiveRequest(m_tsInactivityTimeout, out oContext) && oContext != null)
                        dispatch(oContext);
                }
                catch (Exception ex)
                {
                    // A failed receive or dispatch is traced, and the loop goes on while the inner
                    // channel stays open.
                    TraceHelper.WriteLine("HttpSessionChannelListener receive failed: " + ex.Message, "DuplexHttp");
                }

                lock (m_dicSessions)
                {
                    // ToList copies the idle set because EndSession removes entries; with a
                    // 10-minute timeout, a session last active 10 min 1 s ago is ended here, one
                    // active 9 minutes ago stays.
                    foreach (HttpSessionReplyChannel oIdle in m_dicSessions.Values.Where(x => DateTime.UtcNow - x.LastRequest > m_tsInactivityTimeout).ToList())
                        EndSession(oIdle);
                }
            }
        }

        /// <summary>
        /// A request without a session id starts a session of its own.
        /// </summary>
        private void dispatch(RequestContext p_oContext)
        {
            MessageHeaders oHeaders = p_oContext.RequestMessage.Headers;
            int nHeader = oHeaders.FindHeader(HttpSessionBindingElement.SessionIdHeader, HttpSessionBindingElement.SessionNamespace);
            // Without the header each such request gets a new random id, so it lands in a session
            // of its own.
            string sId = nHeader < 0 ? new UniqueId().ToString() : oHeaders.GetHeader<string>(nHeader);
            lock (m_dicSessions)
            {
                HttpSessionReplyChannel oChannel;
                m_dicSessions.TryGetValue(sId, out oChannel);
                // A close request is answered here and never reaches a session channel; for an
                // unknown id it is only acknowledged and no session is created.
                if (oHeaders.Action == HttpSessionBindingElement.CloseSessionAction)
                {
                    p_oContext.Reply(Message.CreateMessage(oHeaders.MessageVersion, HttpSessionBindingElement.CloseSessionAction + "Response"));
                    p_oContext.Close();
                    if (oChannel != null)
                        EndSession(oChannel);
                    return;
                }
                if (oChannel == null)
                {
                    // A new session is registered by id, so later requests with that id find it,
                    // and queued for AcceptChannel.
                    oChannel = new HttpSessionReplyChannel(this, m_oInnerChannel, sId);
                    m_dicSessions.Add(sId, oChannel);
                    m_colNewSessions.Add(oChannel);
                }
                // Lookup, creation and enqueue all hold the dictionary lock, so EndSession on
                // another thread cannot remove the channel in between.
                oChannel.Enqueue(p_oContext);
            }
        }

        internal void EndSession(HttpSessionReplyChannel p_oChannel)
        {
            lock (m_dicSessions)
            {
                HttpSessionReplyChannel oCurrent;
                // The identity check keeps an older channel with the same id from removing a newer
                // session; End runs either way, and the lock is reentrant, so callers already
                // holding it can call this.
                if (m_dicSessions.TryGetValue(p_oChannel.Session.Id, out oCurrent) && oCurrent == p_oChannel)
                    m_dicSessions.Remove(p_oChannel.Session.Id);
                p_oChannel.End();
            }
        }

        private void endAllSessions()
        {
            lock (m_dicSessions)
            {
                // Completing the queue first makes accepts return null once it is empty; the copy
                // below is needed because EndSession removes entries during the loop.
                m_colNewSessions.CompleteAdding();
                foreach (HttpSessionReplyChannel oChannel in m_dicSessions.Values.ToList())
                    EndSession(oChannel);
            }
        }
    }
}
