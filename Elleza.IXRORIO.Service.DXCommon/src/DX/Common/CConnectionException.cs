/*
 * Defines a serializable ApplicationException that signals a lost connection to hardware, with the
 * standard set of exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.DX.Common
{
    /// <summary>
    /// CConnectionException is an exception for communication loss with hardware
    /// </summary>
    [Serializable]
    public class CConnectionException : ApplicationException
    {
        string m_sMessage = string.Empty;
        public CConnectionException() { }
        public CConnectionException(string p_sMessage) : base(p_sMessage) { }
        public CConnectionException(string p_sMessage, Exception p_oInnerException) : base(p_sMessage, p_oInnerException) { }
        /// <summary>
        /// Used by the runtime when it rebuilds a serialized instance of this exception.
        /// </summary>
        protected CConnectionException(SerializationInfo p_oInfo, StreamingContext p_structContext) : base(p_oInfo, p_structContext) { }
    }
}
