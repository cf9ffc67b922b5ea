/*
 * Declares a WCF REST contract for TMACField records: GET lists them or fetches one by string id,
 * POST creates one and returns it, and PUT updates one and returns a bool.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ITMACFieldService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllTMACFields/")]
        List<TMACField> GetAllTMACFields();

        /// <summary>
        /// The id comes from the path as a string because UriTemplate path variables must be
        /// strings.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetTMACField/{id}")]
        TMACField GetTMACField(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "CreateTMACField", Method = "POST")]
        TMACField CreateTMACField(TMACField instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateTMACField", Method = "PUT")]
        bool UpdateTMACField(TMACField instance);
    }
}
