using System;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    /// <summary>
    /// Session layer over plain HTTP request/reply channels, for a transport that builds no session
    /// channels (Mono's): the client gives each channel a session id that travels in a SOAP header of
    /// every request, and the server sorts the requests by that id into one reply session channel per
    /// client. A session ends when its client closes or sends nothing for InactivityTimeout.
    /// </summary>
    public class HttpSessionBindingElement : BindingElement
    {
        internal const string SessionIdHeader = "SessionId";
        internal const string SessionNamespace = "http://ixrorio.elleza.com/DuplexHttp";
        internal const string CloseSessionAction = "http://ixrorio.elleza.com/DuplexHttp/CloseSession";

        public HttpSessionBindingElement()
        {
            InactivityTimeout = TimeSpan.FromMinutes(10);
        }

        protected HttpSessionBindingElement(HttpSessionBindingElement toBeCloned)
        {
            InactivityTimeout = toBeCloned.InactivityTimeout;
        }

        public TimeSpan InactivityTimeout { get; set; }

        public override BindingElement Clone()
        {
            return new HttpSessionBindingElement(this);
        }

        public override T GetProperty<T>(BindingContext context)
        {
            return context.GetInnerProperty<T>();
        }

        public override bool CanBuildChannelFactory<TChannel>(BindingContext context)
        {
            return typeof(TChannel) == typeof(IRequestSessionChannel) && context.CanBuildInnerChannelFactory<IRequestChannel>();
        }

        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            if (!CanBuildChannelFactory<TChannel>(context))
            {
                throw new InvalidOperationException("Unsupported channel type");
            }
            return (IChannelFactory<TChannel>)(object)new HttpSessionChannelFactory(context.BuildInnerChannelFactory<IRequestChannel>(), context);
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            return typeof(TChannel) == typeof(IReplySessionChannel) && context.CanBuildInnerChannelListener<IReplyChannel>();
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            if (!CanBuildChannelListener<TChannel>(context))
            {
                throw new InvalidOperationException("Unsupported channel type");
            }
            return (IChannelListener<TChannel>)(object)new HttpSessionChannelListener(context.BuildInnerChannelListener<IReplyChannel>(), context, InactivityTimeout);
        }
    }

    /// <summary>
    /// The session of one client: the same id on both sides.
    /// </summary>
    class HttpSession : IInputSession, IOutputSession
    {
        public HttpSession(string p_sId)
        {
            Id = p_sId;
        }

        public string Id { get; private set; }
    }
}
