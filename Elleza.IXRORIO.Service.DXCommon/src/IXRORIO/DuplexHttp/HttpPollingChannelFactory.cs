/*
 * Client-side channel factory that builds each duplex session channel as an
 * HttpPollingRequestChannel over a fresh inner request session channel. The inner factory's open,
 * close and abort follow this factory's, so both stay in the same state. Every channel receives
 * the same polling intervals and the same shared PollingOperation collection.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    class HttpPollingChannelFactory : ChannelFactoryBase<IDuplexSessionChannel>
    {
        private const string Class = "HttpPollingChannelFactory";
        private TimeSpan pollingInterval;
        private TimeSpan pollingReplyInterval;
        private IChannelFactory<IRequestSessionChannel> innerChannelFactory;
        private ICollection<PollingOperation> operationParams;

        /// <summary>
        /// context.Binding gives the base its default open, close, send and receive timeouts.
        /// </summary>
        public HttpPollingChannelFactory(IChannelFactory<IRequestSessionChannel> innerChannelFactory,
            BindingContext context, TimeSpan pollingInterval, TimeSpan pollingReplyInterval, 
            ICollection<PollingOperation> operationParams)
            : base(context.Binding)
        {
            this.innerChannelFactory = innerChannelFactory;

            // Throws before the factory can be used when the binding has no inner request session
            // element.
            if (innerChannelFactory == null)
            {
                throw new InvalidOperationException("PollinigChannelFactory requires an inner IChannelFactory<IRequestChannel>.");
            }

            this.operationParams = operationParams;

            this.pollingInterval = pollingInterval;
            this.pollingReplyInterval = pollingReplyInterval;
        }

        protected override IDuplexSessionChannel OnCreateChannel(EndpointAddress address, Uri via)
        {
            TraceHelper.WriteLine("HttpPollingChannelFactory.OnCreateChannel()", "DuplexHttp");

            // One inner channel per outer channel, with the address and via passed straight
            // through.
            IRequestSessionChannel innerChannel = this.innerChannelFactory.CreateChannel(address, via);
            return new HttpPollingRequestChannel(this, innerChannel, this.pollingInterval, 
                this.pollingReplyInterval,this.operationParams);
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // Returns the inner factory's IAsyncResult directly, so OnEndOpen must pass that same
            // result back to the inner factory.
            return innerChannelFactory.BeginOpen(timeout, callback, state);
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            innerChannelFactory.EndOpen(result);
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return innerChannelFactory.BeginClose(timeout, callback, state);
        }

        protected override void OnEndClose(IAsyncResult result)
        {
            innerChannelFactory.EndClose(result);
        }

        protected override void OnOpen(TimeSpan timeout)
        {
            innerChannelFactory.Open(timeout);
        }

        protected override void OnAbort()
        {
            // The base abort first aborts the channels this factory created, and then the inner
            // factory is aborted.
            base.OnAbort();
            this.innerChannelFactory.Abort();
        }

        /// <summary>
        /// The base closes the channels made here first (Mono's client closes only the factory).
        /// </summary>
        protected override void OnClose(TimeSpan timeout)
        {
            base.OnClose(timeout);
            this.innerChannelFactory.Close(timeout);
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            TraceHelper.WriteLine("HttpPollingChannelFactory.OnOpened()", "DuplexHttp");
        }
    }
}
