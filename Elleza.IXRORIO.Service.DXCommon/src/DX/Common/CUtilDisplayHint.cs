using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Common
{
    public static class CUtilDisplayHint
    {
        /// <summary>
        /// The parameter hint of a variable is the text its display name holds in braces, e.g.
        /// "Macro Variable {number}" gives "number"; names without braces give "".
        /// </summary>
        public static string GetParameterHint(CVPLCVariable p_oVariable)
        {
            string sName = p_oVariable?.ShortDescription ?? string.Empty;
            int nOpen = sName.IndexOf(CVPLCVariable.OPEN_PARAMETER);
            int nClose = sName.IndexOf(CVPLCVariable.CLOSE_PARAMETER);
            return (nOpen >= 0 && nClose > nOpen) ? sName.Substring(nOpen + 1, nClose - nOpen - 1).Trim() : string.Empty;
        }
    }
}
