using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Elleza.DX.Common.WCF.DataContracts;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DX.Common
{
    public static partial class CCommonUtil
    {
        /// <summary>
        /// The licence level a variable needs: database (PCSDB) variables need
        /// HistoryAndDataStorage, scripts, data entry and messaging targets need ProExecute, all
        /// others BasicReadWrite.
        /// </summary>
        public static LicenseType GetVariableLicense(CVPLCVariable p_oVariable)
        {
            switch (p_oVariable.Provider)
            {
                case VPLCCommunicationProvider.PCSDB:
                    return LicenseType.HistoryAndDataStorage;
                case VPLCCommunicationProvider.Script:
                case VPLCCommunicationProvider.DataEntry:
                case VPLCCommunicationProvider.EmailTarget:
                case VPLCCommunicationProvider.TeamsChannelTarget:
                    return LicenseType.ProExecute;
                default:
                    return LicenseType.BasicReadWrite;
            }
        }

        /// <summary>
        /// The highest level any variable of the expression's formula, returns or targets needs;
        /// an expression without variables needs BasicReadWrite.
        /// </summary>
        public static LicenseType GetExpressionLicense(CExpressionWDC p_oExpression)
        {
            var lstLevels = new List<LicenseType> { LicenseType.BasicReadWrite };
            foreach (string sPart in new[] { p_oExpression.Formula, p_oExpression.TrueReturn, p_oExpression.FalseReturn, p_oExpression.TrueTarget, p_oExpression.FalseTarget })
            {
                if (string.IsNullOrEmpty(sPart))
                    continue;
                foreach (Match oMatch in SRegExUtil.ExpressionVariableRegEx.Matches(sPart))
                    lstLevels.Add(GetVariableLicense(new CVPLCVariable(oMatch.Value.Trim())));
            }
            if (lstLevels.Contains(LicenseType.HistoryAndDataStorage))
                return LicenseType.HistoryAndDataStorage;
            return lstLevels.Contains(LicenseType.ProExecute) ? LicenseType.ProExecute : LicenseType.BasicReadWrite;
        }
    }
}
