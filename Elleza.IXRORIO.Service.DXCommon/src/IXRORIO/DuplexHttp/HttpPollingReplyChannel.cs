/*
 * Serves the duplex session on top of a reply session channel. m_oAwaitingReply holds the context
 * of the client call last handed to the service. Send, TryReceive and OnClosing each take it with
 * Interlocked, so it is answered exactly once. Callbacks from Send wait in m_colUndelivered until
 * a poll, which is answered on its own long-running task by replyToPoll.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Server side: each request of the inner session channel is either a client call, which is
    /// received here and answered with the service's reply to it or, once the service asks for the
    /// next message without replying, with an empty batch; or a poll, which is answered with
    /// the callbacks sent meanwhile, at most maxMessagesInBatch of them, after waiting up to
    /// maxPollingReplyInterval for the first. Callbacks beyond maxUndeliveredMessages are dropped.
    /// </summary>
    class HttpPollingReplyChannel : HttpPollingChannel
    {
        private readonly IReplySessionChannel m_oInnerChannel;
        private readonly int m_nMaxMessagesInBatch;
        private readonly int m_nMaxUndeliveredMessages;
        private readonly TimeSpan m_tsMaxPollingReplyInterval;
        /// <summary>
        /// This collection has no bound of its own. Send enforces the m_nMaxUndeliveredMessages
        /// limit.
        /// </summary>
        private readonly BlockingCollection<Message> m_colUndelivered = new BlockingCollection<Message>();
        private RequestContext m_oAwaitingReply;

        public HttpPollingReplyChannel(ChannelManagerBase p_oListener, IReplySessionChannel p_oInnerChannel, int p_nMaxMessagesInBatch,
            int p_nMaxUndeliveredMessages, TimeSpan p_tsMaxPollingReplyInterval)
            : base(p_oListener, p_oInnerChannel, new DuplexHttpSession(p_oInnerChannel.Session))
        {
            m_oInnerChannel = p_oInnerChannel;
            m_nMaxMessagesInBatch = p_nMaxMessagesInBatch;
            m_nMaxUndeliveredMessages = p_nMaxUndeliveredMessages;
            m_tsMaxPollingReplyInterval = p_tsMaxPollingReplyInterval;
        }

        public override EndpointAddress LocalAddress { get { return m_oInnerChannel.LocalAddress; } }
        public override EndpointAddress RemoteAddress { get { return null; } }
        public override Uri Via { get { return m_oInnerChannel.LocalAddress?.Uri; } }
        protected override MessageVersion Version { get { return m_oInnerChannel.GetProperty<MessageVersion>() ?? MessageVersion.Default; } }

        public override void Send(Message message, TimeSpan timeout)
        {
            RequestContext oCall = m_oAwaitingReply;
            // A message whose RelatesTo equals the held call's MessageId is the reply to that
            // call. CompareExchange claims the context so that a concurrent TryReceive or close
            // cannot also answer it.
            if (oCall != null && message.Headers.RelatesTo != null && message.Headers.RelatesTo == oCall.RequestMessage.Headers.MessageId
                && Interlocked.CompareExchange(ref m_oAwaitingReply, null, oCall) == oCall)
            {
                answer(oCall, new[] { message });
                return;
            }
            // With a limit of 3 and three callbacks waiting, a fourth is dropped until a poll
            // takes some.
            if (m_colUndelivered.Count >= m_nMaxUndeliveredMessages)
            {
                TraceHelper.WriteLine("HttpPollingReplyChannel.Send: undelivered limit reached, message dropped", "DuplexHttp");
                return;
            }
            m_colUndelivered.Add(message.CreateBufferedCopy(int.MaxValue).CreateMessage());
        }

        public override bool TryReceive(TimeSpan timeout, out Message message)
        {
            message = null;
            // The service asking for the next message means the held call got no reply. That call
            // is closed with an empty batch so its HTTP request finishes.
            answer(Interlocked.Exchange(ref m_oAwaitingReply, null), new Message[0]);
            DateTime dtEnd = timeout.TotalMilliseconds >= int.MaxValue ? DateTime.MaxValue : DateTime.UtcNow + timeout;
            while (true)
            {
                // An unlimited timeout stays unlimited here. Otherwise the time left shrinks with
                // each loop pass.
                TimeSpan tsLeft = dtEnd == DateTime.MaxValue ? TimeSpan.MaxValue : dtEnd - DateTime.UtcNow;
                if (tsLeft < TimeSpan.Zero)
                    return false;

                // An ended session (null context) also returns false: Mono's dispatcher closes the
                // channel only then.
                RequestContext oContext;
                if (!m_oInnerChannel.TryReceiveRequest(tsLeft, out oContext) || oContext == null)
                    return false;

                Message oRequest = oContext.RequestMessage;
                if (oRequest.Headers.Action == PollAction)
                {
                    // replyToPoll may wait for callbacks, so it runs on its own thread while this
                    // loop goes on receiving requests.
                    Task.Factory.StartNew(() => replyToPoll(oContext), TaskCreationOptions.LongRunning);
                    // A polling client is alive: its wait starts again.
                    dtEnd = timeout.TotalMilliseconds >= int.MaxValue ? DateTime.MaxValue : DateTime.UtcNow + timeout;
                    continue;
                }

                // The call's buffered copy goes to the service. Its context stays held until Send
                // receives the reply or the next TryReceive answers it empty.
                message = oRequest.CreateBufferedCopy(int.MaxValue).CreateMessage();
                m_oAwaitingReply = oContext;
                return true;
            }
        }

        public override bool WaitForMessage(TimeSpan timeout)
        {
            // Any inner request counts here, polls included, so true does not promise that
            // TryReceive will return a call message.
            return m_oInnerChannel.WaitForRequest(timeout);
        }

        /// <summary>
        /// Held polls and the held call are answered at once when the channel closes.
        /// </summary>
        protected override void OnClosing()
        {
            // Completing the queue makes waiting polls find it empty and answer at once with an
            // empty batch.
            m_colUndelivered.CompleteAdding();
            answer(Interlocked.Exchange(ref m_oAwaitingReply, null), new Message[0]);
            base.OnClosing();
        }

        private void answer(RequestContext p_oContext, IEnumerable<Message> p_colMessages)
        {
            if (p_oContext == null)
                return;
            // Every answer is a batch, even with zero messages, and its context is closed after
            // the reply.
            p_oContext.Reply(CreateBatch(p_colMessages));
            p_oContext.Close();
        }

        private void replyToPoll(RequestContext p_oContext)
        {
            try
            {
                var lstMessages = new List<Message>();
                Message oMessage;
                // An unlimited interval is replaced by DefaultSendTimeout so that a poll is never
                // held forever.
                TimeSpan tsWait = m_tsMaxPollingReplyInterval == TimeSpan.MaxValue ? DefaultSendTimeout : m_tsMaxPollingReplyInterval;
                if (m_colUndelivered.TryTake(out oMessage, toMilliseconds(tsWait)))
                {
                    lstMessages.Add(oMessage);
                    // Only the first message is waited for. For example, with a batch size of 10
                    // and 25 callbacks queued, this poll gets 10 and 15 stay queued.
                    while (lstMessages.Count < m_nMaxMessagesInBatch && m_colUndelivered.TryTake(out oMessage))
                        lstMessages.Add(oMessage);
                }
                answer(p_oContext, lstMessages);
            }
            catch (Exception ex)
            {
                TraceHelper.WriteLine("HttpPollingReplyChannel poll reply failed: " + ex.Message, "DuplexHttp");
                // If the reply fails, the request is aborted instead of answered.
                p_oContext.Abort();
            }
        }
    }
}
