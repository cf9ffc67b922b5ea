using System;

namespace Elleza.IXRORIO.Service.DXService.Communication.OPC
{
    /// <summary>
    /// Short log messages for the errors an OPC UA connection attempt commonly meets.
    /// </summary>
    public static class ErrorHelper
    {
        /// <summary>
        /// A general message for OPC UA service results, socket errors and timeouts; empty for any
        /// other exception, which the callers then log in full.
        /// </summary>
        public static string GetMessageForException(Exception p_oException)
        {
            if (p_oException is Opc.Ua.ServiceResultException || p_oException is System.Net.Sockets.SocketException || p_oException is TimeoutException)
            {
                return "OPC UA connection error: " + p_oException.Message;
            }
            return string.Empty;
        }
    }
}
