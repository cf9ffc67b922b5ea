using System;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Duplex binding over plain HTTP: the client sends its calls as requests and polls for the
    /// callbacks, which the server keeps and hands out in batches. The stack is polling, session,
    /// text encoding, HTTP transport.
    /// </summary>
    public class DuplexHttpBinding : Binding
    {
        public DuplexHttpBinding()
        {
            Session = SessionType.ReliableSession;
            SessionTimeout = TimeSpan.FromMinutes(10);
            PollingInterval = HttpPollingDefaults.PollingInterval;
            MaxMessagesInBatch = HttpPollingDefaults.MaxMessagesInBatch;
            MaxUndeliveredMessages = HttpPollingDefaults.MaxUndeliveredMessages;
            MaxPollingReplyInterval = HttpPollingDefaults.MaxPollingReplyInterval;
        }

        public SessionType Session { get; set; }

        /// <summary>A session without messages for this long is closed.</summary>
        public TimeSpan SessionTimeout { get; set; }

        public TimeSpan PollingInterval { get; set; }

        public int MaxMessagesInBatch { get; set; }

        public int MaxUndeliveredMessages { get; set; }

        public TimeSpan MaxPollingReplyInterval { get; set; }

        public override string Scheme { get { return "http"; } }

        /// <summary>
        /// The session layer gives the session channels the polling layer needs over the HTTP
        /// request/reply channels: WCF's reliable session for ReliableSession (Mono lacks it), else
        /// this folder's HttpSessionBindingElement, which carries the session id in a SOAP header.
        /// </summary>
        public override BindingElementCollection CreateBindingElements()
        {
            var oPolling = new HttpPollingBindingElement(PollingInterval)
            {
                MaxMessagesInBatch = MaxMessagesInBatch,
                MaxUndeliveredMessages = MaxUndeliveredMessages,
                MaxPollingReplyInterval = MaxPollingReplyInterval
            };
            BindingElement oSession = Session == SessionType.ReliableSession
                ? (BindingElement)new ReliableSessionBindingElement(true) { InactivityTimeout = SessionTimeout }
                : new HttpSessionBindingElement { InactivityTimeout = SessionTimeout };
            return new BindingElementCollection { oPolling, oSession, new TextMessageEncodingBindingElement(), new HttpTransportBindingElement() };
        }
    }
}
