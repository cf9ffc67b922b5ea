/*
 * Builds client session channels over a plain request channel factory: each created channel wraps
 * a fresh inner request channel in an HttpSessionRequestChannel, which carries a session id of its
 * own. Opening, closing and aborting are passed on to the inner factory.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Client factory that gives each inner request channel a session of its own.
    /// </summary>
    class HttpSessionChannelFactory : ChannelFactoryBase<IRequestSessionChannel>
    {
        private readonly IChannelFactory<IRequestChannel> m_oInnerFactory;

        public HttpSessionChannelFactory(IChannelFactory<IRequestChannel> p_oInnerFactory, BindingContext p_oContext)
            : base(p_oContext.Binding)
        {
            m_oInnerFactory = p_oInnerFactory;
        }

        protected override IRequestSessionChannel OnCreateChannel(EndpointAddress address, Uri via)
        {
            return new HttpSessionRequestChannel(this, m_oInnerFactory.CreateChannel(address, via));
        }

        public override T GetProperty<T>()
        {
            // Properties the base factory does not supply, such as the message version, come from
            // the inner factory.
            return base.GetProperty<T>() ?? m_oInnerFactory.GetProperty<T>();
        }

        protected override void OnOpen(TimeSpan timeout) { m_oInnerFactory.Open(timeout); }
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return m_oInnerFactory.BeginOpen(timeout, callback, state); }
        protected override void OnEndOpen(IAsyncResult result) { m_oInnerFactory.EndOpen(result); }
        /// <summary>
        /// The base close runs first and closes the channels made here, so their CloseSession
        /// requests can still go out before the inner factory closes.
        /// </summary>
        protected override void OnClose(TimeSpan timeout) { base.OnClose(timeout); m_oInnerFactory.Close(timeout); }
        protected override void OnAbort() { base.OnAbort(); m_oInnerFactory.Abort(); }
    }
}
