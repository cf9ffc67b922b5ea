/*
 * Declares an internal WCF REST contract that creates an integration activity from a POST to the
 * base address.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    interface IIntegrationActivityService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        IntegrationActivity CreateIntegrationActivity(IntegrationActivity instance);
    }
}
