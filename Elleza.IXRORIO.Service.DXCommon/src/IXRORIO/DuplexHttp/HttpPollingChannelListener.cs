/*
 * Service-side channel listener that turns each inner reply session channel into an
 * HttpPollingReplyChannel exposed as a duplex session channel. Both accept paths, synchronous and
 * Begin/End, take a channel from the inner listener. Each wraps it with the same batch,
 * undelivered-message and reply-interval limits. Waiting, opening, closing, Uri and property
 * lookups go straight to the inner listener. The asynchronous calls hand back the inner listener's
 * IAsyncResult, so each End call must receive the result from the matching Begin call here.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    class HttpPollingChannelListener : ChannelListenerBase<IDuplexSessionChannel>
    {
        private const string Class = "HttpPollingChannelListener";

        // The listener of the inner channel that does real work of acceptiong messags
        private IChannelListener<IReplySessionChannel> innerChannelListener;
        /// <summary>
        /// Limits copied into every reply channel this listener creates. The listener itself does
        /// not apply them.
        /// </summary>
        private Int32 maxMessagesInBatch;
        private Int32 maxUndeliveredMessages;
        private TimeSpan maxPollingReplyInterval;

        /// <summary>
        /// The binding supplies default timeouts to the base, as in the factory.
        /// </summary>
        public HttpPollingChannelListener(IChannelListener<IReplySessionChannel> innerChannelListener, BindingContext context, 
            Int32 maxMessagesInBatch, Int32 maxUndeliveredMessages, TimeSpan maxPollingReplyInterval)
            : base(context.Binding)
        {
            TraceHelper.WriteLine("HttpPollingChannelListener ctor (IDuplexSessionChannel)", "DuplexHttp");
            this.innerChannelListener = innerChannelListener;
            this.maxMessagesInBatch = maxMessagesInBatch;
            this.maxUndeliveredMessages = maxUndeliveredMessages;
            this.maxPollingReplyInterval = maxPollingReplyInterval;
            // Checked after the fields are set, but a null inner listener still stops
            // construction.
            if (innerChannelListener == null)
            {
                throw new InvalidOperationException("HttpPollingChannelListener requires an inner IChannelListener.");
            }
        }

        protected override IDuplexSessionChannel OnAcceptChannel(TimeSpan timeout)
        {
            TraceHelper.WriteLine("HttpPollingChannelListener.OnAcceptChannel. calling innerChannelListener.AcceptChannel to get it's channel", "DuplexHttp");
            IReplySessionChannel innerChannel = innerChannelListener.AcceptChannel(timeout);

            TraceHelper.WriteLine("HttpPollingChannelListenerOnAcceptChannel. received innerChannel and now creating HttpPollingReplyChannel", "DuplexHttp");
            return this.wrapChannel(innerChannel);
        }

        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            TraceHelper.WriteLine("HttpPollingChannelListener.OnBeginAcceptChannel.", "DuplexHttp");
            // Returns the inner result itself, so no wrapping happens until OnEndAcceptChannel.
            return innerChannelListener.BeginAcceptChannel(timeout, callback, state);
        }

        protected override IDuplexSessionChannel OnEndAcceptChannel(IAsyncResult result)
        {
            TraceHelper.WriteLine("HttpPollingChannelListener.OnEndAcceptChannel. Calling inner listener end accept to get an innerChannel", "DuplexHttp");
            // Must be given the result from OnBeginAcceptChannel, which belongs to the inner
            // listener.
            IReplySessionChannel innerChannel = innerChannelListener.EndAcceptChannel(result);

            TraceHelper.WriteLine("HttpPollingChannelListener.OnEndAcceptChannel. received innerChannel and now creating HttpPollingReplyChannel", "DuplexHttp");
            return this.wrapChannel(innerChannel);
        }

        private IDuplexSessionChannel wrapChannel(IReplySessionChannel innerChannel)
        {
            // A null inner channel is passed on as null instead of being wrapped. WCF listeners
            // return null from accept once they stop accepting, so that signal reaches the caller.
            if (innerChannel == null)
            {
                return null;
            }
            return new HttpPollingReplyChannel(this,innerChannel,this.maxMessagesInBatch,
                this.maxUndeliveredMessages,this.maxPollingReplyInterval);
        }

        protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            TraceHelper.WriteLine("HttpPollingChannelListener.OnBeginWaitForChannel", "DuplexHttp");
            return this.innerChannelListener.BeginWaitForChannel(timeout, callback, state);
        }

        protected override bool OnEndWaitForChannel(IAsyncResult result)
        {
            TraceHelper.WriteLine("HttpPollingChannelListener.OnEndWaitForChannel", "DuplexHttp");
            return this.innerChannelListener.EndWaitForChannel(result);
        }

        protected override bool OnWaitForChannel(TimeSpan timeout)
        {
            TraceHelper.WriteLine("HttpPollingChannelListener.OnWaitForChannel", "DuplexHttp");
            // Only checks for a pending inner channel. No outer channel is created until accept.
            return this.innerChannelListener.WaitForChannel(timeout);
        }


        public override Uri Uri
        {
            get { return innerChannelListener.Uri; }
        }

        public override T GetProperty<T>()
        {
            // Properties are looked up on the inner listener alone.
            return innerChannelListener.GetProperty<T>();
        }

        protected override void OnOpen(TimeSpan timeout)
        {
            innerChannelListener.Open(timeout);
        }

        protected override void OnAbort()
        {
            // Abort and close touch nothing but the inner listener, since this listener keeps no
            // list of the channels it wrapped.
            this.innerChannelListener.Abort();
        }

        protected override void OnClose(TimeSpan timeout)
        {
            innerChannelListener.Close(timeout);
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return innerChannelListener.BeginOpen(timeout, callback, state);
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return innerChannelListener.BeginClose(timeout, callback, state);
        }

        protected override void OnEndClose(IAsyncResult result)
        {
            innerChannelListener.EndClose(result);
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            innerChannelListener.EndOpen(result);
        }
    }

}
