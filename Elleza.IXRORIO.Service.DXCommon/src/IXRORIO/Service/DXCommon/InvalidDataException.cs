/*
 * Defines a serializable exception derived from ApplicationException, with constructors for no
 * arguments, a message, or a message plus inner exception, each passed unchanged to the base
 * class.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.DXCommon
{
    [Serializable]
    public class InvalidDataException : System.ApplicationException
    {
        #region Construction

        public InvalidDataException()
            : base()
        {
        }

        public InvalidDataException(string p_sMessage)
            : base(p_sMessage)
        {
        }

        public InvalidDataException(string p_sMessage, System.Exception p_oInnerException)
            : base(p_sMessage, p_oInnerException)
        {
        }

        /// <summary>
        /// Called by runtime serialization to rebuild the exception from its stored data, which the
        /// Serializable attribute relies on.
        /// </summary>
        protected InvalidDataException(SerializationInfo p_oInfo, StreamingContext p_structContext)
            : base(p_oInfo, p_structContext)
        {
        }

        #endregion
    }
}
