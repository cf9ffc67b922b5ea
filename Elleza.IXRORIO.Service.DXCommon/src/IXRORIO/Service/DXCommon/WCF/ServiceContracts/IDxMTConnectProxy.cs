using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts
{
    /// <summary>
    /// Forwards MTConnect requests to agents, taking the request details from a JSON body.
    /// </summary>
    [ServiceContract]
    public interface IDxMTConnectProxy
    {
        /// <summary>
        /// Uses the MTConnect Standard when sending uri to external agents
        /// using path validataion and query filtering.
        /// In the context: .../current?path=//Axes//*Position* 
        /// </summary>
        /// <param name="p_body"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/RequestWithValidation/", Method = "POST", RequestFormat = WebMessageFormat.Json)]
        string RequestWithValidation(MTConnectProxyParameters p_body);

        /// <summary>
        /// Uses the MTConnect Standard when sending uri to external agents
        /// with no path filtering
        /// In the context: .../current 
        /// </summary>
        /// <param name="p_body"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "/Request/", Method = "POST", RequestFormat = WebMessageFormat.Json)]
        string Request(MTConnectProxyParameters p_body);
    }
}
