using System.Text.RegularExpressions;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Common
{
    /// <summary>
    /// Shared regular expressions, each named after what it matches.
    /// </summary>
    public static class SRegExUtil
    {
        /// <summary>A variable such as [Focas.x], optionally followed by its {…} parameters.</summary>
        public static readonly Regex ExpressionVariableRegEx = new Regex(CVPLCVariable.GetExpressionVariablePattern(), RegexOptions.Compiled);
        /// <summary>The variables of an expression, each with its {…} parameters when it has any.</summary>
        public static readonly Regex ExpressionProvidersRegEx = ExpressionVariableRegEx;
        /// <summary>A variable written inside the {…} parameters of another variable.</summary>
        public static readonly Regex VariableINCurlyBracketRegEx = new Regex(CVPLCVariable.NEW_VARIABLE_IN_CURLY_BRACKET_PATTERN, RegexOptions.Compiled);
        /// <summary>A variable followed by its {…} parameters.</summary>
        public static readonly Regex VariableWithParameterINCurlyBracketRegEx = new Regex(CVPLCVariable.VARIABLE_WITH_PARAMETER_IN_CURLY_BRACKET_PATTERN, RegexOptions.Compiled);
        /// <summary>A variable with or without its {…} parameters.</summary>
        public static readonly Regex VariableWithAndWithoutParameterINCurlyBracketRegEx = new Regex(CVPLCVariable.VARIABLE_WITH_AND_WITHOUT_PARAMETER_IN_CURLY_BRACKET_PATTERN, RegexOptions.Compiled);
        /// <summary>The bracketed variable itself, e.g. [Focas.x].</summary>
        public static readonly Regex VariableCurlyBracketRegEx = new Regex(CVPLCVariable.VARIABLE_BRACKET_PATTERN, RegexOptions.Compiled);

        /// <summary>A part-number comment such as (PARTNUMBER=123).</summary>
        public static readonly Regex MTConnectPartNumberRegEx = new Regex(@"\(\s*PARTNUMBER=[^\)\r\n]*\)", RegexOptions.Compiled);
        /// <summary>PARTNUMBER= and the rest of its line, for comments without a closing parenthesis.</summary>
        public static readonly Regex MTConnectPartNumberFullCommentRegEx = new Regex(@"PARTNUMBER=[^\r\n]*", RegexOptions.Compiled);
        /// <summary>A downtime comment such as (DOWNTIME=12).</summary>
        public static readonly Regex FocasDowntimeRegEx = new Regex(@"\(\s*DOWNTIME=[^\)\r\n]*\)", RegexOptions.Compiled);
        /// <summary>The first line break.</summary>
        public static readonly Regex NewLineRegEx = new Regex(@"\r\n|\r|\n", RegexOptions.Compiled);

        /// <summary>
        /// A part-number comment that starts with the given prefix, e.g. (PARTNUMBER=123) for the
        /// prefix PARTNUMBER=, or PARTNUMBER=123 in comments whose parentheses were already stripped;
        /// the closing parenthesis may be missing.
        /// </summary>
        public static Regex GetPartNumberRegex(string p_sPrefix)
        {
            return new Regex(@"\(?\s*" + Regex.Escape(p_sPrefix) + @"[^\)\r\n]*\)?");
        }
    }
}
