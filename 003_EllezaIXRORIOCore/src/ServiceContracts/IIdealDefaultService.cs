using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    /// <summary>
    /// Contract for default ideal cycle times.
    /// </summary>
    [ServiceContract]
    public interface IIdealDefaultService
    {

        [WebGet(UriTemplate = "/GetAllIdealDefaults/")]
        List<IdealDefault> GetAllIdealDefaults();

        [WebInvoke(UriTemplate = "CreateIdealDefault", Method = "POST")]
        IdealDefault CreateIdealDefault(IdealDefault instance);

        [WebInvoke(UriTemplate = "UpdateIdealDefault", Method = "PUT")]
        bool UpdateIdealDefault(IdealDefault instance);

        /// <summary>
        /// Deletion uses PUT with the full object in the body, not the DELETE verb.
        /// </summary>
        [WebInvoke(UriTemplate = "DeleteIdealDefault", Method = "PUT")]
        bool DeleteIdealDefault(IdealDefault instance);
    }
}
