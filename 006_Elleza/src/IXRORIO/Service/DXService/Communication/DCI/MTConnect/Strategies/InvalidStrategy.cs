using Elleza.IXRORIO.Service.DXService.Lib.Communication.DCI;
using Elleza.IXRORIO.Service.DXService.Lib.Communication.DCI.Strategies;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    /// <summary>
    /// Handler for a version that is missing, zero or unreadable; it adds nothing to the base
    /// class, so it can mark the connection as invalid.
    /// </summary>
    public class InvalidStrategy: AMTConnectDCIStrategy
    {
        public InvalidStrategy(IEnumerable<DX.Common.WCF.DataContracts.CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_sParentName, string p_sParentGuid) : base(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid)
        {
        }
    }
}
