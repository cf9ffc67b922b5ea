/*
 * Declares a strategy that overrides nothing and inherits all behaviour, including alarms, axes
 * and spindle speeds, from MTConnectDCI_1_3_0.
 */
using System.Collections.Generic;

using Elleza.IXRORIO.Service.DXCommon.MTConnect;

using Elleza.DCI.Protocol;
using p0_0_0 = Elleza.DCI.Protocol.Versions.v1_0_0_0;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    public class MTConnectDCI_1_3_1 : MTConnectDCI_1_3_0
    {
        /// <summary>
        /// Forwards every argument unchanged to the base constructor.
        /// </summary>
        public MTConnectDCI_1_3_1(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_sParentName, string p_sParentGuid) : base(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid)
        {
        }
    }
}
