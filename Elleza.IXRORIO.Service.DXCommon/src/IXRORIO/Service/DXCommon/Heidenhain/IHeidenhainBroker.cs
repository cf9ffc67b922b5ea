/*
 * Resolves a controller variable to a string; the caller passes the wrapper, variable definition
 * and extra string parameters on each call.
 */
using System.Collections.Generic;
using Elleza.DX.Common;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    public interface IHeidenhainBroker
    {
        string GetValue(HeidenhainVariable p_enumHeidenhain, Elleza.DX.Common.WCF.DataContracts.CVPLCVariable p_var, List<string> p_parameters, IHeidenhainWrapper p_oWrapper);
    }
}
