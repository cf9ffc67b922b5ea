/*
 * Turns transport failures into DCI error replies. IsConnectionError decides whether an exception
 * came from the HTTP, web or CConnectionException layer. CheckForConnectionError uses that test to
 * build an error response addressed back to the request's sender, and returns null for any other
 * exception.
 */
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication
{
    public class DCIMessageErrorHandler
    {
        public static bool IsConnectionError(Exception ex)
        {
            // Only the exception itself is checked here, and below, the direct children of an
            // AggregateException. For example, an HttpRequestException stored as the
            // InnerException of some other exception type gives false.
            var innerException = (ex is HttpRequestException || ex is WebException || ex is CConnectionException) ? ex : null;
            if (innerException is null)
            {
                innerException = (ex as AggregateException)?.InnerExceptions?.FirstOrDefault(x => x is HttpRequestException || x is WebException || x is CConnectionException);
            }
            return innerException != null;
        }

        public static ADCIMessage CheckForConnectionError(ADCIMessage p_request, string p_version, Exception ex)
        {
            // Stays null for non-connection errors, so the caller must handle a null result. The
            // reply copies RemoteEndpoint and sets OriginMessageId so it pairs with the request,
            // which means p_request is dereferenced only on the error path.
            ADCIMessage errorMsg = null;
            if (IsConnectionError(ex))
            {
                errorMsg = new ErrorFactory(p_version)
                .Create(
                    ADCIMessage.MessageIntent.Response,
                    p_request.MachineID,
                    p_request.MachineName,
                    "The machine is not accessible, please ensure the machine is accessible by Elleza DataXchange.");
                errorMsg.RemoteEndpoint = p_request.RemoteEndpoint;
                errorMsg.OriginMessageId = p_request.MessageId;
            }

            return errorMsg;
        }
    }
}
