using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.LogicEngine.TempParser;
using Elleza.DX.PortableLogicEngine.DataTypes;

namespace Elleza.DX.LogicEngine
{
    /// <summary>
    /// Text work on expression formulas: quoted texts |'…'|, variables [Provider.name]{…}, and
    /// the evaluation of a formula with the values its variables have now.
    /// </summary>
    public static class CExpression
    {
        private static readonly Regex g_oTextQuote = new Regex(CVPLCVariable.VARIABLE_IN_TEXT_QUOTES_PATTERN, RegexOptions.Compiled);

        /// <summary>
        /// Replaces each quoted text |'…'| by a new key and records key to the quoted text, quotes
        /// included (so it never reads as a variable); nothing inside a quote is then read as a
        /// variable or operator. Returns the formula with the keys.
        /// </summary>
        public static string TextQuoteParse(Dictionary<string, string> p_dicTexts, string p_sFormula)
        {
            if (string.IsNullOrEmpty(p_sFormula))
            {
                return string.Empty;
            }
            return g_oTextQuote.Replace(p_sFormula, oMatch => addText(p_dicTexts, oMatch.Value));
        }

        /// <summary>
        /// Evaluates the formula; each variable is replaced by the value p_fnValue gives it. An
        /// empty formula is true.
        /// </summary>
        public static CValue Evaluate(string p_sFormula, Func<CVPLCVariable, string> p_fnValue)
        {
            if (string.IsNullOrWhiteSpace(p_sFormula))
            {
                return new CValue(true);
            }
            Dictionary<string, string> dicTexts = new Dictionary<string, string>();
            string sFormula = TextQuoteParse(dicTexts, CExpressionWDC.ReplaceSpecialSyntaxInFormula(p_sFormula));
            sFormula = ResolveParameters(sFormula, p_fnValue);
            sFormula = replaceVariables(sFormula, SRegExUtil.ExpressionVariableRegEx, oVar => addText(dicTexts, p_fnValue(oVar)));
            return new CExpressionParser(sFormula, dicTexts).Parse();
        }

        /// <summary>
        /// Replaces the variables written inside the {…} parameters of a send string by their
        /// values, e.g. [PCSDB.CycleStart]{[Focas.program_name]} becomes [PCSDB.CycleStart]{O100}.
        /// </summary>
        public static string ResolveParameters(string p_sSendString, Func<CVPLCVariable, string> p_fnValue)
        {
            return replaceVariables(p_sSendString ?? string.Empty, SRegExUtil.VariableINCurlyBracketRegEx, p_fnValue);
        }

        private static string replaceVariables(string p_sText, Regex p_oRegex, Func<CVPLCVariable, string> p_fnReplacement)
        {
            // One at a time from the last match, so nested variables resolve inner first and the
            // earlier match positions stay valid.
            for (int nGuard = 0; nGuard < 1000; nGuard++)
            {
                MatchCollection mc = p_oRegex.Matches(p_sText);
                if (mc.Count == 0)
                {
                    break;
                }
                Match oMatch = mc[mc.Count - 1];
                string sValue = p_fnReplacement(new CVPLCVariable(oMatch.Value.Trim(), Guid.NewGuid().ToString())) ?? string.Empty;
                p_sText = p_sText.Remove(oMatch.Index, oMatch.Length).Insert(oMatch.Index, sValue);
            }
            return p_sText;
        }

        private static string addText(Dictionary<string, string> p_dicTexts, string p_sText)
        {
            string sKey = "TQ" + Guid.NewGuid().ToString("N");
            if (p_dicTexts != null)
            {
                p_dicTexts.Add(sKey, p_sText ?? string.Empty);
            }
            return " " + sKey + " ";
        }
    }
}
