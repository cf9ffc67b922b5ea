/*
 * Defines a strategy that overrides nothing; its constructor passes every argument to
 * MTConnectDCI_1_8_0, whose behaviour it inherits.
 */
using Elleza.DX.Common.WCF.DataContracts;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    public class MTConnectDCI_2_0_0 : MTConnectDCI_1_8_0
    {
        public MTConnectDCI_2_0_0(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_sParentName, string p_sParentGuid) : base(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid)
        {
        }
    }
}
