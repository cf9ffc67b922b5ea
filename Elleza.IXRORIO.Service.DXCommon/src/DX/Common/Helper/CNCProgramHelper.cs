/*
 * Pulls two kinds of text out of an NC program string: a part number found with a prefix-based
 * regex, and the leading block of parenthesized comment lines. Both methods return "NONE" when
 * nothing usable is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Elleza.DX.Common.Logging;

namespace Elleza.DX.Common.Helper
{
	public class CNCProgramHelper
	{
		public static string GetPartNumberFromNCLines(string p_sPartNumberPrefix, string p_sProgramLines)
		{
			if (string.IsNullOrWhiteSpace(p_sProgramLines))
			{
				return "NONE";
			}

			// "PARTNUMBER=" is the fallback prefix. The same prefix is stripped from the match
			// below.
			string strPrefix = (!string.IsNullOrWhiteSpace(p_sPartNumberPrefix)) ? p_sPartNumberPrefix : "PARTNUMBER=";

			Regex regEx = SRegExUtil.GetPartNumberRegex(strPrefix);

			MatchCollection mycharCol = regEx.Matches(p_sProgramLines);
			p_sProgramLines = "";
			if (mycharCol != null && mycharCol.Count > 0)
			{
				// Only the first match is kept. A match such as "(PARTNUMBER=123)" ends as "123"
				// once the parentheses and prefix are removed.
				p_sProgramLines = mycharCol[0].Value;
			}

			if (p_sProgramLines != "")
			{
				p_sProgramLines = p_sProgramLines.Replace("(", "");
				p_sProgramLines = p_sProgramLines.Replace(")", "");
				p_sProgramLines = p_sProgramLines.Replace(strPrefix, "");

			}

			if (!string.IsNullOrWhiteSpace(p_sProgramLines))
			{
				return p_sProgramLines;
			}

			return "NONE";
		}

		public static string GetComments(string p_sProgram)
		{
			string strLine = Environment.NewLine;
			string[] arrLines = p_sProgram.Split(strLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			List<string> lstPartNumbers = new List<string>();

			Regex emptySpaceRegex = new Regex(@"^\s*$");

			foreach (string arrLine in arrLines)
			{
				int nOpenParen = arrLine.IndexOf("(");
				int nCloseParen = arrLine.IndexOf(")");


				if (arrLine.Contains("("))
				{
					// Skips an empty "()" pair. A "(" with no ")" still counts.
					if (nCloseParen == -1 || nCloseParen > nOpenParen + 1)
					{
						lstPartNumbers.Add(arrLine.Substring(nOpenParen).Trim().TrimStart("(".ToCharArray()).TrimEnd(")".ToCharArray()).Trim() + strLine);
						continue;
					}
				}
				// Lines before the first comment are skipped. Once comments are collected, the
				// first non-blank, non-comment line ends the scan.
				if (!emptySpaceRegex.IsMatch(arrLine) && lstPartNumbers.Count > 0)
				{
					break;
				}
			}

			string retVal = string.Join("", lstPartNumbers.ToArray()).Trim(strLine.ToCharArray());
			if (!string.IsNullOrWhiteSpace(retVal))
			{
				return retVal;
			}

			return "NONE";
		}
	}
}
