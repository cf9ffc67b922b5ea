/*
 * Declares a single GET operation that lists TMACTool records for one equipment process, whose id
 * is bound from the path variable named after the parameter.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface ITMACToolService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllTMACToolsByEquipmentProcessId/{p_sEquipmentProcessId}")]
        List<TMACTool> GetAllTMACToolsByEquipmentProcessId(string p_sEquipmentProcessId);
    }
}
