/*
 * Holds one expression definition for a WCF data contract: a formula, the values and targets used
 * for its true and false outcomes, a summary, listener and messaging template names, and group
 * data. The string properties turn null into empty text, so reads never return null. Two
 * comparisons exist: IsDifferent ignores case, PropertiesAreEqual does not, and neither looks at
 * IsGlobal, the group data or ExpressionId, while Equals and GetHashCode use only the global flag
 * and the name. ValidateProviders pulls the providers referenced in the formula and return values
 * and throws when the given sources cannot supply one of them.
 */
namespace Elleza.DX.Common.WCF.DataContracts
{
    using Elleza.IXRORIO.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// DataContract for CExpression
    /// </summary>
    [DataContract]
    public class CExpressionWDC
    {
        /// <summary>
        /// Matches "{data.any}" with optional spaces inside the braces, e.g. "{ data.any }"; the
        /// unescaped dot matches any character. Compiled once, shared by all instances, and used
        /// only by ReplaceSpecialSyntaxInFormula.
        /// </summary>
        private static Regex g_oDataAnyParam = new Regex(@"\{\s*data.any\s*\}", RegexOptions.Compiled);

        #region Instance members
        /// <summary>
        /// Together with the raw expression name, this flag is all that Equals and GetHashCode look
        /// at.
        /// </summary>
        private bool m_bIsGlobal = false;
        private string m_sDataListenerName = null;
        private string m_sMessagingTemplateName = null;
        private string m_messagingTemplateAliasName = null;
        private string m_sExpressionName = null;
        private string m_sFalseReturn = null;
        private string m_sFalseTarget = null;
        private string m_sFormula = null;
        private string m_sSummary = null;
        private string m_sTrueReturn = null;
        private string m_sTrueTarget = null;
        #endregion

        /// <summary>
        /// Initalisation constructor
        /// </summary>
        /// <param name="p_bIsGlobal">is global expression</param>
        public CExpressionWDC(bool p_bIsGlobal)
        {
            // Every other field stays null here and reads back as empty text through its property.
            m_bIsGlobal = p_bIsGlobal;
        }

        /// <summary>
        /// Initalisation constructor
        /// </summary>
        /// <param name="p_bIsGlobal">is global expression</param>
        /// <param name="p_sExpressionName">expression name</param>
        /// <param name="p_sFormula">formula</param>
        /// <param name="p_sTrueReturn">true return</param>
        /// <param name="p_sFalseReturn">false return</param>
        /// <param name="p_sTrueTarget">true target</param>
        /// <param name="p_sFalseTarget">false target</param>
        /// <param name="p_sSummary">summary</param>
        /// <param name="p_messagingTemplateName">messagingtemplate name</param>
        /// <param name="p_aliasName">messagingtemplate alias name</param>
        public CExpressionWDC(bool p_bIsGlobal, string p_sExpressionName, string p_sFormula,
                           string p_sTrueReturn, string p_sFalseReturn, string p_sTrueTarget, string p_sFalseTarget, string p_sSummary, string p_messagingTemplateName, string p_aliasName)
        {
            m_bIsGlobal = p_bIsGlobal;
            m_sExpressionName = p_sExpressionName;
            // Only Formula goes through its setter; the other arguments are stored raw, so a null
            // stays null in the field, which the getters hide but Equals and GetHashCode, reading
            // the raw name field, do not.
            this.Formula = p_sFormula;
            m_sTrueReturn = p_sTrueReturn;
            m_sFalseReturn = p_sFalseReturn;
            m_sTrueTarget = p_sTrueTarget;
            m_sFalseTarget = p_sFalseTarget;
            m_sSummary = p_sSummary;
            m_sMessagingTemplateName = p_messagingTemplateName;
            m_messagingTemplateAliasName = p_aliasName;
        }

        /// <summary>
        /// Get/set if this is a global expression
        /// </summary>
        [DataMember]
        public bool IsGlobal
        {
            get
            {
                return m_bIsGlobal;
            }

            set
            {
                m_bIsGlobal = value;
            }
        }

        /// <summary>
        /// Get/set the name
        /// </summary>
        [DataMember]
        public string ExpressionName
        {
            get
            {
                if (m_sExpressionName == null)
                {
                    return string.Empty;
                }

                return m_sExpressionName;
            }

            set
            {
                // Null and empty both store the empty string; any other value is kept without
                // trimming. The other string setters follow the same rule.
                m_sExpressionName = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Get/set the datalistener name
        /// </summary>
        [DataMember]
        public string DataListenerName
        {
            get
            {
                if (m_sDataListenerName == null)
                {
                    return string.Empty;
                }

                return m_sDataListenerName;
            }

            set
            {
                m_sDataListenerName = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }


        /// <summary>
        /// Get/set the messagingtemplate name
        /// </summary>
        [DataMember]
        public string MessagingTemplateName
        {
            get
            {
                if (m_sMessagingTemplateName == null)
                {
                    return string.Empty;
                }

                return m_sMessagingTemplateName;
            }

            set
            {
                m_sMessagingTemplateName = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }


        [DataMember]
        public string MessagingTemplateAliasName
        {
            get
            {
                // Null-coalescing gives the same null-to-empty behavior as the other string
                // properties.
                return this.m_messagingTemplateAliasName ?? "";
            }

            set
            {
                this.m_messagingTemplateAliasName = value ?? "";
            }
        }

        /// <summary>
        /// Get/set the formula
        /// </summary>
        [DataMember]
        public string Formula
        {
            get
            {
                if (m_sFormula == null)
                {
                    return string.Empty;
                }

                return m_sFormula;
            }

            set
            {
                m_sFormula = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Get/set the true return
        /// </summary>
        [DataMember]
        public string TrueReturn
        {
            get
            {
                if (m_sTrueReturn == null)
                {
                    return string.Empty;
                }

                return m_sTrueReturn;
            }

            set
            {
                m_sTrueReturn = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Get/set the false return
        /// </summary>
        [DataMember]
        public string FalseReturn
        {
            get
            {
                if (m_sFalseReturn == null)
                {
                    return string.Empty;
                }

                return m_sFalseReturn;
            }

            set
            {
                m_sFalseReturn = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Gets or sets the group id which the expression is belongs to
        /// </summary>
        [DataMember]
        public int? GroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the group which the expression belongs to
        /// </summary>
        [DataMember]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the name of the parent group which the expression belongs to
        /// </summary>
        [DataMember]
        public string ParentGroupName { get; set; }

        /// <summary>
        /// Get/set the true target
        /// </summary>
        [DataMember]
        public string TrueTarget
        {
            get
            {
                if (m_sTrueTarget == null)
                {
                    return string.Empty;
                }

                return m_sTrueTarget;
            }

            set
            {
                m_sTrueTarget = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Get/set the false target
        /// </summary>
        [DataMember]
        public string FalseTarget
        {
            get
            {
                if (m_sFalseTarget == null)
                {
                    return string.Empty;
                }

                return m_sFalseTarget;
            }

            set
            {
                m_sFalseTarget = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Get/set the summary
        /// </summary>
        [DataMember]
        public string Summary
        {
            get
            {
                if (m_sSummary == null)
                {
                    return string.Empty;
                }

                return m_sSummary;
            }

            set
            {
                m_sSummary = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Get/set the ID
        /// </summary>
        [DataMember]
        public int ExpressionId { get; set; }

        /// <summary>
        /// Create a copy of this CExpression object
        /// </summary>
        /// <param name="p_oExp">object to copy</param>
        /// <returns>Copy of CExpression object</returns>
        public static CExpressionWDC Copy(CExpressionWDC p_oExp)
        {
            CExpressionWDC newObj = null;
            if (p_oExp != null)
            {
                // IsGlobal goes through the constructor and the rest through setters in an object
                // initializer, so null texts in the source come out empty; a null argument returns
                // null.
                newObj = new CExpressionWDC(p_oExp.IsGlobal)
                {
                    FalseReturn = p_oExp.FalseReturn,
                    TrueReturn = p_oExp.TrueReturn,
                    Formula = p_oExp.Formula,
                    ExpressionName = p_oExp.ExpressionName,
                    DataListenerName = p_oExp.DataListenerName,
                    MessagingTemplateName = p_oExp.MessagingTemplateName,
                    MessagingTemplateAliasName = p_oExp.MessagingTemplateAliasName,
                    GroupId = p_oExp.GroupId,
                    GroupName = p_oExp.GroupName,
                    ParentGroupName = p_oExp.ParentGroupName,
                    TrueTarget = p_oExp.TrueTarget,
                    FalseTarget = p_oExp.FalseTarget,
                    Summary = p_oExp.Summary,
                    ExpressionId = p_oExp.ExpressionId
                };
            }

            return newObj;
        }

        /// <summary>
        /// Get if this expression is different from another
        /// </summary>
        /// <param name="p_oExp">expression to compare with</param>
        /// <returns>true if they are different</returns>
        public bool IsDifferent(CExpressionWDC p_oExp)
        {
            // Each text comparison lowercases both sides first, so "ABC" and "abc" count as the
            // same; there is no null check, so the argument must not be null.
            if (!this.FalseReturn.ToLower().Equals(p_oExp.FalseReturn.ToLower()))
            {
                return true;
            }

            if (!this.TrueReturn.ToLower().Equals(p_oExp.TrueReturn.ToLower()))
            {
                return true;
            }

            if (!this.Formula.ToLower().Equals(p_oExp.Formula.ToLower()))
            {
                return true;
            }

            if (!ExpressionName.ToLower().Equals(p_oExp.ExpressionName.ToLower()))
            {
                return true;
            }

            if (!DataListenerName.ToLower().Equals(p_oExp.DataListenerName.ToLower()))
            {
                return true;
            }

            if (!MessagingTemplateName.ToLower().Equals(p_oExp.MessagingTemplateName.ToLower()))
            {
                return true;
            }

            if (!MessagingTemplateAliasName.ToLower().Equals(p_oExp.MessagingTemplateAliasName.ToLower()))
            {
                return true;
            }

            if (!this.TrueTarget.ToLower().Equals(p_oExp.TrueTarget.ToLower()))
            {
                return true;
            }

            if (!this.FalseTarget.ToLower().Equals(p_oExp.FalseTarget.ToLower()))
            {
                return true;
            }

            if (!this.Summary.ToLower().Equals(p_oExp.Summary.ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Display this expression
        /// </summary>
        /// <returns>This expression as a string</returns>
        public override string ToString()
        {
            // Returns only the name, which is empty when none was set.
            return this.ExpressionName;
        }

        /// <summary>
        /// Compare the properties of an expression with another
        /// </summary>
        /// <param name="p_oExp">expression to compare with</param>
        /// <returns>true if they are the same</returns>
        public bool PropertiesAreEqual(CExpressionWDC p_oExp)
        {
            // Unlike IsDifferent, the comparisons here are case-sensitive and a null argument
            // simply yields false; the same fields are left out.
            if (p_oExp == null)
            {
                return false;
            }

            if (!this.ExpressionName.Equals(p_oExp.ExpressionName))
            {
                return false;
            }

            if (!this.DataListenerName.Equals(p_oExp.DataListenerName))
            {
                return false;
            }

            if (!this.MessagingTemplateName.Equals(p_oExp.MessagingTemplateName))
            {
                return false;
            }

            if (!this.MessagingTemplateAliasName.Equals(p_oExp.MessagingTemplateAliasName))
            {
                return false;
            }

            if (!this.Formula.Equals(p_oExp.Formula))
            {
                return false;
            }

            if (!this.TrueReturn.Equals(p_oExp.TrueReturn))
            {
                return false;
            }

            if (!this.FalseReturn.Equals(p_oExp.FalseReturn))
            {
                return false;
            }

            if (!this.TrueTarget.Equals(p_oExp.TrueTarget))
            {
                return false;
            }

            if (!this.FalseTarget.Equals(p_oExp.FalseTarget))
            {
                return false;
            }

            return this.Summary.Equals(p_oExp.Summary);
        }

        public void ValidateProviders(List<CCommObjectWDC> p_olstSources, string p_sCommandName)
        {
            // Distinct providers referenced in Formula, TrueReturn and FalseReturn; with none, the
            // loop below never runs and no exception is thrown.
            IEnumerable<VPLCCommunicationProvider> requiredProviders = getRequiredExpressionProviders();

            // Starts true so that an empty requirement list passes; each required provider resets
            // it to false until some source satisfies it.
            bool hasSource = true;
            VPLCCommunicationProvider providerMissing = VPLCCommunicationProvider.NONE;


            List<CCommObjectWDC> listCommObjects = new List<CCommObjectWDC>();
            // p_olstSources must not be null; its items are copied into a local list before
            // searching.
            foreach (var comm in p_olstSources)
            {
                listCommObjects.Add(comm);
            }

            // Each required provider must be satisfied by at least one source, and the first one
            // that is not ends the loop with providerMissing naming it.
            foreach (VPLCCommunicationProvider provider in requiredProviders)
            {
                providerMissing = provider;
                hasSource = false;

                foreach (CCommObjectWDC comm in listCommObjects)
                {
                    if (comm.Provider == provider)
                    {
                        hasSource = true; break;
                    }

                    // Besides an exact match, SRC is satisfied by any provider whose enum name
                    // starts with "SRC", and Listener by any whose name contains "Listener" or
                    // "DataEntry".
                    if (provider == VPLCCommunicationProvider.SRC)
                    {
                        if (comm.Provider.ToString().StartsWith("SRC"))
                        {
                            hasSource = true; break;
                        }
                    }

                    if (provider == VPLCCommunicationProvider.Listener)
                    {
                        if (comm.Provider.ToString().Contains("Listener"))
                        {
                            hasSource = true; break;
                        }
                    }

                    if (provider == VPLCCommunicationProvider.Listener)
                    {
                        if (comm.Provider.ToString().Contains("DataEntry"))
                        {
                            hasSource = true; break;
                        }
                    }

                    //some item or device, can be mapped in expressions and reading variables as DISP.*
                    //these has a requirement of a DCI, as these are used as NC items in dx.
                    //can not use contructed provider Vericut here, need DCI to read them.
                    if (provider == VPLCCommunicationProvider.Vericut && comm.Provider == VPLCCommunicationProvider.DCI)
                    {
                        hasSource = true; break;
                    }

                }

                if (!hasSource)
                {
                    break;
                }
            }

            if (!hasSource)
            {
                // A missing Vericut requirement is reported as DCI, since a DCI source is what
                // satisfies it. Example: the formula references a Vericut variable and the sources
                // hold no DCI, so the message names DCI's display name.
                if(providerMissing == VPLCCommunicationProvider.Vericut)
                {
                    providerMissing = VPLCCommunicationProvider.DCI;
                }

                // The display name is the first mapping key whose provider equals the missing one;
                // when there is none, the message shows the enum name instead.
                var mapping = CCommonUtil.GetCommProviderDisplayMapping();
                string strProviderDisplayName = string.Empty;

                foreach (KeyValuePair<string, VPLCCommunicationProvider> pair in mapping)
                {
                    if (pair.Value == providerMissing)
                    {
                        strProviderDisplayName = pair.Key; break;
                    }
                }

                if (string.IsNullOrEmpty(strProviderDisplayName))
                {
                    throw new Exception(string.Format("Unknown communication source '{0}' in '{1}' missing in communication sources for expression '{2}'", providerMissing.ToString(), p_sCommandName, this.ExpressionName));
                }
                else
                {
                    throw new Exception(string.Format("'{0}' in '{1}' communication source is missing for expression '{2}'", strProviderDisplayName, p_sCommandName, this.ExpressionName));
                }
            }            
        }

        private IEnumerable<VPLCCommunicationProvider> getRequiredExpressionProviders()
        {
            // Formula is scanned first, then TrueReturn, then FalseReturn; empty texts are
            // skipped.
            List<string> expressions = new List<string>();
            if (!string.IsNullOrEmpty(this.Formula))
            {
                expressions.Add(this.Formula);
            }

            if (!string.IsNullOrEmpty(this.TrueReturn))
            {
                expressions.Add(this.TrueReturn);
            }

            if (!string.IsNullOrEmpty(this.FalseReturn))
            {
                expressions.Add(this.FalseReturn);
            }

            List<VPLCCommunicationProvider> providersRequired = new List<VPLCCommunicationProvider>();
            foreach (string exp in expressions)
            {
                foreach (Match oMatch in SRegExUtil.ExpressionProvidersRegEx.Matches(exp))
                {
                    // Each regex match is trimmed and parsed into a CVPLCVariable with a fresh
                    // GUID string as its second argument.
                    CVPLCVariable oVar = new CVPLCVariable(oMatch.Value.Trim(), Guid.NewGuid().ToString());

                    // A provider counts only when it is not NONE and the variable name is
                    // non-empty; repeats are skipped, so each provider appears once, in the order
                    // first seen.
                    if (oVar.Provider != VPLCCommunicationProvider.NONE && 
                        !oVar.VariableName.Equals(string.Empty) && 
                        !providersRequired.Contains(oVar.Provider))
                    {
                        providersRequired.Add(oVar.Provider);
                    }
                }
            }

            return providersRequired;            
        }
        

        public static string ReplaceSpecialSyntaxInFormula(string p_sValue)
        {
            // Null or empty input returns the empty string.
            if(string.IsNullOrEmpty(p_sValue))
            {
                return string.Empty;
            }

            // sRet starts as a copy of the input text and is rebuilt by each Replace.
            string sRet = string.Copy(p_sValue);
            foreach(Match oMatch in g_oDataAnyParam.Matches(p_sValue))
            {
                // Each match becomes "*", e.g. "x = { data.any }" becomes "x = *". Replace swaps
                // every occurrence of the matched text, so a later identical match finds nothing
                // left to change.
                sRet = sRet.Replace(oMatch.Value, "*");
            }
            return sRet;
        }

        public override bool Equals(object obj)
        {
            bool bRet = false;

            CExpressionWDC that = (obj as CExpressionWDC);

            if (that != null)
            {
                // Only the global flag and the raw name field are compared, using ordinal string
                // equality; a name left null and one set to empty are not equal here even though
                // ExpressionName reads empty for both.
                bRet = (that.m_bIsGlobal == this.m_bIsGlobal && that.m_sExpressionName == this.m_sExpressionName);
            }

            return bRet;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal objects get the same hash; a null name
            // contributes 0.
            return (m_sExpressionName == null ? 0 : m_sExpressionName.GetHashCode()) ^ m_bIsGlobal.GetHashCode();
        }
    }
}
