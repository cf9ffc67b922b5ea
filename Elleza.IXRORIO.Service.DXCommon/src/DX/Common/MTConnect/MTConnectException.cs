/*
 * A serializable exception type with no state of its own; each constructor hands its arguments to
 * ApplicationException.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.DX.Common.MTConnect
{
    /// <summary>
    /// Summary description for MTConnectException.
    /// </summary>
    [Serializable]
    public class MTConnectException : ApplicationException
    {
        public MTConnectException()
        {

        }

        public MTConnectException(string p_sMessage)
            : base(p_sMessage)
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException so the original cause and its stack trace
        /// survive rethrowing.
        /// </summary>
        public MTConnectException(string p_sMessage, Exception p_oInnerException)
            : base(p_sMessage, p_oInnerException)
        {
        }

        /// <summary>
        /// Serialization constructor that lets formatter-based deserialization rebuild the
        /// exception.
        /// </summary>
        protected MTConnectException(SerializationInfo p_oInfo, StreamingContext p_structContext)
            : base(p_oInfo, p_structContext)
        {

        }
    }
}
