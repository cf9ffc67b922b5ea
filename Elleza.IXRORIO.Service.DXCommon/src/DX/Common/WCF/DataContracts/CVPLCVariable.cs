/*
 * Represents one provider variable written as "[Provider.Name]", with optional "{...}" parameters
 * and a path, and carries it through WCF as a data contract. SetupFormattedVariable parses such
 * text through GetVariableAndParametersAndPath. That method takes the path with GetPath and the
 * name and parameters with GetVariableAndParameters, splitting parameters on commas outside
 * |'...'| text quotes. GetSendFormat, GetFormattedVariable and GetSyntax rebuild the text; the
 * latter two apply GetSRCVariableString's name substitutions. The regex pattern strings and
 * ParseVars help locate variables inside larger expressions and messaging templates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXCommon;

namespace Elleza.DX.Common.WCF.DataContracts
{
    [DataContract]
    public class CVPLCVariable : IComparable<CVPLCVariable>
    {
        /// <summary>
        /// Both is its own bit (4) rather than Target|Source (3), so a test for the Target flag
        /// does not match Both. Both is the default type for new variables.
        /// </summary>
        [Flags]
        public enum VariableType
        {
            NONE = 0,
            Target = 1,
            Source = 2,
            Both = 4
        }

        public const char OPEN_BRACKET = '[';
        public const char CLOSE_BRACKET = ']';
        public const char OPEN_PARAMETER = '{';
        public const char CLOSE_PARAMETER = '}';
        public const char OPEN_ANGLE_PARAMETER = '<';
        public const char CLOSE_ANGLE_PARAMETER = '>';
        public const char PARAMETER_DELIMITER = ',';
        public const char DELIMITER = '.';
        public const string PREVIOUS_PREFIX = "prev_";
        public const string SEND_PREFIX = "send_";
        public const string PROVIDER_VARIABLE = "{PROVIDER}";
        /// <summary>
        /// Regex-escaped forms of the |' and '| markers. splitByParameterDelimiterNotInTextQuote
        /// unescapes them before stripping them from parameters.
        /// </summary>
        public const string OPEN_TEXT_QUOTE_PARAMETER = @"\|\'";
        public const string CLOSE_TEXT_QUOTE_PARAMETER = @"\'\|";
        public const string ASSIGMENT_PARAMETER = "==";

        /// <summary>
        /// Matches a square-bracketed Provider.Name such as [Focas.spindle_speed]. It allows no '['
        /// or '.' before the dot and no '.' or '[' after it, and needs at least one character
        /// before the ']'.
        /// </summary>
        public static string VARIABLE_BRACKET_PATTERN = @"\[[^\[\.]*\.[^\.\[]*[^\]]\]";
        /// <summary>
        /// Same as the pattern above, except that no '}' is allowed inside the brackets.
        /// </summary>
        public static string NEW_VARIABLE_BRACKET_PATTERN = @"\[[^\[\.\}]*\.[^\.\[\}]*[^\]]\]";
        public static string VARIABLE_PROVIDER_BRACKET_PATTERN = @"\[" + PROVIDER_VARIABLE + @"[^\[\.]*\.[^\.\[]*[^\]]\]";
        public static string VARIABLE_CURLY_BRACKET_PATTERN = @"(\{[^\(\)]*\})";
        /// <summary>
        /// Matches a bracketed variable only when it sits after an opening '{' and a '}' follows
        /// later. The NEW_ form also stops the lookbehind at a '}'.
        /// </summary>
        public static string VARIABLE_IN_CURLY_BRACKET_PATTERN = @"(?<=\s{0,}\{[^\{\(]*)\[[^\[\.]*\.[^\.\[]*[^\]]\](?=.*?\})";
        public static string NEW_VARIABLE_IN_CURLY_BRACKET_PATTERN = @"(?<=\s{0,}\{[^\{\(\}]*)\[[^\[\.]*\.[^\.\[]*[^\]]\](?=.*?\})";
        /// <summary>
        /// A bracketed variable followed by a required {...} group; the atomic group keeps the
        /// bracket match from backtracking. The next pattern makes the brace group optional.
        /// </summary>
        public static string VARIABLE_WITH_PARAMETER_IN_CURLY_BRACKET_PATTERN = @"(?>(\[(.*?)\]))(\s{0,}\{(.*?)\})";
        public static string VARIABLE_WITH_AND_WITHOUT_PARAMETER_IN_CURLY_BRACKET_PATTERN = @"(?>(\[(.*?)\]))(\s{0,}\{(.*?)\}|)";
        public static string VARIABLE_ANGLE_BRACKET_PATTERN = @"<[^<]*[^<]*[^>]>";
        /// <summary>
        /// Captures the text between |' and '| quote markers. The _EXCLUDE form uses lookarounds so
        /// that the match leaves the markers out.
        /// </summary>
        public static string VARIABLE_IN_TEXT_QUOTES_PATTERN = @"\|\'(.*?)\'\|";
        public static string VARIABLE_IN_TEXT_QUOTES_PATTERN_EXCLUDE = @"(?<=\|\')(.*?)(?=\'\|)";

        /// <summary>
        /// Declared readonly, yet the constructor that takes a parameter list replaces it with the
        /// caller's list.
        /// </summary>
        private readonly List<string> m_lstParameters = new List<string>();
        private string m_sShortDescription = string.Empty;
        private string m_sUniqueID = string.Empty;
        private string m_sValue = string.Empty;
        private string m_sVariableName = string.Empty;
        private string m_sVerboseDescription = string.Empty;

        [DataMember]
        public List<string> Parameters
        {
            get { return m_lstParameters; }
        }

        [DataMember]
        public string UniqueID
        {
            get
            {
                if (!string.IsNullOrEmpty(m_sUniqueID))
                {
                    return m_sUniqueID;
                }
                return string.Empty;
            }
            set { m_sUniqueID = value; }
        }

        [DataMember]
        public VPLCCommunicationProvider Provider { get; set; }

        [DataMember()]
        public string VariableName
        {
            get { return m_sVariableName; }
            set { m_sVariableName = string.IsNullOrEmpty(value) ? string.Empty : value; }
        }

        [DataMember()]
        public string ShortDescription
        {
            get { return m_sShortDescription; }
            set { m_sShortDescription = string.IsNullOrEmpty(value) ? string.Empty : value; }
        }

        [DataMember()]
        public string VerboseDescription
        {
            get { return m_sVerboseDescription; }
            set { m_sVerboseDescription = string.IsNullOrEmpty(value) ? string.Empty : value; }
        }

        /// <summary>
        /// The default path "1" stays until a non-empty, accepted value is assigned.
        /// </summary>
        private string m_sPath = "1";

        [DataMember()]
        public string Path
        {
            get { return m_sPath; }
            // Null or empty values are ignored, and "all" in any case is stored as "all". For
            // Focas only integer text is accepted and anything else keeps the previous path; other
            // providers accept any text. Because the check reads Provider, Provider must be set
            // before Path.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals("all", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        m_sPath = value.ToLower();
                        return;
                    }
                    int nSpindle;
                    if (Provider == VPLCCommunicationProvider.Focas && int.TryParse(value, out nSpindle))
                    {
                        this.m_sPath = value;
                    }
                    else if (Provider != VPLCCommunicationProvider.Focas)
                    {
                        this.m_sPath = value;
                    }
                }
            }
        }

        [DataMember()]
        public char OpenBracket
        {
            get { return OPEN_BRACKET; }
            // The bracket and delimiter are constants. The empty setters let these serialize as
            // data members, and any assigned value is discarded.
            set { }
        }

        [DataMember()]
        public char CloseBracket
        {
            get { return CLOSE_BRACKET; }
            set { }
        }

        [DataMember()]
        public char Delimiter
        {
            get { return DELIMITER; }
            set { }
        }

        /// <summary>
        /// Not a data member, so it is not sent over WCF; null is stored as empty.
        /// </summary>
        public string Value
        {
            get { return m_sValue; }
            set { m_sValue = string.IsNullOrEmpty(value) ? string.Empty : value; }
        }

        [DataMember()]
        public VariableType Type
        {
            get { return m_enumVarType; }
            set { m_enumVarType = value; }
        }

        private VariableType m_enumVarType = VariableType.Both;

        [DataMember()]
        public bool IsConstant { get; set; }

        public string Syntax
        {
            get { return GetSyntax(); }
        }

        public string TypeText
        {
            // Both is shown as "Source or Target"; other values show their enum name.
            get { return m_enumVarType == VariableType.Both ? "Source or Target" : m_enumVarType.ToString(); }
        }

        /// <summary>
        /// Name of data listener.
        /// </summary>
        public string DataListenerName { get; set; }
        public string AdditionalData { get; set; }

        public string LicenseLevel
        {
            get
            {
                string value;
                // Any exception from the license lookup yields "Default" instead of propagating.
                try
                {
                    value = CCommonUtil.GetVariableLicense(this).ToString();
                }
                catch (System.Exception)
                {
                    value = "Default";
                }
                return value;
            }
        }

        public delegate void ChangedEventHandler(object sender, CVariableChangedArgs e);

        public event ChangedEventHandler Changed;

        public CVPLCVariable()
        {
        }

        public CVPLCVariable(string p_sFormattedVariable)
        {
            SetupFormattedVariable(p_sFormattedVariable);
        }

        public CVPLCVariable(string p_sFormattedVariable, string p_sUniqueIdentifier)
        {
            this.m_sUniqueID = p_sUniqueIdentifier;

            SetupFormattedVariable(p_sFormattedVariable);
        }

        /// <summary>
        /// Provider is assigned before Path because the Path setter validates against the provider.
        /// A non-null list is stored as given, so the caller's list and Parameters are the same
        /// object.
        /// </summary>
        public CVPLCVariable(VPLCCommunicationProvider p_enumProvider, string p_sFunctionName, List<string> p_lstParameters, string p_sUniqueID, string p_path)
        {
            Provider = p_enumProvider;
            VariableName = p_sFunctionName;
            m_sUniqueID = p_sUniqueID;
            m_lstParameters = (p_lstParameters == null) ? new List<string>() : p_lstParameters;
            Path = p_path;
        }

        public CVPLCVariable(VPLCCommunicationProvider p_enumProvider, string p_sFunctionName, string p_sShortDescription, string p_sVerboseDescription, bool p_bIsConstant = false)
        {
            Provider = p_enumProvider;
            VariableName = p_sFunctionName;
            ShortDescription = p_sShortDescription;
            VerboseDescription = p_sVerboseDescription;
            IsConstant = p_bIsConstant;
        }

        /// <summary>
        /// Example: provider OkumaTHINC, name spindle_speed and parameters 1 and 2 give
        /// [OkumaTHINC.spindle_speed]{1,2}. With no parameters the brace group is left out. Unlike
        /// GetFormattedVariable, no name substitution is applied.
        /// </summary>
        public string GetSendFormat()
        {
            string lvsFormat = string.Empty;

            StringBuilder lvsbFormat = new StringBuilder();
            lvsbFormat.Append(OPEN_BRACKET);
            lvsbFormat.Append(Provider + Delimiter.ToString());
            lvsbFormat.Append(VariableName);
            lvsbFormat.Append(CLOSE_BRACKET);

            if (Parameters.Count > 0)
            {
                lvsbFormat.Append(OPEN_PARAMETER);
                for (int ii = 0; ii < Parameters.Count; ii++)
                {
                    lvsbFormat.Append(Parameters[ii]);
                    if ((ii + 1) < Parameters.Count)
                    {
                        lvsbFormat.Append(PARAMETER_DELIMITER);
                    }
                }
                lvsbFormat.Append(CLOSE_PARAMETER);
            }

            lvsFormat = lvsbFormat.ToString();
            return lvsFormat;
        }

        private string GetSyntax()
        {
            // The hint is wrapped in braces and appended after the formatted variable. Both pieces
            // end with a space before the name substitutions run.
            string paramhint = CUtilDisplayHint.GetParameterHint(this);

            StringBuilder retsb = new StringBuilder();

            retsb.Append(GetFormattedVariable() + " ");
            if (paramhint.Length > 0)
            {
                retsb.Append("{" + paramhint + "} ");
            }

            return (GetSRCVariableString(retsb.ToString()));
        }

        private string GetSRCVariableString(string value)
        {
            // SRCTCP becomes SRC and ListenerSerial becomes Listener in the output text.
            value = value.Replace("SRCTCP", "SRC");
            value = value.Replace("ListenerTCP", "ListenerTCP");
            value = value.Replace("ListenerSerial", "Listener");

            // Any text containing "identifier." has all its square brackets turned into curly
            // ones.
            if (value.Contains("identifier."))
            {
                value = value.Replace("[", "{");
                value = value.Replace("]", "}");
            }

            // Need only send value
            if (value.Equals("[Focas.DATA_VALUE]", System.StringComparison.CurrentCultureIgnoreCase) || value.Equals("[MTC.DATA_VALUE]", System.StringComparison.CurrentCultureIgnoreCase))
            {
                // An exact [Focas.DATA_VALUE] or [MTC.DATA_VALUE], ignoring case, collapses to the
                // bare DATA_VALUE name.
                value = "DATA_VALUE";
            }

            return value;
        }

        public bool IsSendOnly()
        {
            // True only when the name starts with send_ in lower case; any other case returns
            // false.
            return (VariableName.IndexOf(SEND_PREFIX) == 0);
        }

        public void SetupFormattedVariable(string p_sFormattedVariable)
        {
            string varstring = string.Empty;
            string path = string.Empty;

            // Parsed parameters are added straight into m_lstParameters.
            GetVariableAndParametersAndPath(p_sFormattedVariable, ref varstring, ref path, m_lstParameters);

            string[] varstr = varstring.Split(DELIMITER);

            if (varstr.Length > 0)
            {
                // The provider is chosen by a case-insensitive match of the first dot-separated
                // segment against the enum names. Without a match, Provider keeps its current
                // value.
                foreach (VPLCCommunicationProvider prov in System.Enum.GetValues(typeof(VPLCCommunicationProvider)))
                {
                    if (varstr[0].ToLower().Trim().Equals(prov.ToString().ToLower()))
                    {
                        Provider = prov;
                        break;
                    }
                }

                if (varstr.Length > 1)
                {
                    string strvar = varstr[1];

                    // Only these four providers take a path from the text, and only when it is
                    // non-empty. Provider is set above first, so the Path setter sees it.
                    if ((Provider == VPLCCommunicationProvider.Focas || Provider == VPLCCommunicationProvider.OkumaTHINC || Provider == VPLCCommunicationProvider.SiemensOPCUA || Provider == VPLCCommunicationProvider.Mazak))
                    {
                        if (!string.IsNullOrEmpty(path))
                        {
                            this.Path = path;
                        }
                    }

                    // Only the second segment becomes the name, so any further dot segments are
                    // dropped.
                    VariableName = strvar;
                }
            }

            if (Provider == VPLCCommunicationProvider.PCSDB)
            {
                // For these PCSDB send variables, JoinParameterList merges all parameters into one
                // quoted item. Commas inside a message therefore do not split it into separate
                // values.
                if (VariableName.ToLowerInvariant().Equals("send_alarms") || VariableName.ToLowerInvariant().Equals("send_odi_message") || VariableName.ToLowerInvariant().Equals("send_odi_flash") || VariableName.ToLowerInvariant().Equals("send_custom_command_notes"))
                {
                    if (m_lstParameters.Count >= 1)
                    {//Join parameters
                        var lst = JoinParameterList(m_lstParameters);

                        m_lstParameters.Clear();
                        m_lstParameters.Add(lst[0]);
                    }
                }
            }
        }

        public List<string> JoinParameterList(List<string> p_lstParameters)
        {
            //Return only item so that in SendVariable it will not search separatly
            List<string> lstRetValue = new List<string>();

            // Example: a and b become the single item (|'a,b'|), and a alone becomes (|'a'|). Null
            // or empty input gives an empty list.
            if (p_lstParameters == null || p_lstParameters.Count == 0)
            {
                return lstRetValue;
            }
            string strOpen = "(|'";
            string strClose = "'|)";

            //Add quotes to paramete list
            lstRetValue.Add(strOpen);

            //Join quote item
            if (p_lstParameters.Count > 1)
            {
                for (int nCnt = 0; nCnt < p_lstParameters.Count; nCnt++)
                {
                    lstRetValue[0] += p_lstParameters[nCnt];
                    if (nCnt < p_lstParameters.Count - 1)
                    {
                        lstRetValue[0] += ",";
                    }
                }
            }
            else
            {
                lstRetValue[0] += p_lstParameters[0];
            }

            //Add close quote to the text end
            lstRetValue[0] += strClose;

            return lstRetValue;
        }

        protected virtual void OnChanged(CVariableChangedArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        public override string ToString()
        {
            return ShortDescription;
        }

        public string GetFormattedVariable()
        {
            StringBuilder retsb = new StringBuilder();

            // Example: provider Focas and name x give [Focas.x] before the substitutions run.
            retsb.Append(OpenBracket + Provider.ToString() + Delimiter + VariableName + CloseBracket);

            return GetSRCVariableString(retsb.ToString());
        }

        public string GetVariable()
        {
            return Provider.ToString() + Delimiter + VariableName;
        }

        public string GetFormattedVariable(int p_nVariable)
        {
            StringBuilder retsb = new StringBuilder();

            // The number becomes a third dot segment, as in [Focas.x.2].
            retsb.Append(OpenBracket + Provider.ToString() + Delimiter + VariableName + "." + p_nVariable + CloseBracket);

            return GetSRCVariableString(retsb.ToString());
        }

        public static void ParseVars(Dictionary<string, string> p_dicVars, string p_s, bool p_isMessagingTemplate = false)
        {
            if (string.IsNullOrEmpty(p_s))
            {
                return;
            }
            if (p_dicVars == null)
            {
                p_dicVars = new Dictionary<string, string>();
            }
            // SRegExUtil supplies both regexes. The messaging-template variant matches a bracketed
            // variable together with its brace parameters.
            Regex lvRegEx = SRegExUtil.ExpressionVariableRegEx;
            MatchCollection mc = lvRegEx.Matches(p_s);
            // Each call makes a fresh GUID, so every stored entry gets its own key.
            string key = Guid.NewGuid().ToString();

            Regex lvRegExBracket = SRegExUtil.VariableINCurlyBracketRegEx;
            if (p_isMessagingTemplate)
            {
                lvRegExBracket = SRegExUtil.VariableWithParameterINCurlyBracketRegEx;
            }
            MatchCollection mcBracket = lvRegExBracket.Matches(p_s);

            // The last curly-bracket match is recorded under the key, replaced in the text by that
            // key, and the reduced text is parsed again. This repeats until no curly-bracket match
            // remains, before any plain expression match is taken.
            if (mcBracket.Count > 0)
            {
                p_dicVars.Add(key, mcBracket[mcBracket.Count - 1].Value);
                p_s = p_s.Remove(mcBracket[mcBracket.Count - 1].Index, mcBracket[mcBracket.Count - 1].Value.Length);
                p_s = p_s.Insert(mcBracket[mcBracket.Count - 1].Index, key);
                ParseVars(p_dicVars, p_s, p_isMessagingTemplate);
            }
            else if (mc.Count > 1)
            {
                // Plain expression matches are replaced from the last one back while more than one
                // remains. The final single match is recorded without replacement, which ends the
                // recursion.
                p_dicVars.Add(key, mc[mc.Count - 1].Value);
                p_s = p_s.Remove(mc[mc.Count - 1].Index, mc[mc.Count - 1].Value.Length);
                p_s = p_s.Insert(mc[mc.Count - 1].Index, key);
                ParseVars(p_dicVars, p_s, p_isMessagingTemplate);
            }
            else
            {
                if (mc.Count == 1)
                {
                    p_dicVars.Add(key, mc[0].Value);
                }
            }
        }

        public static void GetVariableAndParametersAndPath(string p_sStringToParse, ref string p_sVariableString, ref string p_sPath, List<string> p_lstParameters)
        {
            // Only the text before the first ']' is searched for a path. For example,
            // "[Focas.spindle_speed{2}]{1}" gives path 2 and leaves "[Focas.spindle_speed]{1}" for
            // parameter parsing.
            string[] lsttokens = p_sStringToParse.Split(CLOSE_BRACKET);
            if (lsttokens[0].Contains(OPEN_PARAMETER.ToString()))
            {
                p_sPath = CVPLCVariable.GetPath(lsttokens[0]);
                if (!string.IsNullOrEmpty(p_sPath))
                {
                    // Removes only the first occurrence of the exact {path} text, spaces included;
                    // spaces are stripped from the stored path afterwards.
                    p_sStringToParse = new Regex(Regex.Escape(string.Format("{0}{1}{2}", OPEN_PARAMETER, p_sPath, CLOSE_PARAMETER))).Replace(p_sStringToParse, string.Empty, 1);
                }
                p_sPath = p_sPath.Replace(" ", string.Empty);
            }
            CVPLCVariable.GetVariableAndParameters(p_sStringToParse, ref p_sVariableString, p_lstParameters);
        }

        public static void GetVariableAndParameters(string p_sStringToParse, ref string p_sVariableString, List<string> p_lstParameters)
        {
            string sStringToParse = p_sStringToParse;
            // Without any '{' the text is split on spaces instead, so "Focas.x 5" yields variable
            // Focas.x and parameter 5.
            string[] lsttokens = sStringToParse.Split(OPEN_PARAMETER);
            if (lsttokens.Length == 1)
            {
                lsttokens = sStringToParse.Split(' ');
            }

            p_sVariableString = lsttokens[0].Trim();

            if (lsttokens.Length > 1)
            {
                // Everything after the variable text is split on commas outside text quotes.
                // Braces are stripped from each piece and empty pieces are dropped, so "{1, 2}"
                // gives 1 and 2.
                foreach (var strParameter in splitByParameterDelimiterNotInTextQuote(sStringToParse.Substring(p_sVariableString.Length)))
                {
                    string strParam = strParameter.Trim();

                    if (strParam.Length > 0)
                    {
                        strParam = strParam.Replace(OPEN_PARAMETER.ToString(), string.Empty);
                        strParam = strParam.Replace(CLOSE_PARAMETER.ToString(), string.Empty);
                        strParam = strParam.Trim();

                        if (strParam.Length > 0)
                        {
                            p_lstParameters.Add(strParam);
                        }
                    }
                }
            }
            if (lsttokens.Length > 0)
            {
                // If SRegExUtil.VariableCurlyBracketRegEx has a non-empty first match in the
                // leading token, that match replaces the variable string. One leading '[' and one
                // trailing ']' are removed from it first.
                var laaa = SRegExUtil.VariableCurlyBracketRegEx.Matches(lsttokens[0]);
                string strVariable = string.Empty;
                foreach (Match item in laaa)
                {
                    strVariable = item.Value;
                    break;
                }

                if (strVariable.Length > 0)
                {
                    if (strVariable.IndexOf(OPEN_BRACKET) == 0)
                    {
                        strVariable = strVariable.Remove(0, 1);
                    }
                    if (strVariable.IndexOf(CLOSE_BRACKET) == (strVariable.Length - 1))
                    {
                        strVariable = strVariable.Remove(strVariable.Length - 1, 1);
                    }

                    lsttokens[0] = strVariable;
                    p_sVariableString = lsttokens[0];
                }
            }
        }

        public static string GetPath(string p_sStringToParse)
        {
            int nIndOfBracketStart = p_sStringToParse.IndexOf(OPEN_PARAMETER);
            int nIndOfBracketEnd = p_sStringToParse.IndexOf(CLOSE_PARAMETER);
            string strMachineName = string.Empty;
            // Returns the text between the first '{' and the first '}', so "[Focas.x{1}" gives
            // "1". The result is empty when either brace is missing or the '}' comes first.
            if (nIndOfBracketStart != -1 && nIndOfBracketEnd != -1 && nIndOfBracketStart < nIndOfBracketEnd)
            {
                strMachineName = p_sStringToParse.Substring(nIndOfBracketStart + 1, nIndOfBracketEnd - nIndOfBracketStart - 1);
            }
            return strMachineName;
        }


        /// <summary>
        /// Split string by , item, wher is not in text quotes
        /// </summary>
        /// <param name="sParameterString">String to split</param>
        /// <returns>array of string</returns>
        private static string[] splitByParameterDelimiterNotInTextQuote(string sParameterString)
        {

            // Splits only on commas followed by complete |'...'| pairs up to the end, which are
            // the commas outside quotes. For example, a,|'x,y'|,b gives a, x,y and b once the
            // markers are removed below.
            string []retVal =System.Text.RegularExpressions.Regex.Split(sParameterString, @",(?=(?:[^\|'\|\'\|]*\|\'[^\|'\|\'\|]*\'\|)*[^\|'\|\'\|]*$)");

            string strOpen = System.Text.RegularExpressions.Regex.Unescape(OPEN_TEXT_QUOTE_PARAMETER);
            string strClose =System.Text.RegularExpressions.Regex.Unescape(CLOSE_TEXT_QUOTE_PARAMETER);

            //Remove text quote after split string
            for (int nCnt = 0; nCnt < retVal.Length; nCnt++)
            {
                string text= retVal[nCnt].Replace(strOpen, string.Empty);
                text= text.Replace(strClose, string.Empty);
                retVal[nCnt] = text;
            }

            return retVal;

        }

        public static string GetExpressionVariablePattern()
        {
            string lvsVariableOnlyPattern = NEW_VARIABLE_BRACKET_PATTERN;
            string lvsTemplateOfVariableValueRegEx = VARIABLE_CURLY_BRACKET_PATTERN;
            string lvsNewPatternVariableWithBracket = lvsVariableOnlyPattern + "\\s{0,}" + lvsTemplateOfVariableValueRegEx;
            // The alternation tries the variable-with-braces form first, so "[A.b] {1}" matches as
            // a whole instead of stopping at "[A.b]".
            string lvsVariableNerValuePattern = lvsNewPatternVariableWithBracket + "|" + lvsVariableOnlyPattern;
            return lvsVariableNerValuePattern;
        }

        public CVPLCVariable Copy()
        {
            CVPLCVariable toRetuen = new CVPLCVariable();
            toRetuen.IsConstant = this.IsConstant;
            toRetuen.Provider = this.Provider;
            toRetuen.ShortDescription = this.ShortDescription;
            toRetuen.Type = this.Type;
            toRetuen.UniqueID = this.UniqueID;
            toRetuen.DataListenerName = this.DataListenerName;
            toRetuen.AdditionalData = this.AdditionalData;
            toRetuen.Value = this.Value;
            toRetuen.VariableName = this.VariableName;
            toRetuen.VerboseDescription = this.VerboseDescription;
            // Parameters are added one by one to the copy's own list, so later changes to either
            // list do not affect the other.
            for (int nIndex = 0; nIndex < this.Parameters.Count; nIndex++)
            {
                toRetuen.Parameters.Add(this.Parameters[nIndex]);
            }

            return toRetuen;
        }

        public int CompareTo(CVPLCVariable p_oOther)
        {
            // Orders variables by VariableName using the culture-sensitive string comparison.
            return VariableName.CompareTo(p_oOther.VariableName);
        }
    }
}
