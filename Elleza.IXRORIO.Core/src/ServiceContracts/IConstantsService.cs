/*
 * Exposes create, update and list routes for tenant constants. POST creates from the body and
 * returns a Constant, PUT updates from the body and returns a bool, and GET lists them all. The
 * Constant type is fully qualified because its namespace is not imported.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;


namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IConstantsService
    {
        // Misc        
        [OperationContract]
        [WebInvoke(UriTemplate = "CreateConstant", Method = "POST")]
        Elleza.IXRORIO.Core.DataContracts.Tenants.Constant CreateConstant(Elleza.IXRORIO.Core.DataContracts.Tenants.Constant instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "UpdateConstant", Method = "PUT")]
        bool UpdateConstant(Elleza.IXRORIO.Core.DataContracts.Tenants.Constant instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllConstants/")]
        List<Elleza.IXRORIO.Core.DataContracts.Tenants.Constant> GetAllConstants();
    }
}
