/*
 * Exception type for rejected data, with the usual message, inner-exception and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    [Serializable]
    public class InvalidDataException : ApplicationException
    {
        public InvalidDataException()
        {
        }
        public InvalidDataException(string p_sMessage)
            : base(p_sMessage)
        {
        }
        public InvalidDataException(string p_sMessage, Exception p_oInnerException)
            : base(p_sMessage, p_oInnerException)
        {
        }
        /// <summary>
        /// Needed by [Serializable] so the exception can be rebuilt from serialized state.
        /// </summary>
        protected InvalidDataException(SerializationInfo p_oInfo, StreamingContext p_structContext)
            : base(p_oInfo, p_structContext)
        {
        }

    }
}
