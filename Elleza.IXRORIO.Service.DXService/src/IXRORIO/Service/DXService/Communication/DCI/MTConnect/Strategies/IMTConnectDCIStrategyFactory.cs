using Elleza.DX.Common.WCF.DataContracts;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    /// <summary>
    /// Builds adapters that answer DCI requests from an MTConnect-style device.
    /// </summary>
    public interface IMTConnectDCIStrategyFactory
    {
        /// <summary> Creates mt connect dci strategy. </summary>
        /// <returns> A Communication.DCI.IDCIMessageProcess. </returns>
        IDCIMessageProcess CreateMTConnectDCIStrategy(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_version, string p_sParentName, string p_sParentGuid);
    }
}
