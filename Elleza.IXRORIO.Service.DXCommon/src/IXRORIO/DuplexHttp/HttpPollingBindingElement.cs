/*
 * Binding element that turns a request/reply session channel stack into a duplex session channel
 * over HTTP polling. On the client it wraps the inner IRequestSessionChannel factory in
 * HttpPollingChannelFactory. It passes along the polling intervals and the PollingOperation list
 * that DuplexHttpPollingBehavior left in the binding parameters. On the service it wraps the inner
 * IReplySessionChannel listener in HttpPollingChannelListener, with the batch, undelivered-message
 * and maximum reply-interval limits. All five settings start from HttpPollingDefaults unless a
 * constructor or property sets them.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Elleza.IXRORIO.DuplexHttp
{
    public class HttpPollingBindingElement : BindingElement
    {
        private TimeSpan pollingInterval;
        private Int32 maxMessagesInBatch;
        private Int32 maxUndeliveredMessages;
        private TimeSpan pollingReplyInterval;
        private TimeSpan maxPollingReplyInterval;
  
        public HttpPollingBindingElement()
            : base()
        {
            this.pollingInterval = HttpPollingDefaults.PollingInterval;
            this.pollingReplyInterval = HttpPollingDefaults.PollingReplyInterval;
            this.maxPollingReplyInterval = HttpPollingDefaults.MaxPollingReplyInterval;
            this.maxMessagesInBatch = HttpPollingDefaults.MaxMessagesInBatch;
            this.maxUndeliveredMessages = HttpPollingDefaults.MaxUndeliveredMessages;
        }

        /// <summary>
        /// Same as the default constructor except for the polling interval.
        /// </summary>
        public HttpPollingBindingElement(TimeSpan pollingInterval)
        {
            this.pollingInterval = pollingInterval;
            this.pollingReplyInterval = HttpPollingDefaults.PollingReplyInterval;
            this.maxPollingReplyInterval = HttpPollingDefaults.MaxPollingReplyInterval;
            this.maxMessagesInBatch = HttpPollingDefaults.MaxMessagesInBatch;
            this.maxUndeliveredMessages = HttpPollingDefaults.MaxUndeliveredMessages;
        }

        /// <summary>
        /// Copies every setting. A new field has to be copied here too, or the clones WCF makes of
        /// the binding lose it.
        /// </summary>
        protected HttpPollingBindingElement(HttpPollingBindingElement toBeCloned)
        {
            this.pollingInterval = toBeCloned.pollingInterval;
            this.pollingReplyInterval = toBeCloned.pollingReplyInterval;
            this.maxPollingReplyInterval = toBeCloned.maxPollingReplyInterval;
            this.maxMessagesInBatch = toBeCloned.maxMessagesInBatch;
            this.maxUndeliveredMessages = toBeCloned.maxUndeliveredMessages;
        }

        public override BindingElement Clone()
        {
            return new HttpPollingBindingElement(this);
        }

        public override T GetProperty<T>(BindingContext context)
        {
            // Adds no properties of its own, so every query goes to the elements below.
            return context.GetInnerProperty<T>();
        }

        public override bool CanBuildChannelFactory<TChannel>(BindingContext context)
        {
            // Only IDuplexSessionChannel is offered, and only when the inner stack can make
            // session request channels, which is the shape HttpPollingChannelFactory wraps.
            return typeof(TChannel) == typeof(IDuplexSessionChannel) &&
               context.CanBuildInnerChannelFactory<IRequestSessionChannel>();
        }

        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            if (!this.CanBuildChannelFactory<TChannel>(context))
            {
                throw new InvalidOperationException("Unsupported channel type");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Read at build time, so operation behaviors must have added their parameters before
            // the factory is built.
            ICollection<PollingOperation> operationParams = this.getOperationParams(context);
            return (IChannelFactory<TChannel>)(object)new HttpPollingChannelFactory(context.BuildInnerChannelFactory<IRequestSessionChannel>(),
                context,this.pollingInterval,this.pollingReplyInterval, operationParams);
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            // The service side mirrors the client: duplex session channels built over inner reply
            // session channels.
            return typeof(TChannel) == typeof(IDuplexSessionChannel) &&
               context.CanBuildInnerChannelListener<IReplySessionChannel>();
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            if (!this.CanBuildChannelListener<TChannel>(context))
            {
                throw new InvalidOperationException("Unsupported channel type");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return (IChannelListener<TChannel>)(object)new HttpPollingChannelListener(
                context.BuildInnerChannelListener<IReplySessionChannel>(),
                context, this.maxMessagesInBatch,this.maxUndeliveredMessages,this.maxPollingReplyInterval);
        }

        private ICollection<PollingOperation> getOperationParams(BindingContext context)
        {

            // Returns the live collection rather than a copy, so the factory and its channels
            // share what the behaviors added.
            DuplexHttpBindingParameter op = context.BindingParameters.Find<DuplexHttpBindingParameter>();

            if (op != null)
            {
                return op.OperationParams;
            }
            else
            {
                // With no polling behavior on any operation, the factory gets an empty list rather
                // than null.
                return new List<PollingOperation>();
            }
        }

        /// <summary>
        /// Client-side interval handed to each request channel. It defaults to TimeSpan.MaxValue.
        /// </summary>
        public TimeSpan PollingInterval
        {
            get { return this.pollingInterval; }
            set { this.pollingInterval = value; }
        }

        /// <summary>
        /// Used only by the service-side listener, like MaxUndeliveredMessages and
        /// MaxPollingReplyInterval. Changes apply only to listeners built afterwards.
        /// </summary>
        public Int32 MaxMessagesInBatch
        {
            get { return this.maxMessagesInBatch; }
            set { this.maxMessagesInBatch = value; }
        }

        public Int32 MaxUndeliveredMessages
        {
            get { return this.maxUndeliveredMessages; }
            set { this.maxUndeliveredMessages = value; }
        }

        /// <summary>
        /// Client-side, like PollingInterval, and read only when the channel factory is built.
        /// </summary>
        public TimeSpan PollingReplyInterval
        {
            get { return this.pollingReplyInterval; }
            set { this.pollingReplyInterval = value; }
        }

        public TimeSpan MaxPollingReplyInterval
        {
            get { return this.maxPollingReplyInterval; }
            set { this.maxPollingReplyInterval = value; }
        }
    }
}
