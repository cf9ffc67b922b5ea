/*
 * Declares the WCF web contract for integration work: reading and updating work order operation
 * extension data, removing or retrying integration queue entries by id, recording integration
 * activity, building summarized queue events, and reading or writing integration settings. Each
 * operation is reached over HTTP through the method and route in its attributes.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IIntegrationService {

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/UpdateWorkOrderOperationExt/")]
        string UpdateWorkOrderOperationExt(WorkOrderOperationExtData instance);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/GetWorkOrderOperationExt/")]
        WorkOrderOperationExt GetWorkOrderOperationExt(WorkOrderOperationExtData instance);

        /// <summary>
        /// The {id} path segment is bound to the id parameter, so callers put the queue entry id in
        /// the URL and send no body; like every path variable here, it arrives as a string.
        /// </summary>
        [OperationContract]
        [WebInvoke( Method = "PUT", UriTemplate = "/DeleteIntegrationQueue/{id}")]
        bool DeleteIntegrationQueue(string id);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/IncrementAttemptIntegrationQueue/{id}")]
        bool IncrementAttemptIntegrationQueue(string id);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/InsertIntegrationActivity/")]
        IntegrationActivity InsertIntegrationActivity(IntegrationActivity instance);

        /// <summary>
        /// p_interval matches no template variable, so it is read from the request body rather than
        /// from the URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/CreateIntegrationQueueSummarizedEvents/")]
        bool CreateIntegrationQueueSummarizedEvents(string p_interval);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/GetIntegrationSetting/")]
        IntegrationSetting GetIntegrationSetting(IntegrationSetting instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/UpdateIntegrationSetting/")]
        bool UpdateIntegrationSetting(IntegrationSetting instance);

    }
}
