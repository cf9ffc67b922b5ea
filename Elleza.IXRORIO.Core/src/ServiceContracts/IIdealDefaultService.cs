/*
 * Declares the WCF REST contract for listing, creating, updating and deleting ideal default
 * records.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IIdealDefaultService
    {

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllIdealDefaults/")]
        List<IdealDefault> GetAllIdealDefaults();

        [OperationContract]
        [WebInvoke(UriTemplate = "CreateIdealDefault", Method = "POST")]
        IdealDefault CreateIdealDefault(IdealDefault instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateIdealDefault", Method = "PUT")]
        bool UpdateIdealDefault(IdealDefault instance);

        /// <summary>
        /// Deletion is a PUT that carries the full record on its own literal path, not an HTTP
        /// DELETE.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "DeleteIdealDefault", Method = "PUT")]
        bool DeleteIdealDefault(IdealDefault instance);
    }
}
