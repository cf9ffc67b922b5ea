/*
 * Turns a failed REST call into a typed service fault when it can. A ProtocolException wrapping a
 * WebException has its seekable response body rewound and read as TServiceFault with a
 * DataContractSerializer. A parsed fault goes to serviceFaultHandler or, when no handler is given,
 * is thrown inside a WcfServiceException. Anything not handled this way goes to exceptionHandler,
 * or else the original exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public static class WcfRestExceptionHelper<TServiceFault> where TServiceFault : class
    {
        /// <summary>
        /// Static for each closed generic type. The key is always typeof(TServiceFault), so each
        /// dictionary holds at most one serializer, built on first use.
        /// </summary>
        private static IDictionary<Type, DataContractSerializer> cachedSerializers = new Dictionary<Type, DataContractSerializer>();

        public static void HandleRestServiceError(Exception exception, System.Action<TServiceFault> serviceFaultHandler = null, System.Action<Exception> exceptionHandler = null)
        {
            bool exceptionHandled = false;

            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            var protocolException = exception as ProtocolException;
            if (protocolException != null)
            {
                var httpException = protocolException.InnerException as WebException;
                if (httpException != null)
                {
                    var httpResponseStream = httpException.Response.GetResponseStream();

                    if (httpResponseStream != null && httpResponseStream.CanSeek)
                    {
                        // Reads the body from the start, wherever the stream position was left.
                        httpResponseStream.Seek(0, SeekOrigin.Begin);

                        TServiceFault restServiceFault = null;
                        try
                        {
                            // A body that is not a valid fault leaves restServiceFault null, and
                            // control falls through to the generic handling below.
                            restServiceFault = (TServiceFault)GetSerializer(typeof(TServiceFault)).ReadObject(httpResponseStream);
                        }
                        catch (Exception)
                        {
                        }

                        if (serviceFaultHandler != null && restServiceFault != null)
                        {
                            serviceFaultHandler(restServiceFault);
                            exceptionHandled = true;
                        }
                        else if (serviceFaultHandler == null && restServiceFault != null)
                        {
                            throw new WcfServiceException<TServiceFault> { ServiceFault = restServiceFault };
                        }
                    }
                }
            }

            // Example: a fault handler is given but the body does not parse, so exceptionHandled
            // stays false and exceptionHandler or the rethrow applies.
            if (!exceptionHandled && exceptionHandler != null)
            {
                exceptionHandler(exception);
            }
            else if (!exceptionHandled)
            {
                throw exception;
            }
        }

        private static DataContractSerializer GetSerializer(Type classSpecificSerializer)
        {
            if (!cachedSerializers.ContainsKey(classSpecificSerializer))
            {
                cachedSerializers.Add(classSpecificSerializer, new DataContractSerializer(classSpecificSerializer));
            }
            return cachedSerializers[classSpecificSerializer];
        }
    }
}
