/*
 * Declares a WCF REST contract to list, fetch, create and update TMACCurrentStatus records: GET
 * for reads, POST to create and PUT to update.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ITMACCurrentStatusService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllTMACCurrentStatuses/")]
        List<TMACCurrentStatus> GetAllTMACCurrentStatuses();

        [OperationContract]
        [WebGet(UriTemplate = "/GetTMACCurrentStatus/{id}")]
        TMACCurrentStatus GetTMACCurrentStatus(string id);

        /// <summary>
        /// The template has no leading slash but still resolves against the service base address.
        /// Create returns a TMACCurrentStatus, while update returns only a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "CreateTMACCurrentStatus", Method = "POST")]
        TMACCurrentStatus CreateTMACCurrentStatus(TMACCurrentStatus instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateTMACCurrentStatus", Method = "PUT")]
        bool UpdateTMACCurrentStatus(TMACCurrentStatus instance);
    }
}
