/*
 * Groups an expression, a list of source managers and a list of variables into one settable object
 * that is passed as a unit; it holds no logic.
 */
using System.Collections.Generic;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;

namespace Elleza.IXRORIO.Service.DXService.Helpers
{
    public class DataEntryRequestData
    {
        public CExpressionWDC Exp { get; set; }
        public List<ACommObjectManager> Sources { get; set; }
        public List<CVPLCVariable> Variables { get; set; }
    }
}
