/*
 * Declares a single GET operation that lists TMACJob records for one equipment process, whose id
 * is bound from the path variable named after the parameter.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ITMACJobService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllTMACJobsByEquipmentProcessId/{p_sEquipmentProcessId}")]
        List<TMACJob> GetAllTMACJobsByEquipmentProcessId(string p_sEquipmentProcessId);
    }
}
