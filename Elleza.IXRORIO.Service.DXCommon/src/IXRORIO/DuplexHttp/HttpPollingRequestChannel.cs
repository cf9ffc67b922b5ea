using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Client side: each message goes out as a request of the inner session channel. An operation
    /// marked Start begins polling the server for callbacks; Stop, or a CorrelatedStop for every
    /// start action still polling, ends it. Callbacks of the poll replies are received here.
    /// </summary>
    class HttpPollingRequestChannel : HttpPollingChannel
    {
        private readonly IRequestSessionChannel m_oInnerChannel;
        private readonly TimeSpan m_tsPollingInterval;
        private readonly TimeSpan m_tsPollingReplyInterval;
        private readonly ICollection<PollingOperation> m_colOperations;
        private readonly HashSet<string> m_setStartedActions = new HashSet<string>();
        private readonly object m_oSync = new object();
        private Thread m_tPolling;

        public HttpPollingRequestChannel(ChannelManagerBase p_oFactory, IRequestSessionChannel p_oInnerChannel, TimeSpan p_tsPollingInterval,
            TimeSpan p_tsPollingReplyInterval, ICollection<PollingOperation> p_colOperations)
            : base(p_oFactory, p_oInnerChannel, new DuplexHttpSession(p_oInnerChannel.Session))
        {
            m_oInnerChannel = p_oInnerChannel;
            m_tsPollingInterval = p_tsPollingInterval;
            m_tsPollingReplyInterval = p_tsPollingReplyInterval;
            m_colOperations = p_colOperations;
        }

        public override EndpointAddress LocalAddress { get { return null; } }
        public override EndpointAddress RemoteAddress { get { return m_oInnerChannel.RemoteAddress; } }
        public override Uri Via { get { return m_oInnerChannel.Via; } }
        protected override MessageVersion Version { get { return m_oInnerChannel.GetProperty<MessageVersion>() ?? MessageVersion.Default; } }

        public override void Send(Message message, TimeSpan timeout)
        {
            string sAction = message.Headers.Action;
            TraceHelper.WriteLine("HttpPollingRequestChannel.Send " + sAction, "DuplexHttp");
            EnqueueBatch(m_oInnerChannel.Request(message, timeout));

            PollingOperation oOperation = m_colOperations.FirstOrDefault(x => x.MessageAction == sAction);
            if (oOperation == null)
                return;

            lock (m_oSync)
            {
                switch (oOperation.PollingAction)
                {
                    case PollingAction.Start:
                        m_setStartedActions.Add(sAction);
                        startPolling(oOperation.PollingInterval == TimeSpan.MinValue ? m_tsPollingInterval : oOperation.PollingInterval);
                        break;
                    case PollingAction.Stop:
                        m_setStartedActions.Clear();
                        break;
                    case PollingAction.CorrelatedStop:
                        m_setStartedActions.ExceptWith(oOperation.StartActions);
                        break;
                }
            }
        }

        /// <summary>
        /// Without polling marks, as from Mono's client, which passes operation behaviors no binding
        /// parameters, the channel polls for as long as it is open.
        /// </summary>
        protected override void OnOpened()
        {
            base.OnOpened();
            if (m_colOperations.Count > 0)
                return;
            lock (m_oSync)
            {
                m_setStartedActions.Add(PollAction);
                startPolling(m_tsPollingInterval);
            }
        }

        private void startPolling(TimeSpan p_tsInterval)
        {
            if (m_tPolling != null && m_tPolling.IsAlive)
                return;

            m_tPolling = new Thread(() => poll(p_tsInterval)) { IsBackground = true, Name = "DuplexHttp polling" };
            m_tPolling.Start();
        }

        /// <summary>
        /// Polls while a start action is active and the channel is open. The server holds each
        /// poll until it has callbacks or its reply interval passes; a polling interval of
        /// TimeSpan.MaxValue (the default) polls again at once.
        /// </summary>
        private void poll(TimeSpan p_tsInterval)
        {
            TimeSpan tsTimeout = m_tsPollingReplyInterval > TimeSpan.Zero ? m_tsPollingReplyInterval : DefaultReceiveTimeout;
            while (State == CommunicationState.Opened)
            {
                lock (m_oSync)
                {
                    if (m_setStartedActions.Count == 0)
                    {
                        m_tPolling = null;
                        return;
                    }
                }

                try
                {
                    EnqueueBatch(m_oInnerChannel.Request(Message.CreateMessage(Version, PollAction), tsTimeout));
                }
                catch (Exception ex)
                {
                    TraceHelper.WriteLine("HttpPollingRequestChannel poll failed: " + ex.Message, "DuplexHttp");
                    if (State != CommunicationState.Opened)
                        return;
                    Thread.Sleep(1000);
                }

                if (p_tsInterval > TimeSpan.Zero && p_tsInterval != TimeSpan.MaxValue)
                    Thread.Sleep(p_tsInterval);
            }
        }
    }
}
