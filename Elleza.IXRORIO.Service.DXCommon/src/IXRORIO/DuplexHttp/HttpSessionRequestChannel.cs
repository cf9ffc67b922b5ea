/*
 * Client end of a session: one session id, made once per channel from a new UniqueId, is added as
 * a SOAP header to each request passed to the inner request channel. Closing first sends a
 * CloseSession request with that id so the server ends the session at once. Aborting sends
 * nothing, so the server ends that session only after its inactivity timeout.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Client side of an HTTP session: every request carries the session id in a SOAP header, and
    /// closing the channel tells the server that the session is over.
    /// </summary>
    class HttpSessionRequestChannel : ChannelBase, IRequestSessionChannel
    {
        private readonly IRequestChannel m_oInnerChannel;
        /// <summary>
        /// Fixed for the channel's life; the server keys its session channel by this value.
        /// </summary>
        private readonly HttpSession m_oSession = new HttpSession(new UniqueId().ToString());

        public HttpSessionRequestChannel(ChannelManagerBase p_oFactory, IRequestChannel p_oInnerChannel)
            : base(p_oFactory)
        {
            m_oInnerChannel = p_oInnerChannel;
        }

        public IOutputSession Session { get { return m_oSession; } }
        public EndpointAddress RemoteAddress { get { return m_oInnerChannel.RemoteAddress; } }
        public Uri Via { get { return m_oInnerChannel.Via; } }

        public Message Request(Message message) { return Request(message, DefaultSendTimeout); }
        public Message Request(Message message, TimeSpan timeout)
        {
            // Every request, the close request included, gets the header, since the server sorts
            // by it and treats a request without one as a new session.
            message.Headers.Add(MessageHeader.CreateHeader(HttpSessionBindingElement.SessionIdHeader, HttpSessionBindingElement.SessionNamespace, m_oSession.Id));
            return m_oInnerChannel.Request(message, timeout);
        }
        public IAsyncResult BeginRequest(Message message, AsyncCallback callback, object state) { return BeginRequest(message, DefaultSendTimeout, callback, state); }
        public IAsyncResult BeginRequest(Message message, TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => Request(message, timeout), callback, state); }
        public Message EndRequest(IAsyncResult result) { return HttpPollingChannel.end<Message>(result); }

        public override T GetProperty<T>()
        {
            return base.GetProperty<T>() ?? m_oInnerChannel.GetProperty<T>();
        }

        protected override void OnOpen(TimeSpan timeout) { m_oInnerChannel.Open(timeout); }
        protected override void OnClose(TimeSpan timeout)
        {
            // The close request goes through Request so it carries the id; the server answers it
            // and ends that session before the inner channel closes here.
            Request(Message.CreateMessage(m_oInnerChannel.GetProperty<MessageVersion>() ?? MessageVersion.Default, HttpSessionBindingElement.CloseSessionAction), timeout);
            m_oInnerChannel.Close(timeout);
        }
        protected override void OnAbort() { m_oInnerChannel.Abort(); }
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => { OnOpen(timeout); return true; }, callback, state); }
        protected override void OnEndOpen(IAsyncResult result) { HttpPollingChannel.end<bool>(result); }
        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) { return HttpPollingChannel.begin(() => { OnClose(timeout); return true; }, callback, state); }
        protected override void OnEndClose(IAsyncResult result) { HttpPollingChannel.end<bool>(result); }
    }
}
