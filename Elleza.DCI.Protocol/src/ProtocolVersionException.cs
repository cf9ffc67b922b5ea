/*
 * Declares an Exception subclass whose only members are three constructors, each forwarding its
 * arguments to the matching base constructor.
 */
using System;

namespace Elleza.DCI.Protocol
{
    public class ProtocolVersionException : Exception
    {
        public ProtocolVersionException()
            : base()
        { }

        public ProtocolVersionException(string p_sMessage)
            : base(p_sMessage)
        { }

        /// <summary>
        /// The inner exception stays reachable through InnerException.
        /// </summary>
        public ProtocolVersionException(string p_sMessage, Exception p_oInnerException)
            : base(p_sMessage, p_oInnerException)
        { }
    }
}
