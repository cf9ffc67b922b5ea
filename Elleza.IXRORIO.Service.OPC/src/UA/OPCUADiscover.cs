/*
 * Asks an OPC UA server for its endpoints, building the discovery URL from the settings, and
 * reports how many were found through the inherited user notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Opc.Ua;

namespace Elleza.IXRORIO.Service.OPC.UA
{
    public class OPCUADiscover : AUserNotification, IOPCDiscover
    {
        public OPCUADiscover(ILog p_oLogger) : base(p_oLogger)
        {
        }

        /// <summary>
        /// Asks the server at the URI setting, or else at opc.tcp://DiscoveryHost:DiscoveryPort
        /// followed by DiscoveryRoute, for its endpoints. Keys match whatever their case.
        /// </summary>
        public EndpointDescriptionCollection DiscoverEndpoints(Dictionary<string, string> p_dicSettings)
        {
            var sUrl = getSetting(p_dicSettings, OPCUASettings.URI);

            if(string.IsNullOrEmpty(sUrl))
                sUrl = "opc.tcp://" + getSetting(p_dicSettings, OPCUASettings.DiscoveryHost) + ":" + getSetting(p_dicSettings, OPCUASettings.DiscoveryPort) + getSetting(p_dicSettings, OPCUASettings.DiscoveryRoute);

            var colEndpoints = DiscoveryClient.Create(new Uri(sUrl)).GetEndpoints();
            Notify(string.Format("{0} endpoint(s) found at {1}.", colEndpoints.Count, sUrl));

            return colEndpoints;
        }

        /// <summary>
        /// A null dictionary or no matching key gives null, since the default pair's Value is null;
        /// of keys that differ only by case, the first one enumerated wins.
        /// </summary>
        private static string getSetting(Dictionary<string, string> p_dicSettings, OPCUASettings p_enumSetting)
            => p_dicSettings?.FirstOrDefault(x => x.Key.Equals(p_enumSetting.ToString(), StringComparison.CurrentCultureIgnoreCase)).Value;
    }
}
