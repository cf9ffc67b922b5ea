/*
 * Holds one client's queue of request contexts: the listener's dispatch adds to it through
 * Enqueue, the receive methods drain it, and End completes it so receives return null once it is
 * empty. LastRequest, moved on each enqueue and each take, is what the listener's idle sweep
 * compares with the inactivity timeout. Closing or aborting goes through the listener's
 * EndSession, which removes the session and calls End.
 */
using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Server side of one HTTP session: receives the requests the listener sorted to its session id.
    /// When the session ends, TryReceiveRequest returns true with a null context.
    /// </summary>
    class HttpSessionReplyChannel : ChannelBase, IReplySessionChannel
    {
        private readonly HttpSessionChannelListener m_oListener;
        private readonly IReplyChannel m_oInnerChannel;
        private readonly HttpSession m_oSession;
        /// <summary>
        /// Filled only by Enqueue; End stops further adds but keeps what is already queued.
        /// </summary>
        private readonly BlockingCollection<RequestContext> m_colRequests = new BlockingCollection<RequestContext>();

        public HttpSessionReplyChannel(HttpSessionChannelListener p_oListener, IReplyChannel p_oInnerChannel, string p_sId)
            : base(p_oListener)
        {
            m_oListener = p_oListener;
            m_oInnerChannel = p_oInnerChannel;
            m_oSession = new HttpSession(p_sId);
            // Starting at creation time keeps a new session from counting as idle before its first
            // request; the default DateTime would look years old to the sweep.
            LastRequest = DateTime.UtcNow;
        }

        public IInputSession Session { get { return m_oSession; } }
        public EndpointAddress LocalAddress { get { return m_oInnerChannel.LocalAddress; } }
        internal DateTime LastRequest { get; private set; }

        internal void Enqueue(RequestContext p_oContext)
        {
            LastRequest = DateTime.UtcNow;
            m_colRequests.Add(p_oContext);
        }

        internal void End()
        {
            // Requests already queued can still be taken: with two queued at End, the next two
            // receives return them and the third returns true with null.
            m_colRequests.CompleteAdding();
        }

        /// <summary>
        /// Taking a request also counts as activity, so a poll held by the layer above keeps the
        /// session alive from the time it is taken.
        /// </summary>
        public bool TryReceiveRequest(TimeSpan timeout, out RequestContext context)
        {
            // TryTake fails on timeout and also fails at once on a completed empty queue; only the
            // latter is reported as true, with context left null.
            bool bReceived = m_colRequests.TryTake(out context, HttpPollingChannel.toMilliseconds(timeout)) || m_colRequests.IsCompleted;
            if (context != null)
                LastRequest = DateTime.UtcNow;
            return bReceived;
        }

        public RequestContext ReceiveRequest() { return ReceiveRequest(DefaultReceiveTimeout); }
        public RequestContext ReceiveRequest(TimeSpan timeout)
        {
            RequestContext oContext;
            // A null context after the session ended is returned as is, so callers must check for
            // null; only a real timeout throws.
            if (!TryReceiveRequest(timeout, out oContext))
                throw new TimeoutException("No request arrived within " + timeout + ".");
            return oContext;
        }
        public IAsyncResult BeginReceiveRequest(AsyncCallback callback, object state) { return BeginReceiveRequest(DefaultReceiveTimeout, callback, state); }
        public IAsyncResult BeginReceiveRequest(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => ReceiveRequest(timeout), callback, state); }
        public RequestContext EndReceiveRequest(IAsyncResult result) { return HttpPollingChannel.end<RequestContext>(result); }

        public IAsyncResult BeginTryReceiveRequest(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // The bool and the context travel together as one result, since an out parameter
            // cannot cross the asynchronous call.
            return HttpPollingChannel.begin(() => { RequestContext oContext; bool b = TryReceiveRequest(timeout, out oContext); return Tuple.Create(b, oContext); }, callback, state);
        }
        public bool EndTryReceiveRequest(IAsyncResult result, out RequestContext context)
        {
            var oResult = HttpPollingChannel.end<Tuple<bool, RequestContext>>(result);
            context = oResult.Item2;
            return oResult.Item1;
        }

        /// <summary>
        /// Also true once the session has ended, so the following receive returns null.
        /// </summary>
        public bool WaitForRequest(TimeSpan timeout) { return HttpPollingChannel.SpinWaitFor(() => m_colRequests.Count > 0 || m_colRequests.IsCompleted, timeout); }
        public IAsyncResult BeginWaitForRequest(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => WaitForRequest(timeout), callback, state); }
        public bool EndWaitForRequest(IAsyncResult result) { return HttpPollingChannel.end<bool>(result); }

        public override T GetProperty<T>()
        {
            return base.GetProperty<T>() ?? m_oInnerChannel.GetProperty<T>();
        }

        /// <summary>
        /// The inner channel belongs to the listener and stays open for the other sessions.
        /// </summary>
        protected override void OnOpen(TimeSpan timeout) { }
        /// <summary>
        /// Closing or aborting goes through the listener so the id also leaves its dictionary; a
        /// later request with the same id then starts a new session.
        /// </summary>
        protected override void OnClose(TimeSpan timeout) { m_oListener.EndSession(this); }
        protected override void OnAbort() { m_oListener.EndSession(this); }
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => true, callback, state); }
        protected override void OnEndOpen(IAsyncResult result) { HttpPollingChannel.end<bool>(result); }
        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => { OnClose(timeout); return true; }, callback, state); }
        protected override void OnEndClose(IAsyncResult result) { HttpPollingChannel.end<bool>(result); }
    }
}
