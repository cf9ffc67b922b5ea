/*
 * Polls a provider for variable values on a background thread and caches them for expression
 * evaluation, as the abstract base for concrete communication managers. CreateSource or
 * CreateTarget configures an instance; for a source, names found in expressions, messaging
 * templates and script variables are kept in m_lstLockedData, but only when they match a member
 * name of EnumType. Start launches Run, which calls RequestValue for each cached variable once per
 * pace and raises ProviderVariablesChanged once per cycle from the entries gathered by
 * onVariableChanged. AssignVariableValue reads cached values back out. m_lstLockedData is shared
 * between threads and guarded by locking the list itself, with snapshots taken before iterating.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.LogicEngine;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Service.DXCommon.ExceptionHandling;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXService.Communication;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Elleza.DX.Service.Communication
{
    public abstract class ACommObjectManager : ICommObjectManager, IDisposable, IPacedTaskThread, ICommunicationThreadSubject
    {
        #region Constants

        /// <summary>
        /// Milliseconds that Stop lets the poll thread take to finish, through Thread.Join, before
        /// it aborts the thread.
        /// </summary>
        public const int JOIN_TIMEOUT = 100;

        /// <summary>
        /// Gives 14 digits (year, month, day, 24-hour hour, minute, second) and is used for the
        /// connect_time value in CheckConnectivityVariables.
        /// </summary>
        public const string TIME_STAMP_FORMAT = "yyyyMMddHHmmss";

        #endregion

        #region Fields

        /// <summary>
        /// When this holds false after a cycle, Run calls Close; Run forces it to true while a
        /// cycle's requests run and restores it afterwards.
        /// </summary>
        protected bool m_bKeepOpen;

        /// <summary>
        /// Set true in a cycle as soon as one request completes without ConnectionFail, even if a
        /// later request fails; it decides whether the "Poll Successful" line is logged.
        /// </summary>
        protected bool m_bPollSuccessful;

        /// <summary>
        /// Run checks this after every RequestValue: when set, the rest of the cycle's requests are
        /// skipped and connected_time is refreshed. Run clears it at the end of each cycle.
        /// </summary>
        protected bool m_bConnectionFail;

        protected int m_nConnectionTimeout;

        protected VPLCCommunicationProvider m_enumCommProvider;

        protected VPLCCommunicationProviderRole m_enumCommProviderRole;

        protected VPLCCommunicationState m_enumConnectionState;

        /// <summary>
        /// Set by Start after the poll thread is launched and reset by Stop.
        /// </summary>
        protected EventWaitHandle m_hStart;

        /// <summary>
        /// Manual-reset handle that Run waits on between cycles; Stop sets it to end the loop, and
        /// Start resets it so a fresh or still-running loop keeps going.
        /// </summary>
        protected EventWaitHandle m_hStop;

        /// <summary>
        /// Set after each completed poll cycle and left set until Run exits, when the finally block
        /// resets it.
        /// </summary>
        protected EventWaitHandle m_hThreadStarted;

        /// <summary>
        /// Created on first use by MappingsList; GetSourcePort reads its "port" entry.
        /// </summary>
        protected List<CStringDictionaryWDC> m_lstMappings;

        protected EquipmentLicense m_oLicense;

        protected Thread m_tPacedTask;

        protected bool? m_hasConnectedTimeVariable;

        #endregion

        #region Constructor

        protected ACommObjectManager()
        { }

        /// <summary>
        /// Start and Run use the wait handles without null checks, so an instance made with the
        /// parameterless constructor needs setupEvents before Start.
        /// </summary>
        protected ACommObjectManager(string p_sCommandName, string p_sCommandGuid, int p_nConnectionTimeout = 0)
        {
            m_sParentName = p_sCommandName;
            m_sParentGuid = p_sCommandGuid;
            m_nConnectionTimeout = p_nConnectionTimeout;
            // CommunicationProvider is abstract and is read here while the base constructor runs,
            // before any derived constructor body has executed.
            m_oChangedVariables = new CChangedVariables()
            {
                CommunicationProvider = this.CommunicationProvider,
            };
            setupEvents();
        }
        #endregion

        #region Abstract

        public abstract void Open();

        public abstract void Close();

        /// <summary>
        /// Run calls this for each cached variable with m_nTaskPace as the timeout and stores the
        /// result as CurrentValue. A VariableAssignmentException is logged and polling continues;
        /// any other exception ends Run.
        /// </summary>
        public abstract string RequestValue(CVPLCVariable variable, int p_nTimeout);

        public abstract void Send(string p_sStringToSend);

        public abstract void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict);

        #endregion

        #region Events

        /// <summary>
        /// Observers join through Attach and Detach; Run raises it with Faulted when polling ends
        /// on an exception.
        /// </summary>
        public event ThreadStateChangeEventHandler<ICommunicationThreadSubject, CThreadStateChangeArgs> StateChange;

        public delegate void ProviderVariablesChangedEventHandler(object sender, CProviderVariablesChangedArgs e);

        /// <summary>
        /// Raised at most once per poll cycle and hands out the shared m_oChangedVariables, whose
        /// list the next cycle clears.
        /// </summary>
        public event ProviderVariablesChangedEventHandler ProviderVariablesChanged;

        #endregion

        #region Properties

        #region Provider

        public abstract Type EnumType { get; }

        public VPLCCommunicationProvider Provider
        {
            get { return m_enumCommProvider; }
        }
        
        /// <summary>
        /// Set only by CreateSource, and only for providers whose name starts with "listener" and
        /// whose connection settings have a "name" key.
        /// </summary>
        public string DataListenerName
        {
            get
            {
                return m_dataListenerName;
            }
        }
        #endregion 

        #region Connection

        private string m_dataListenerName = "";

        public VPLCCommunicationState ConnectionState
        {
            get { return m_enumConnectionState; }
            set { m_enumConnectionState = value; }
        }

        public EquipmentLicense License { get { return m_oLicense; } set { m_oLicense = value; } }

        public abstract VPLCCommunicationProvider CommunicationProvider { get; }

        public bool KeepOpen
        {
            get
            {
                return m_bKeepOpen;
            }
            set
            {
                m_bKeepOpen = value;
            }
        }

        public bool ConnectionFail
        {
            get { return m_bConnectionFail; }
            set { m_bConnectionFail = value; }
        }

        public int ConnectionTimeout { get { return m_nConnectionTimeout; } set { m_nConnectionTimeout = value; } }

        /// <summary>
        /// Never returns null: the list is created on first read.
        /// </summary>
        public List<CStringDictionaryWDC> MappingsList
        {
            get
            {
                if (m_lstMappings == null)
                {
                    m_lstMappings = new List<CStringDictionaryWDC>();
                }

                return m_lstMappings;
            }
        }
        #endregion

        #region Other

        public VPLCCommunicationProviderRole Role { get { return m_enumCommProviderRole; } set { m_enumCommProviderRole = value; } }

        public virtual EventWaitHandle ThreadStartedEvent { get { return m_hThreadStarted; } }

        /// <summary>
        /// Public list of polled variables; every access in this class either locks on it or works
        /// on a snapshot taken under that lock.
        /// </summary>
        public List<CLockedVariableData> m_lstLockedData = new List<CLockedVariableData>();

        /// <summary>
        /// Poll interval and request timeout in milliseconds. It stays -1 until CreateSource or
        /// CreateTarget runs, and WaitAny treats -1 as an infinite wait.
        /// </summary>
        protected int m_nTaskPace = -1;

        protected CChangedVariables m_oChangedVariables = new CChangedVariables();

        protected string m_sParentGuid = string.Empty;

        protected string m_sParentName = string.Empty;

        /// <summary>
        /// Starts at construction and moves forward after every cycle without ConnectionFail;
        /// GetConnectedTimeDuration measures elapsed time from it.
        /// </summary>
        protected DateTime m_lastConnectedTime = DateTime.Now;
        #endregion
        #endregion

        #region AWP

        /// <summary>
        /// Used only to load messaging templates while expression variables are gathered.
        /// </summary>
        private EquipmentDB equipmentDB = new EquipmentDB();

        /// <summary>
        /// Order matters here: m_enumCommProvider must be set before the comparer is chosen from
        /// it, and LoadExpressionVariables clears m_lstLockedData, so the script variables are
        /// added after it or they would be lost.
        /// </summary>
        public virtual void CreateSource(CCommObjectWDC p_oCommObject, List<CExpressionWDC> p_lstExpressions, Dictionary<string, string> scriptVariables)
        {
            LoadConnectionSettings(p_oCommObject.ConnectionDictList);
            LoadMappings(p_oCommObject.MapHashSet);

            // Values below 1 fall back to 5000 ms; for example a PollRate of 0 gives 5000, while
            // 250 stays 250.
            m_nTaskPace = p_oCommObject.PollRate < 1 ? 5000 : p_oCommObject.PollRate;
            m_enumCommProvider = p_oCommObject.Provider;
            m_bKeepOpen = p_oCommObject.KeepOpen;
            License = p_oCommObject.License;
            Role = VPLCCommunicationProviderRole.Source;

            // DCI sources compare providers through DCIProviderComparer and all other sources
            // through DefaultProviderComparer; IsVariableSupported uses the chosen comparer to
            // decide which variables are kept.
            IEqualityComparer comparer = m_enumCommProvider == VPLCCommunicationProvider.DCI ? new DCIProviderComparer() : new DefaultProviderComparer();
            LoadExpressionVariables(p_lstExpressions, comparer);
            AddVariables(scriptVariables, string.Empty, comparer);

            // The prefix test ignores case, but the "name" key lookup is exact and case-sensitive;
            // the value is trimmed before it is stored.
            if (p_oCommObject.Provider.ToString().StartsWith("listener", StringComparison.InvariantCultureIgnoreCase))
            {

                if (p_oCommObject.ConnectionDictList.Exists(t => t.Key == "name"))
                {
                    m_dataListenerName = p_oCommObject.ConnectionDictList.Find(t => t.Key == "name").Value.Trim();
                }
            }
        }

        /// <summary>
        /// Loads the same settings as CreateSource but gathers no variables, and Run returns at
        /// once for the Target role, so a target never polls.
        /// </summary>
        public virtual void CreateTarget(CCommObjectWDC p_oCommObject)
        {
            LoadConnectionSettings(p_oCommObject.ConnectionDictList);
            LoadMappings(p_oCommObject.MapHashSet);

            m_nTaskPace = p_oCommObject.PollRate < 1 ? 5000 : p_oCommObject.PollRate;
            m_enumCommProvider = p_oCommObject.Provider;
            m_bKeepOpen = p_oCommObject.KeepOpen;
            License = p_oCommObject.License;
            Role = VPLCCommunicationProviderRole.Target;
        }

        /// <summary>
        /// All three handles are manual-reset and start unsignaled.
        /// </summary>
        public virtual void setupEvents()
        {
            m_hStop = new EventWaitHandle(false, EventResetMode.ManualReset); ;
            m_hStart = new EventWaitHandle(false, EventResetMode.ManualReset); ;
            m_hThreadStarted = new EventWaitHandle(false, EventResetMode.ManualReset); ;
        }

        /// <summary>
        /// Closes each handle that exists; the fields keep their references afterwards.
        /// </summary>
        protected virtual void releaseEvents()
        {
            if (m_hStop != null)
            {
                m_hStop.Close();
            }

            if (m_hStart != null)
            {
                m_hStart.Close();
            }

            if (m_hThreadStarted != null)
            {
                m_hThreadStarted.Close();
            }
        }

        /// <summary>
        /// A null expression list throws in the foreach after the cache has already been cleared.
        /// </summary>
        private void LoadExpressionVariables(List<CExpressionWDC> p_lstExpressions, IEqualityComparer p_comparer = null)
        {
            if (m_lstLockedData == null)
            {
                m_lstLockedData = new List<CLockedVariableData>();
            }

            // The cache is emptied before rescanning, so loading a source replaces its variable
            // set instead of adding to it.
            lock (m_lstLockedData)
            {
                m_lstLockedData.Clear();
            }

            // Formula, TrueReturn and FalseReturn are scanned in normal mode; empty parts are
            // skipped.
            foreach (CExpressionWDC expr in p_lstExpressions)
            {
                if (!string.IsNullOrEmpty(expr.Formula))
                {
                    addExpressionVariables(expr.Formula, expr.DataListenerName, false, p_comparer);
                }

                if (!string.IsNullOrEmpty(expr.TrueReturn))
                {
                    addExpressionVariables(expr.TrueReturn, expr.DataListenerName, false, p_comparer);
                }

                if (!string.IsNullOrEmpty(expr.FalseReturn))
                {
                    addExpressionVariables(expr.FalseReturn, expr.DataListenerName, false, p_comparer);
                }

                // The gate tests MessagingTemplateAliasName, but the template is looked up by
                // MessagingTemplateName, and its subject and body are parsed in messaging-template
                // mode.
                if (!string.IsNullOrWhiteSpace(expr.MessagingTemplateAliasName))
                {
                    MessagingTemplate messaging = equipmentDB.GetMessagingTemplateByName(expr.MessagingTemplateName);
                    if (messaging != null)
                    {
                        addExpressionVariables(messaging.messageSubject, expr.DataListenerName, true, p_comparer);
                        addExpressionVariables(messaging.messageBody, expr.DataListenerName, true, p_comparer);
                    }
                }
            }
        }

        /// <summary>
        /// Each call builds a new dictionary, so duplicates across calls are handled later by
        /// addVariableByString. Special syntax is replaced first, then TextQuoteParse and ParseVars
        /// both fill dicVars from the resulting formula.
        /// </summary>
        private void addExpressionVariables(string p_sStringToCheck, string p_dataListenerName, bool isMessagingTemplate = false, IEqualityComparer p_comparer = null)
        {
            // Finally add in any other variables used throughout the expression string.
            Dictionary<string, string> dicVars = new Dictionary<string, string>();
            string sFormula = CExpressionWDC.ReplaceSpecialSyntaxInFormula(p_sStringToCheck);
            sFormula = CExpression.TextQuoteParse(dicVars, sFormula);
            CVPLCVariable.ParseVars(dicVars, sFormula, isMessagingTemplate);

            AddVariables(dicVars, p_dataListenerName, p_comparer);
        }

        /// <summary>
        /// Each entry becomes a CVPLCVariable with the dictionary value as the first argument and
        /// the key as the second.
        /// </summary>
        private void AddVariables(Dictionary<string, string> dicVars, string dataListenerName, IEqualityComparer p_comparer = null)
        {
            foreach (KeyValuePair<string, string> kvp in dicVars)
            {
                CVPLCVariable pVariable = new CVPLCVariable(kvp.Value, kvp.Key);

                // Support is tested against this manager's CommunicationProvider, with the
                // comparer chosen in CreateSource.
                if (IsVariableSupported(pVariable, CommunicationProvider, dataListenerName, p_comparer))
                {
                    addVariableByString(pVariable.VariableName, pVariable.Parameters, pVariable.UniqueID, pVariable.Provider, dataListenerName, pVariable.Path);
                }
            }
        }

        /// <summary>
        /// By providing it here, less code per comms protocol is required to request variables. All variables to
        /// retrieve will be grouped up beforehand and once a comms manager polls for connectivity and all variables
        /// associated with it, it can simply call RequestValue for each one.
        /// </summary>
        private void addVariableByString(string variableName, List<string> p_lstParameters, string p_sUniqueID, VPLCCommunicationProvider provider, string dataListenerName, string p_path)
        {
            // Candidate names are the member names of EnumType; a variable that matches none of
            // them is silently dropped.
            List<string> lstVariablesToCollect = variableNamesForExpressions();

            // For the script enum, the variable's own name is added as a candidate, so any name
            // passes the match below.
            if (this.EnumType == typeof(ScriptVariable) && provider == VPLCCommunicationProvider.Script)
            {
                lstVariablesToCollect.Add(variableName);
            }

            foreach (string sVar in lstVariablesToCollect)
            {
                bool bNew = true;

                // Normalizing drops the "prev_" prefix, so "Prev_Temp " and "temp" resolve to the
                // same cached entry "temp".
                variableName = formatCompareString(variableName);

                if (variableName.Equals(sVar.ToLower()))
                {
                    // ToLower() both sides when comparing as variable names can be validly entered in differing cases and will confuse things when present in equipment script.


                    CLockedVariableData[] arrVariablesToCheck;

                    lock (m_lstLockedData)
                    {
                        arrVariablesToCheck = m_lstLockedData.ToArray();
                    }

                    // An existing entry with the same name counts as a duplicate only if its
                    // parameters match element by element, its Path is ordinally equal and its
                    // trimmed listener name matches, ignoring case.
                    foreach (CLockedVariableData cCheckVariable in arrVariablesToCheck)
                    {
                        if (cCheckVariable.VariableName.ToLower().Trim().Equals(variableName))
                        {
                            bNew = false;

                            // Example: a cached "temp" with parameters ["1"] and an incoming
                            // "temp" with ["2"] have equal counts but differ at index 0, so a
                            // second entry is added.
                            if (p_lstParameters.Count > 0 || cCheckVariable.Parameters.Count > 0)
                            {
                                if (p_lstParameters.Count != cCheckVariable.Parameters.Count)
                                {
                                    bNew = true;
                                }
                                else
                                {
                                    for (int i = 0; i < cCheckVariable.Parameters.Count; i++)
                                    {
                                        if (cCheckVariable.Parameters[i] != p_lstParameters[i])
                                        {
                                            bNew = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // A Path mismatch does not end the scan, so a later entry with the
                            // same name can still be accepted as the duplicate.
                            if (cCheckVariable.Path != p_path)
                            {
                                bNew = true;
                            }

                            // A listener-name mismatch ends the scan at once, so a new entry is
                            // added without checking any later entries.
                            if (!cCheckVariable.DataListenerName.Trim().Equals(dataListenerName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                bNew = true;
                                break;
                            }

                            // For a duplicate, only UniqueID is refreshed, taking the newest
                            // caller's value.
                            if (!bNew)
                            {
                                cCheckVariable.UniqueID = p_sUniqueID;
                                break;
                            }
                        }
                    }
                    // if we get here and no match was found - bNew is still true, otherwise its false.
                    if (bNew)
                    {
                        CLockedVariableData cLockedDataToAdd = new CLockedVariableData(variableName, p_lstParameters, p_sUniqueID, m_enumCommProvider, string.Empty, p_path);
                        // The stored entry keeps the normalized lowercase name and this manager's
                        // m_enumCommProvider, not the parsed variable's provider;
                        // DetachVariableChangedListeners removes the Changed handler attached
                        // next.
                        cLockedDataToAdd.DataListenerName = dataListenerName.Trim();
                        // Attach a changed event receiver.
                        cLockedDataToAdd.Changed += new CVPLCVariable.ChangedEventHandler(onVariableChanged);

                        lock (m_lstLockedData)
                        {
                            // add the item to the communications object's collection
                            m_lstLockedData.Add(cLockedDataToAdd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The sender is cast to CLockedVariableData, so only those objects may raise this. The
        /// lock on the Variables list matches the one Run takes when it clears the list.
        /// </summary>
        private void onVariableChanged(object p_oSender, CVariableChangedArgs e)
        {

            lock (m_oChangedVariables.Variables)
            {
                string sValue = string.Empty;
                // Only ListenerTCP entries record their listener name alongside the name and path
                // of the change.
                if (((CLockedVariableData)p_oSender).Provider == VPLCCommunicationProvider.ListenerTCP)
                {
                    sValue = ((CLockedVariableData)p_oSender).DataListenerName;
                }


                m_oChangedVariables.Variables.Add(new ChangedVariableNameAndPath(e.VariableName, e.VariablePath, sValue));
            }
        }

        /// <summary>
        /// Example: " PREV_Speed" gives "speed"; the prefix is removed only at the very start,
        /// after trimming and lowercasing.
        /// </summary>
        protected virtual string formatCompareString(string p_sValue)
        {
            string sVariableNameCompare = p_sValue.Trim().ToLower();
            if (sVariableNameCompare.IndexOf("prev_") == 0)
            {
                sVariableNameCompare = sVariableNameCompare.Remove(0, "prev_".Length);
            }

            return sVariableNameCompare;
        }

        /// <summary>
        /// Finds the first cached entry matching name, path, provider and parameters and copies its
        /// value, listener name and additional data onto the variable. With no match, all three are
        /// set to empty strings, overwriting what the variable held.
        /// </summary>
        public virtual void AssignVariableValue(CVPLCVariable variable, List<string> p_lstParameters, VPLCCommunicationProvider p_enumProvider)
        {
            if (variable == null)
            {
                throw new ArgumentNullException("p_sVariableName");
            }

            if (string.IsNullOrEmpty(variable.VariableName) || variable.VariableName.Trim().Length == 0)
            {
                throw new ArgumentException("p_sVariableName is empty in ACommObjectManager.GetVariableName");
            }


            string sValue = string.Empty;
            string sDataListenerName = "";
            string sAdditionalData = "";

            // Despite its name, true means the current value is read; a "prev_" prefix turns it
            // false, so the previous value is read instead.
            bool bPreviousValue = true;
            string sSearchVariableName = string.Copy(variable.VariableName).ToLower().Trim();
            string sPath = string.IsNullOrEmpty(variable.Path) ? "1" : string.Copy(variable.Path).Trim();

            // Example: "Prev_Speed" searches for "speed" and returns that entry's PreviousValue.
            if (sSearchVariableName.IndexOf("prev_".ToLower()) == 0)
            {
                sSearchVariableName = sSearchVariableName.Remove(0, "prev_".ToLower().Length);
                bPreviousValue = false;
            }

            List<CLockedVariableData> lockedData;

            lock (m_lstLockedData)
            {
                lockedData = m_lstLockedData.ToList();
            }

            foreach (CLockedVariableData cLockedVar in lockedData)
            {
                // Both comparisons are exact; this relies on cached names being stored lowercase,
                // and a variable with no Path is matched against "1".
                if (cLockedVar.VariableName.Equals(sSearchVariableName) && cLockedVar.Path.Equals(sPath))
                {
                    // The record's provider name must start with the requested provider's name.
                    bool bAssign = cLockedVar.Provider.ToString().StartsWith(p_enumProvider.ToString());
                    // The cached entry's provider name must start with the requested provider's
                    // name.
                    if (bAssign)
                    {
                        // A count mismatch clears bAssign, and the loop below cannot set it back
                        // to true.
                        if (p_lstParameters.Count > 0 || cLockedVar.Parameters.Count > 0)
                        {
                            if (cLockedVar.Parameters.Count != p_lstParameters.Count)
                            {
                                bAssign = false;
                            }

                            // The index guard prevents overrun when the caller has fewer
                            // parameters; an incoming parameter that differs but is a GUID per
                            // FileUtil.IsGUID is still accepted.
                            for (int i = 0; i < cLockedVar.Parameters.Count; i++)
                            {
                                if (p_lstParameters.Count > i && cLockedVar.Parameters[i] != p_lstParameters[i] && !FileUtil.IsGUID(p_lstParameters[i]))
                                {
                                    bAssign = false;
                                    break;
                                }
                            }
                        }
                    }

                    if (bAssign)
                    {
                        // For tcp_data, listener names are compared (trimmed, ignoring case) only
                        // when the caller supplies one; a null listener on the variable accepts
                        // any entry.
                        if (variable.Syntax.ToLower().Trim() == "[listenertcp.tcp_data]")
                        {
                            if (!string.IsNullOrEmpty(variable.DataListenerName) || !string.IsNullOrEmpty(cLockedVar.DataListenerName))
                            {
                                if (variable.DataListenerName != null && !variable.DataListenerName.Trim()
                                     .Equals(cLockedVar.DataListenerName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    bAssign = false;
                                }
                            }
                        }
                        else if (variable.Syntax.ToLower().Trim() == "[listenertcp.tcp_data_time]")
                        {
                            // tcp_data_time takes a live RequestValue with a zero timeout instead
                            // of the cached value, and the search stops at this entry.
                            sValue = this.RequestValue(variable, 0);
                            sDataListenerName = cLockedVar.DataListenerName;
                            sAdditionalData = cLockedVar.AdditionalData;
                            break;
                        }
                    }

                    if (bAssign)
                    {
                        // Assignment stops at the first qualifying entry, so the list order
                        // decides between entries that match equally.
                        sValue = bPreviousValue ? cLockedVar.CurrentValue : cLockedVar.PreviousValue;
                        sDataListenerName = cLockedVar.DataListenerName;
                        sAdditionalData = cLockedVar.AdditionalData;
                        break;
                    }
                }
            }

            // Reached with empty values when no entry qualified.
            variable.Value = sValue;
            variable.DataListenerName = sDataListenerName;
            variable.AdditionalData = sAdditionalData;
        }

        /// <summary>
        /// Works on a snapshot, so the lock is not held while handlers are removed.
        /// </summary>
        public void DetachVariableChangedListeners()
        {
            CLockedVariableData[] arrLockedVariables;

            lock (m_lstLockedData)
            {
                arrLockedVariables = m_lstLockedData.ToArray();
            }

            foreach (CLockedVariableData cLockedVar in arrLockedVariables)
            {
                // Removal works with a new delegate instance because delegates compare equal when
                // their target and method match.
                cLockedVar.Changed -= new CVPLCVariable.ChangedEventHandler(onVariableChanged);
            }
        }

        public void Dispose()
        {
            // Fully dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool m_bDisposed = false;
        /// <summary>
        /// Only records that it ran; repeated calls return at once, and no handles, threads or
        /// connections are released here.
        /// </summary>
        protected virtual void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                // Dispose has already run.
                return;
            }

            m_bDisposed = true;
        }

        /// <summary>
        /// Does nothing here, so MappingsList stays empty unless an override fills it.
        /// </summary>
        public virtual void LoadMappings(HashSet<CMapWDC> p_hsMaps)
        {
        }

        /// <summary>
        /// Returns one name per member of EnumType in declared case. EnumType must be an enum type
        /// or Enum.GetValues throws; callers lowercase the names before comparing.
        /// </summary>
        protected virtual List<string> variableNamesForExpressions()
        {
            List<string> lstVariableNames = new List<string>();
            foreach (Enum enm in Enum.GetValues(EnumType))
            {
                lstVariableNames.Add(enm.ToString());
            }

            return lstVariableNames;
        }
        #endregion

        #region Thread

        /// <summary>
        /// Attach and Detach subscribe and unsubscribe the observer's StateChanged through
        /// StateChange.
        /// </summary>
        public void Attach(ICommunicationThreadObserver p_oObserver)
        {
            this.StateChange += new ThreadStateChangeEventHandler<ICommunicationThreadSubject, CThreadStateChangeArgs>(p_oObserver.StateChanged);
        }

        public void Detach(ICommunicationThreadObserver p_oObserver)
        {
            this.StateChange -= new ThreadStateChangeEventHandler<ICommunicationThreadSubject, CThreadStateChangeArgs>(p_oObserver.StateChanged);
        }

        public void OnStateChange(CThreadStateChangeArgs p_e)
        {
            if (StateChange != null)
            {
                this.StateChange(this, p_e);
            }
        }

        /// <summary>
        /// Whole seconds since the last good cycle, truncated; 90.7 seconds gives "90".
        /// </summary>
        public virtual string GetConnectedTimeDuration()
        {
            TimeSpan time = DateTime.Now.Subtract(m_lastConnectedTime);
            return ((int)time.TotalSeconds).ToString();
        }

        public virtual void UpdateLastConnectedTime()
        {
            m_lastConnectedTime = DateTime.Now;
        }

        /// <summary>
        /// Matches "connected_time" exactly and writes the elapsed seconds to both CurrentValue and
        /// Value. Run calls it after a failed request, before the last connected time could be
        /// advanced.
        /// </summary>
        public virtual void SetConnectedTimeDuration(List<CLockedVariableData> p_lstLockedData)
        {
            var item = p_lstLockedData.FirstOrDefault(x => x.VariableName.Equals("connected_time"));
            if (item != null)
            {
                string sValue = GetConnectedTimeDuration();
                item.CurrentValue = sValue;
                item.Value = sValue;
            }
        }

        /// <summary>
        /// Only the exact names connect_time and connected_time yield a value; any other name, or a
        /// failed connection, yields an empty string.
        /// </summary>
        public virtual string CheckConnectivityVariables(CVPLCVariable variable)
        {
            string strVariableValue = string.Empty;
            if (!ConnectionFail)
            {
                if (variable.VariableName.Equals("connect_time"))
                {
                    strVariableValue = DateTime.Now.ToString(TIME_STAMP_FORMAT);
                }
                else if (variable.VariableName.Equals("connected_time"))
                {
                    strVariableValue = GetConnectedTimeDuration();
                }
            }

            return strVariableValue;
        }

        /// <param name="p_dataListenerName">pass empty string if not required for your implementation</param>
        public virtual bool IsVariableSupported(CVPLCVariable p_var, VPLCCommunicationProvider p_communicationProvider, string p_dataListenerName, IEqualityComparer p_comparer = null)
        {
            // Without a comparer the two enum values must be equal; with one, the boxed values are
            // compared by that comparer.
            if (p_comparer == null)
            {
                return p_var.Provider == p_communicationProvider;
            }

            return p_comparer.Equals(p_var.Provider, p_communicationProvider);
        }

        /// <summary>
        /// The null test can never succeed because MappingsList creates its list on first read. The
        /// result is the trimmed value of the first "port" mapping, or empty when there is none or
        /// it is blank.
        /// </summary>
        public string GetSourcePort()
        {
            string mappedPort = string.Empty;
            if (MappingsList == null || MappingsList == null)
            {
                return mappedPort;
            }

            var port = MappingsList.Where(x => x.Key == "port").FirstOrDefault();
            if (port != null)
            {
                mappedPort = string.IsNullOrEmpty(port.Value) ? string.Empty : port.Value.Trim();
            }

            return mappedPort;
        }

        /// <summary>
        /// BeforePoll and AfterPoll run once per cycle around the requests; AfterPoll still runs
        /// when the requests stop early on ConnectionFail.
        /// </summary>
        public virtual void BeforePoll()
        {
        }

        public virtual void AfterPoll()
        { }

        /// <summary>
        /// Thread states are compared by equality, so a combined state does not count as running or
        /// waiting.
        /// </summary>
        public virtual void Start()
        {
            if (m_tPacedTask != null)
            {
                // A live loop is kept and its stop request cancelled instead of starting a second
                // thread.
                if (m_tPacedTask.ThreadState == ThreadState.Running || m_tPacedTask.ThreadState == ThreadState.WaitSleepJoin)
                {
                    m_hStop.Reset();
                    return;
                }
                else if (m_tPacedTask.ThreadState != ThreadState.Stopped)
                {
                    m_tPacedTask.Abort();
                }

                m_tPacedTask = null;
            }

            // The thread is named from the parent name and GUID given to the constructor.
            m_tPacedTask = new Thread(Run);
            m_tPacedTask.Name = $"{m_sParentName} {m_sParentGuid}";
            // Resetting before the thread starts keeps Run's first wait from seeing an earlier
            // stop and leaving at once.
            m_hStop.Reset();
            m_tPacedTask.Start();

            m_hStart.Set();
        }

        /// <summary>
        /// Signals the stop, waits up to JOIN_TIMEOUT ms before aborting the thread, then closes
        /// the connection, resets the start signal and clears every cached variable.
        /// </summary>
        public virtual void Stop()
        {
            if (m_hStop != null)
            {
                m_hStop.Set();
            }

            if (m_tPacedTask != null)
            {
                // Threads already stopped or with a stop requested are not joined.
                if (m_tPacedTask.ThreadState != ThreadState.Stopped && m_tPacedTask.ThreadState != ThreadState.StopRequested)
                {
                    if (!m_tPacedTask.Join(JOIN_TIMEOUT))
                    {
                        m_tPacedTask.Abort();
                    }
                }
            }

            Close();

            if (m_hStart != null)
            {
                m_hStart.Reset();
            }

            // Clearing happens under the list lock, so a concurrent AssignVariableValue snapshot
            // sees either the old entries or the cleared ones.
            if (m_lstLockedData != null)
            {
                lock (m_lstLockedData)
                {
                    foreach (CLockedVariableData cLockVar in m_lstLockedData)
                    {
                        if (cLockVar != null)
                        {
                            cLockVar.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Thread body started by Start: each cycle requests every cached variable, then waits
        /// m_nTaskPace ms or until m_hStop is set.
        /// </summary>
        public virtual void Run()
        {
            // Targets never poll, and the thread ends at once.
            if (Role != VPLCCommunicationProviderRole.Source)
            {
                return;
            }

            try
            {
                // With nothing to poll, the started handle is set and immediately reset, so
                // threads already waiting on it can continue, and the thread exits.
                if (m_lstLockedData.Count <= 0)
                {
                    m_hThreadStarted.Set();
                    m_hThreadStarted.Reset();
                    return;
                }

                // Only m_hStop is waited on, so WaitAny returns 0 only on stop and
                // WaitHandle.WaitTimeout otherwise, which repeats the loop every m_nTaskPace ms.
                WaitHandle[] handles = new WaitHandle[] { m_hStop };

                ConnectionFail = false;

                do
                {
                    ICommObjectManager cManager = this;

                    // KeepOpen reads true while the requests run, and the caller's setting is
                    // restored afterwards.
                    bool bKeepOpenExistingVal = KeepOpen;
                    KeepOpen = true;

                    // Clearing at the start of each cycle means the event reports only changes
                    // made during this cycle.
                    lock (m_oChangedVariables.Variables)
                    {
                        m_oChangedVariables.Variables.Clear();
                    }

                    BeforePoll();

                    m_bPollSuccessful = false;

                    CLockedVariableData[] arrLockedData;

                    // Requests run on a snapshot, but each request holds the list lock, so other
                    // threads wait at most one request before they can reach the list.
                    lock (m_lstLockedData)
                    {
                        arrLockedData = m_lstLockedData.ToArray();
                    }

                    foreach (CLockedVariableData cVar in arrLockedData)
                    {

                        lock (m_lstLockedData)
                        {
                            try
                            {
                                cVar.CurrentValue = cManager.RequestValue(cVar, m_nTaskPace);
                            }
                            catch (VariableAssignmentException varEx)
                            {
                                DXLogger.Equipment(varEx, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }

                        // On a failed connection, connected_time is refreshed and the remaining
                        // variables are skipped for this cycle.
                        if (ConnectionFail)
                        {
                            lock (m_lstLockedData)
                            {
                                SetConnectedTimeDuration(m_lstLockedData);
                            }
                            break;
                        }

                        m_bPollSuccessful = true;
                    }

                    // The last connected time advances only for cycles without ConnectionFail, so
                    // connected_time grows while failures continue.
                    AfterPoll();

                    if (!ConnectionFail)
                    {
                        UpdateLastConnectedTime();
                    }

                    ConnectionFail = false;

                    // This lock is on the container object, not on the Variables list used by
                    // onVariableChanged.
                    lock (m_oChangedVariables)
                    {
                        if (m_oChangedVariables.Variables != null && m_oChangedVariables.Variables.Count > 0)
                        {
                            RaiseProviderVariableChangedEvent();
                        }
                    }

                    if (m_bPollSuccessful)
                    {
                        DXLogger.Equipment($"Poll Successful for {this.CommunicationProvider.ToString()}", m_sParentName, LogHelper.EquipmentAppenderType.Polling, m_sParentGuid);
                    }

                    // Restoring before the check means Close runs only when the caller's own
                    // KeepOpen is false.
                    KeepOpen = bKeepOpenExistingVal;
                    if (!KeepOpen)
                    {
                        Close();
                    }

                    // Set after every completed cycle; it remains set between cycles until Run
                    // exits.
                    m_hThreadStarted.Set();
                }
                while (WaitHandle.WaitAny(handles, m_nTaskPace) != 0);

            }
            catch (Exception ex)
            {
                // Any exception ends polling and reports Faulted to observers.
                // ThreadAbortException comes from Start or Stop aborting the thread, so it is not
                // logged.
                OnStateChange(new CThreadStateChangeArgs(VPLCCommunicationState.Faulted));

                // Thread is being deliberately stopped.
                if (!(ex is ThreadAbortException))
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                }
            }
            finally
            {
                // Whether Run ends by stop, empty list or exception, the started handle is left
                // unsignaled.
                m_hThreadStarted.Reset();
            }
        }

        /// <summary>
        /// Every raise shares the same m_oChangedVariables instance, so handlers see its list
        /// cleared at the start of the next cycle.
        /// </summary>
        protected void RaiseProviderVariableChangedEvent()
        {
            if (this.ProviderVariablesChanged != null)
            {
                ProviderVariablesChanged(this, new CProviderVariablesChangedArgs(m_oChangedVariables));
            }
        }

        #endregion
    }

    /// <summary>
    /// Changes gathered during one poll cycle: the provider plus a list of changed variable names,
    /// paths and listener names. The constructor sets the provider to the enum's default value and
    /// creates an empty list; both properties can be replaced through their public setters.
    /// </summary>
    public class CChangedVariables
    {
        #region Constructor

        public CChangedVariables()
        {
            initializeMe();
        }
        #endregion

        #region Initialize/Format Functions

        private void initializeMe()
        {
            CommunicationProvider = default(VPLCCommunicationProvider);
            Variables = new List<ChangedVariableNameAndPath>();
        }
        #endregion
        
        #region Properties

        public VPLCCommunicationProvider CommunicationProvider { get; set; }

        public List<ChangedVariableNameAndPath> Variables { get; set; }
        #endregion
    }

}
