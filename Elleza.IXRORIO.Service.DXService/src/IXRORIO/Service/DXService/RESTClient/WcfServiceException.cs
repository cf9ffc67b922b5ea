/*
 * Exception that carries a deserialized service fault in ServiceFault, with a fixed message
 * directing callers to it.
 */
using System;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public class WcfServiceException<TServiceError> : Exception where TServiceError : class
    {
        public WcfServiceException()
            : base("A service error occured. Please inspect the ServiceError property for details.")
        { }

        public TServiceError ServiceFault { get; set; }
    }
}
