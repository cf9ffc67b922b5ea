using Elleza.DX.Common;
using Elleza.DX.Common.MTConnect;
using Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXService.WCF.DxCommunicationProxies
{
    /// <summary>
    /// Unlike DxProxyService, exception details are kept out of faults. Each call gets a new
    /// instance.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, IncludeExceptionDetailInFaults = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DxMTConnectProxyService : IDxMTConnectProxy
    {
        public string RequestWithValidation(MTConnectProxyParameters p_parameters)
        {
            // Null parameters produce a plain message string instead of a fault.
            if (p_parameters == null) { return "Invalid parameters"; }
            var mtConnectResult = new CMTConnectUtil().GetResult(p_parameters.URL, p_parameters.ReturnDataType);
            return mtConnectResult;
        }

        public string Request(MTConnectProxyParameters p_parameters)
        {
            if (p_parameters == null) { return "Invalid parameters"; }
            int timeout = 0;
            // A missing or empty Timeout counts as 0. A non-numeric one such as "abc" skips the
            // request and returns an empty string.
            if (int.TryParse(string.IsNullOrEmpty(p_parameters.Timeout) ? "0" : p_parameters.Timeout, out timeout)) {
                var mtConnectResult = new CHttpUtil().RESTRequest(p_parameters.URL, timeout);
                return mtConnectResult;
            }
            return string.Empty;
        }
    }
}
