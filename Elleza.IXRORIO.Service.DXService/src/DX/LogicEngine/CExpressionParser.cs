/*
 * Turns a formula into tokens once in the constructor, then evaluates it by recursive descent:
 * each parse method handles one binding level and calls the next tighter one for its operands, and
 * all of them advance the shared cursor m_nPos through the token list. Tokens that are keys of the
 * text dictionary stand for values CExpression substituted, so the grammar itself sees only words,
 * numbers and operators. Any leftover, missing or unknown token throws FormatException.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Elleza.DX.PortableLogicEngine.DataTypes;

namespace Elleza.DX.LogicEngine.TempParser
{
    /// <summary>
    /// Evaluates a formula whose variables and quoted texts CExpression has already replaced by
    /// keys of the text dictionary. Operators, lowest binding first: || or, &amp;&amp; and, ! not,
    /// comparisons (== = != &lt;&gt; &lt; &lt;= &gt; &gt;=), + -, * / %, unary minus; parentheses
    /// group. Numbers compare as numbers, anything else as text ignoring case; + joins texts.
    /// </summary>
    public class CExpressionParser
    {
        /// <summary>
        /// Two-character operators precede the single-character class, so "&lt;=" is one token and
        /// not "&lt;" then "=". Numbers need a digit before the point: 0.5 is a token, while ".5"
        /// leaves "." unmatched. The TQ… keys from CExpression match the word pattern.
        /// </summary>
        private static readonly Regex g_oToken = new Regex(@"\d+(\.\d+)?|[A-Za-z_][\w]*|==|!=|<>|<=|>=|&&|\|\||[-+*/%<>=!()]", RegexOptions.Compiled);

        private readonly List<string> m_lstTokens = new List<string>();
        private readonly Dictionary<string, string> m_dicTexts;
        /// <summary>
        /// Cursor into m_lstTokens; it is never reset, so a second Parse on the same instance
        /// throws "Formula ends too early".
        /// </summary>
        private int m_nPos;

        public CExpressionParser(string p_sFormula, Dictionary<string, string> p_dicTexts)
        {
            m_dicTexts = p_dicTexts ?? new Dictionary<string, string>();
            int nIndex = 0;
            foreach (Match oMatch in g_oToken.Matches(p_sFormula ?? string.Empty))
            {
                // Only whitespace may lie between tokens; "a # b" throws here because "#" matches
                // no pattern.
                if (p_sFormula.Substring(nIndex, oMatch.Index - nIndex).Trim().Length > 0)
                {
                    throw new FormatException("Unexpected text in formula: " + p_sFormula.Substring(nIndex, oMatch.Index - nIndex));
                }
                m_lstTokens.Add(oMatch.Value);
                nIndex = oMatch.Index + oMatch.Length;
            }
            // Null formula yields no tokens and skips this check; Parse then throws because the
            // formula ends at once.
            if (p_sFormula != null && p_sFormula.Substring(nIndex).Trim().Length > 0)
            {
                throw new FormatException("Unexpected text in formula: " + p_sFormula.Substring(nIndex));
            }
        }

        public CValue Parse()
        {
            CValue oValue = parseOr();
            // Tokens left after a full expression are an error, e.g. in "1 2" the parser stops
            // after 1 and reports '2'.
            if (m_nPos < m_lstTokens.Count)
            {
                throw new FormatException("Unexpected '" + m_lstTokens[m_nPos] + "' in formula");
            }
            return oValue;
        }

        private bool accept(params string[] p_arrTokens)
        {
            if (m_nPos < m_lstTokens.Count)
            {
                foreach (string sToken in p_arrTokens)
                {
                    // Case-insensitive, so the words "OR", "And" and "not" work as operators and
                    // can never be read as bare texts.
                    if (m_lstTokens[m_nPos].Equals(sToken, StringComparison.OrdinalIgnoreCase))
                    {
                        m_nPos++;
                        return true;
                    }
                }
            }
            return false;
        }

        private CValue parseOr()
        {
            CValue oLeft = parseAnd();
            while (accept("||", "or"))
            {
                CValue oRight = parseAnd();
                oLeft = new CValue(oLeft.ToBoolean() || oRight.ToBoolean());
            }
            return oLeft;
        }

        private CValue parseAnd()
        {
            CValue oLeft = parseNot();
            while (accept("&&", "and"))
            {
                CValue oRight = parseNot();
                oLeft = new CValue(oLeft.ToBoolean() && oRight.ToBoolean());
            }
            return oLeft;
        }

        private CValue parseNot()
        {
            // Recursion lets "!!x" work. Because not binds below comparisons, "!a == b" means !(a
            // == b).
            if (accept("!", "not"))
            {
                return new CValue(!parseNot().ToBoolean());
            }
            return parseComparison();
        }

        private CValue parseComparison()
        {
            CValue oLeft = parseSum();
            // Captured before accept, since accept moves the cursor past the operator.
            string sOperator = m_nPos < m_lstTokens.Count ? m_lstTokens[m_nPos] : string.Empty;
            // Only one comparison per level: in "1 < 2 < 3" the second "<" is left over and Parse
            // reports it, unless parentheses group the first.
            if (!accept("==", "=", "!=", "<>", "<", "<=", ">", ">="))
            {
                return oLeft;
            }
            CValue oRight = parseSum();
            // Numbers compare numerically, so 10 > 9; otherwise as trimmed text ignoring case, so
            // "ACTIVE" equals " active ".
            int nCompare = (oLeft.IsNumber && oRight.IsNumber)
                ? oLeft.ToNumber().CompareTo(oRight.ToNumber())
                : string.Compare(oLeft.ToString().Trim(), oRight.ToString().Trim(), StringComparison.OrdinalIgnoreCase);
            switch (sOperator)
            {
                case "==":
                case "=": return new CValue(nCompare == 0);
                case "!=":
                case "<>": return new CValue(nCompare != 0);
                case "<": return new CValue(nCompare < 0);
                case "<=": return new CValue(nCompare <= 0);
                case ">": return new CValue(nCompare > 0);
                // Reached only for ">=", since accept already limited the operator to the listed
                // set.
                default: return new CValue(nCompare >= 0);
            }
        }

        private CValue parseSum()
        {
            CValue oLeft = parseProduct();
            while (true)
            {
                if (accept("+"))
                {
                    CValue oRight = parseProduct();
                    // Joins as text unless both sides are numbers, so 1 + 2 is 3 while 1 + "a" is
                    // "1a".
                    oLeft = (oLeft.IsNumber && oRight.IsNumber) ? new CValue(oLeft.ToNumber() + oRight.ToNumber()) : new CValue(oLeft.ToString() + oRight.ToString());
                }
                else if (accept("-"))
                {
                    // Minus is always numeric, unlike plus.
                    oLeft = new CValue(oLeft.ToNumber() - parseProduct().ToNumber());
                }
                else
                {
                    return oLeft;
                }
            }
        }

        private CValue parseProduct()
        {
            CValue oLeft = parseUnary();
            while (true)
            {
                if (accept("*"))
                {
                    oLeft = new CValue(oLeft.ToNumber() * parseUnary().ToNumber());
                }
                else if (accept("/"))
                {
                    oLeft = new CValue(oLeft.ToNumber() / parseUnary().ToNumber());
                }
                else if (accept("%"))
                {
                    oLeft = new CValue(oLeft.ToNumber() % parseUnary().ToNumber());
                }
                else
                {
                    return oLeft;
                }
            }
        }

        private CValue parseUnary()
        {
            // Handled before the operand, so "-2 * 3" is (-2) * 3 and "--2" is 2.
            if (accept("-"))
            {
                return new CValue(-parseUnary().ToNumber());
            }
            if (accept("("))
            {
                CValue oValue = parseOr();
                // A group must close; "(1 + 2" throws here.
                if (!accept(")"))
                {
                    throw new FormatException("Missing ')' in formula");
                }
                return oValue;
            }
            if (m_nPos >= m_lstTokens.Count)
            {
                throw new FormatException("Formula ends too early");
            }

            string sToken = m_lstTokens[m_nPos++];
            string sText;
            if (m_dicTexts.TryGetValue(sToken, out sText))
            {
                // A quoted text, or a value that carries the quotes, counts without them.
                if (sText.Length >= 4 && sText.StartsWith("|'") && sText.EndsWith("'|"))
                {
                    sText = sText.Substring(2, sText.Length - 4);
                }
                return CValue.FromText(sText);
            }
            if (sToken.Equals("true", StringComparison.OrdinalIgnoreCase) || sToken.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return new CValue(sToken.Equals("true", StringComparison.OrdinalIgnoreCase));
            }
            // Number tokens also land here, so a literal like 100 reaches CValue.FromText as text.
            if (char.IsLetterOrDigit(sToken[0]) || sToken[0] == '_')
            {
                // A bare word is a text, e.g. ACTIVE in [MTC.execution] == ACTIVE.
                return CValue.FromText(sToken);
            }
            // Any operator token in operand position, such as ")" or "*", ends here.
            throw new FormatException("Unexpected '" + sToken + "' in formula");
        }
    }
}
