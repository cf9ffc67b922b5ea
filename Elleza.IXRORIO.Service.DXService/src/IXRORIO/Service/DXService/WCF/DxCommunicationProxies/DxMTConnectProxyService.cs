/*
 * Forwards MTConnect HTTP requests from WCF clients to an agent only when the URL's host and port
 * match a communication configured in the command pool. Each public method first checks the URL
 * with isConfiguredAgent. It then calls either an MTConnect utility with the requested data type
 * or a plain REST request with a timeout. Rejected input returns the string "Invalid parameters"
 * rather than a fault.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.MTConnect;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXService.WCF.DxCommunicationProxies
{
    /// <summary>
    /// A new instance serves each call, so concurrent calls share no instance state.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, IncludeExceptionDetailInFaults = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DxMTConnectProxyService : IDxMTConnectProxy
    {
        public string RequestWithValidation(MTConnectProxyParameters p_parameters)
        {
            if (p_parameters == null || !isConfiguredAgent(p_parameters.URL)) { return "Invalid parameters"; }
            var mtConnectResult = new CMTConnectUtil().GetResult(p_parameters.URL, p_parameters.ReturnDataType);
            return mtConnectResult;
        }

        public string Request(MTConnectProxyParameters p_parameters)
        {
            if (p_parameters == null || !isConfiguredAgent(p_parameters.URL)) { return "Invalid parameters"; }
            int timeout = 0;
            // A null or empty timeout becomes 0; a non-numeric one such as "abc" skips the request
            // and returns an empty string.
            if (int.TryParse(string.IsNullOrEmpty(p_parameters.Timeout) ? "0" : p_parameters.Timeout, out timeout)) {
                var mtConnectResult = new CHttpUtil().RESTRequest(p_parameters.URL, timeout);
                return mtConnectResult;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the agents of the site's commands are requested: an http(s) URL whose host and port are those of an
        /// MTConnect, TMAC or Haas NGC communication, or of a DCI communication's MTConnect or Haas NGC source.
        /// </summary>
        private static bool isConfiguredAgent(string p_sUrl)
        {
            Uri oUri;
            if (!Uri.TryCreate(p_sUrl, UriKind.Absolute, out oUri) || (oUri.Scheme != Uri.UriSchemeHttp && oUri.Scheme != Uri.UriSchemeHttps))
            {
                return false;
            }
            var arrAgentProviders = new[] { VPLCCommunicationProvider.MTC, VPLCCommunicationProvider.TMAC, VPLCCommunicationProvider.HaasNGC };
            var arrDciSources = new[] { DCISources.MTCDCI.ToString(), DCISources.HaasNGC.ToString() };
            // Connection entries are grouped by ExtendedData, so host and port must both match
            // within the same group. For DCI communications only the groups keyed by the MTConnect
            // or Haas NGC source name count. A null command or comm object contributes nothing.
            return SCommandPool.GetEquipmentList().ToList()
                .SelectMany(x => x.CommandWDC?.CommObjectList ?? Enumerable.Empty<Elleza.DX.Common.WCF.DataContracts.CCommObjectWDC>())
                .Where(x => x != null)
                .SelectMany(x => x.ConnectionDictList.GroupBy(d => d.ExtendedData)
                    .Where(g => arrAgentProviders.Contains(x.Provider) || (x.Provider == VPLCCommunicationProvider.DCI && arrDciSources.Contains(g.Key))))
                .Any(g => g.Any(d => d.Key.Equals("host", StringComparison.OrdinalIgnoreCase) && d.Value.Equals(oUri.Host, StringComparison.OrdinalIgnoreCase))
                       && g.Any(d => d.Key.Equals("port", StringComparison.OrdinalIgnoreCase) && ushort.TryParse(d.Value, out var ushPort) && ushPort == oUri.Port));
        }
    }
}
