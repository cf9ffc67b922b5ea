using System;
using System.Text.RegularExpressions;

namespace Elleza.DX.Common.BusinessLogic
{
    /// <summary>
    /// Checks the shape of a condition expression made of parenthesised terms joined by AND or OR.
    /// </summary>
    public class CExpressionValidation
    {
        public static bool IsValidParserExpression(string p_sExpression)
        {
            string Operators = @"\b(AND|OR)\b";
            int iCtr = 0;

            iCtr = Regex.Matches(p_sExpression, Operators).Count;

            if (iCtr > 0)
            {
                //once there is a "AND"/"OR" in the p_sExpression, we will only allow
                // it to be zero-level p_sExpression. ex. (x OP y) AND/OR (x OP y)
                string strNestedPattern = @"\)\s*?\b(AND|OR)\b\s*?\(";
                // Each AND/OR must sit between ")" and "(", e.g. "(a > 1) AND (b < 2)" passes, but
                // "a > 1 AND (b)" throws.
                if (Regex.Matches(p_sExpression, strNestedPattern).Count != iCtr)
                    throw new Exception("The parenthesis are not set up correctly. Setup pattern - (() AND () OR ()) AND ()");
            }

            // Split the p_sExpression with "(" and ")"
            var OpeningBracketArr = p_sExpression.Split('(');
            // Counts only, not order: ")(" passes because both splits give two parts.
            var ClosingBracketArr = p_sExpression.Split(')');

            //Check if their Array Length are equal
            if (OpeningBracketArr.Length == ClosingBracketArr.Length)
                return true;
            else
                return false;
        }
    }
}
