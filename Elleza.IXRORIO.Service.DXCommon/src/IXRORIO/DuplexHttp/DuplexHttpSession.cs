/*
 * Adapts an inbound or outbound WCF session to IDuplexSession so a duplex channel can expose it.
 * Id forwards to the wrapped session. The synchronous CloseOutputSession overloads only write a
 * trace line and send nothing, while the asynchronous close members throw.
 */
using System;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    class DuplexHttpSession : IDuplexSession
    {
        /// <summary>
        /// Holds whichever session was passed in. Both session kinds are ISession, which is all Id
        /// needs.
        /// </summary>
        private ISession _session;

        public DuplexHttpSession(IInputSession inputSession)
        {
            _session = inputSession;
        }

        public DuplexHttpSession(IOutputSession outputSession)
        {
            _session = outputSession;
        }

        public IAsyncResult BeginCloseOutputSession(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IAsyncResult BeginCloseOutputSession(AsyncCallback callback, object state)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void CloseOutputSession(TimeSpan timeout)
        {
            TraceHelper.WriteLine("DuplexHttpSession:CloseOutputSession(TimeSpan timeout) : not implemented", "DuplexHttp");
        }

        public void CloseOutputSession()
        {
            TraceHelper.WriteLine("DuplexHttpSession:CloseOutputSession() : not implemented", "DuplexHttp");
        }

        public void EndCloseOutputSession(IAsyncResult result)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string Id
        {
            get { return _session.Id; }
        }
    }
}
