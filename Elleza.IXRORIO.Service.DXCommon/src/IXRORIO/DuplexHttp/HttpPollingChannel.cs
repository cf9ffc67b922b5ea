/*
 * Both polling channels inherit this base. Received messages enter a blocking queue that
 * TryReceive, Receive and WaitForMessage drain. Each Begin/End pair runs its synchronous method on
 * a long-running task, and the task itself is the IAsyncResult. CreateBatch turns messages into
 * envelope text inside one reply, and EnqueueBatch parses such a reply back into the queue. Open,
 * close and abort are forwarded to the inner channel. Closing or aborting first completes the
 * queue so blocked receivers return.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Xml;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Common part of the client and server polling channels: the queue of received messages, the
    /// Begin/End pairs over the synchronous calls, and the batch message that carries several
    /// messages in one HTTP reply.
    /// </summary>
    abstract class HttpPollingChannel : ChannelBase, IDuplexSessionChannel
    {
        /// <summary>
        /// A request with PollAction asks the server for pending callbacks. A reply with
        /// BatchAction carries messages, and EnqueueBatch ignores replies with any other action.
        /// </summary>
        internal const string PollAction = "http://ixrorio.elleza.com/DuplexHttp/Poll";
        internal const string BatchAction = "http://ixrorio.elleza.com/DuplexHttp/Batch";
        private const string BatchElement = "Batch";
        private const string MessageElement = "Message";

        /// <summary>
        /// EnqueueBatch fills this queue and TryReceive drains it. OnClose and OnAbort mark it
        /// complete, which ends every wait on it.
        /// </summary>
        protected readonly BlockingCollection<Message> m_colReceived = new BlockingCollection<Message>();
        private readonly IDuplexSession m_oSession;
        private readonly IChannel m_oInnerChannel;

        protected HttpPollingChannel(ChannelManagerBase p_oManager, IChannel p_oInnerChannel, IDuplexSession p_oSession)
            : base(p_oManager)
        {
            m_oInnerChannel = p_oInnerChannel;
            m_oSession = p_oSession;
        }

        public IDuplexSession Session { get { return m_oSession; } }
        public abstract EndpointAddress LocalAddress { get; }
        public abstract EndpointAddress RemoteAddress { get; }
        public abstract Uri Via { get; }
        protected abstract MessageVersion Version { get; }

        public abstract void Send(Message message, TimeSpan timeout);

        /// <summary>
        /// Waits for the next received message. A closed channel returns false at once: Mono's
        /// receive loops treat true with a null message as a message and fail on it.
        /// </summary>
        public virtual bool TryReceive(TimeSpan timeout, out Message message)
        {
            message = null;
            try
            {
                // TryTake returns false on timeout, and also at once when the queue is complete
                // and empty.
                return m_colReceived.TryTake(out message, toMilliseconds(timeout));
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        public virtual bool WaitForMessage(TimeSpan timeout)
        {
            // Polls every 20 ms. It also returns true once the state leaves Opened, so a caller
            // can go on to TryReceive and get false instead of waiting out the timeout.
            return SpinWaitFor(() => m_colReceived.Count > 0 || State != CommunicationState.Opened, timeout);
        }

        public void Send(Message message) { Send(message, DefaultSendTimeout); }
        public IAsyncResult BeginSend(Message message, TimeSpan timeout, AsyncCallback callback, object state) { return begin(() => { Send(message, timeout); return true; }, callback, state); }
        public IAsyncResult BeginSend(Message message, AsyncCallback callback, object state) { return BeginSend(message, DefaultSendTimeout, callback, state); }
        public void EndSend(IAsyncResult result) { end<bool>(result); }

        public Message Receive() { return Receive(DefaultReceiveTimeout); }
        public Message Receive(TimeSpan timeout)
        {
            Message oMessage;
            if (!TryReceive(timeout, out oMessage))
                throw new TimeoutException("No message arrived within " + timeout + ".");
            return oMessage;
        }
        public IAsyncResult BeginReceive(AsyncCallback callback, object state) { return BeginReceive(DefaultReceiveTimeout, callback, state); }
        public IAsyncResult BeginReceive(TimeSpan timeout, AsyncCallback callback, object state) { return begin(() => Receive(timeout), callback, state); }
        public Message EndReceive(IAsyncResult result) { return end<Message>(result); }

        public IAsyncResult BeginTryReceive(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // The task carries one result, so the flag and the message travel together as a tuple.
            return begin(() => { Message oMessage; bool b = TryReceive(timeout, out oMessage); return Tuple.Create(b, oMessage); }, callback, state);
        }
        public bool EndTryReceive(IAsyncResult result, out Message message)
        {
            var oResult = end<Tuple<bool, Message>>(result);
            message = oResult.Item2;
            return oResult.Item1;
        }

        public IAsyncResult BeginWaitForMessage(TimeSpan timeout, AsyncCallback callback, object state) { return begin(() => WaitForMessage(timeout), callback, state); }
        public bool EndWaitForMessage(IAsyncResult result) { return end<bool>(result); }

        public override T GetProperty<T>()
        {
            // Properties this channel lacks are looked up on the inner channel.
            return base.GetProperty<T>() ?? m_oInnerChannel.GetProperty<T>();
        }

        protected override void OnOpen(TimeSpan timeout) { m_oInnerChannel.Open(timeout); }
        /// <summary>
        /// The queue is completed before the inner close, so pending receives end and later batches
        /// are no longer queued.
        /// </summary>
        protected override void OnClose(TimeSpan timeout) { m_colReceived.CompleteAdding(); m_oInnerChannel.Close(timeout); }
        protected override void OnAbort() { m_colReceived.CompleteAdding(); m_oInnerChannel.Abort(); }
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return begin(() => { OnOpen(timeout); return true; }, callback, state); }
        protected override void OnEndOpen(IAsyncResult result) { end<bool>(result); }
        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) { return begin(() => { OnClose(timeout); return true; }, callback, state); }
        protected override void OnEndClose(IAsyncResult result) { end<bool>(result); }

        /// <summary>
        /// One message whose body holds each given message as its whole envelope text.
        /// </summary>
        protected Message CreateBatch(IEnumerable<Message> p_colMessages)
        {
            // Writing a message consumes it, so the messages passed in cannot be read or written
            // again afterwards.
            var lstEnvelopes = new List<string>();
            foreach (Message oMessage in p_colMessages)
            {
                using (var oWriter = new StringWriter())
                {
                    using (var oXmlWriter = XmlWriter.Create(oWriter, new XmlWriterSettings { OmitXmlDeclaration = true }))
                        oMessage.WriteMessage(oXmlWriter);
                    lstEnvelopes.Add(oWriter.ToString());
                }
            }
            return Message.CreateMessage(Version, BatchAction, new BatchBodyWriter(lstEnvelopes));
        }

        /// <summary>
        /// Puts the messages of a batch reply into the receive queue; other replies are ignored.
        /// </summary>
        protected void EnqueueBatch(Message p_oReply)
        {
            // Null, empty and non-batch replies leave the queue unchanged.
            if (p_oReply == null || p_oReply.IsEmpty || p_oReply.Headers.Action != BatchAction)
                return;

            using (XmlDictionaryReader oReader = p_oReply.GetReaderAtBodyContents())
            {
                // ReadElementContentAsString moves to the next sibling, so the loop walks each
                // Message element of the Batch element in turn.
                oReader.ReadStartElement(BatchElement);
                while (oReader.IsStartElement(MessageElement))
                {
                    string sEnvelope = oReader.ReadElementContentAsString();
                    var oXmlReader = XmlReader.Create(new StringReader(sEnvelope));
                    // A message created from a reader reads it lazily. The buffered copy reads the
                    // whole envelope now, so the queued message no longer depends on this reader.
                    Message oMessage = Message.CreateMessage(oXmlReader, int.MaxValue, Version).CreateBufferedCopy(int.MaxValue).CreateMessage();
                    // Add on a completed queue throws, so batches that arrive after close are
                    // dropped.
                    if (!m_colReceived.IsAddingCompleted)
                        m_colReceived.Add(oMessage);
                }
            }
        }

        internal static int toMilliseconds(TimeSpan p_oTimeout)
        {
            // Negative and oversized values map to Infinite (-1). For example, TimeSpan.MaxValue
            // gives Infinite and 1.5 seconds gives 1500.
            return (p_oTimeout < TimeSpan.Zero || p_oTimeout.TotalMilliseconds >= int.MaxValue) ? System.Threading.Timeout.Infinite : (int)p_oTimeout.TotalMilliseconds;
        }

        internal static bool SpinWaitFor(Func<bool> p_fnCondition, TimeSpan p_oTimeout)
        {
            // UtcNow + TimeSpan.MaxValue would overflow DateTime, so such timeouts wait with no
            // deadline. A negative timeout puts the deadline in the past, so there is no wait.
            DateTime dtEnd = p_oTimeout.TotalMilliseconds >= int.MaxValue ? DateTime.MaxValue : DateTime.UtcNow + p_oTimeout;
            while (!p_fnCondition() && DateTime.UtcNow < dtEnd)
                System.Threading.Thread.Sleep(20);
            // The condition is checked again, so a condition met exactly at the deadline still
            // returns true.
            return p_fnCondition();
        }

        internal static IAsyncResult begin<T>(Func<T> p_fnWork, AsyncCallback p_fnCallback, object p_oState)
        {
            // The state is passed in so that Task.AsyncState returns the caller's state, as
            // IAsyncResult requires.
            var oSource = new TaskCompletionSource<T>(p_oState);
            // Own threads: the work blocks, and a starved thread pool would hold back held polls.
            Task.Factory.StartNew(() =>
            {
                try { oSource.SetResult(p_fnWork()); }
                catch (Exception ex) { oSource.SetException(ex); }
                // The callback runs after the result is set, so calling End inside the callback
                // does not block.
                p_fnCallback?.Invoke(oSource.Task);
            }, TaskCreationOptions.LongRunning);
            return oSource.Task;
        }

        internal static T end<T>(IAsyncResult p_oResult)
        {
            // GetResult blocks until the task finishes and rethrows the work's own exception
            // rather than an AggregateException.
            return ((Task<T>)p_oResult).GetAwaiter().GetResult();
        }

        private class BatchBodyWriter : BodyWriter
        {
            private readonly List<string> m_lstEnvelopes;

            /// <summary>
            /// Passing true marks the body as buffered, so the batch message can be written or
            /// copied more than once.
            /// </summary>
            public BatchBodyWriter(List<string> p_lstEnvelopes) : base(true)
            {
                m_lstEnvelopes = p_lstEnvelopes;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                // The body is laid out as Batch with one Message element per envelope. Each
                // envelope is escaped as text, which is the layout EnqueueBatch reads back.
                writer.WriteStartElement(BatchElement);
                foreach (string sEnvelope in m_lstEnvelopes)
                    writer.WriteElementString(MessageElement, sEnvelope);
                writer.WriteEndElement();
            }
        }
    }
}
