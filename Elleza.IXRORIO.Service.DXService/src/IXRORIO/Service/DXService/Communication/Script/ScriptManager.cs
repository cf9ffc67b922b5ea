/*
 * Runs a user-supplied C# script as a polled source of variable values. LoadConnectionSettings
 * reads the script text from the cached DX file whose ID is given, and it also reads a timeout.
 * Open then builds the CSharpScriptCompiler from that script and timeout. On each poll of the Run
 * loop, ExecuteScript gathers the current values of the sibling source managers' locked variables
 * into one dictionary and passes it to the script. It then stores the returned key/value pairs in
 * _valuesCollection. Run reads this manager's own locked variables back through RequestValue,
 * fills each "prev_" variable from its partner's previous value, and raises a change event for the
 * cycle.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXService.Communication.Script
{
    public class ScriptManager : ACommObjectManager
    {
        #region constants
        /// <summary>
        /// Inputs that constantScriptVariables adds to the script's input when no source supplied
        /// them or supplied an empty value.
        /// </summary>
        private List<string> _constantScriptVariables = new List<string>
        {
            "[PCSDB.equipment]",
            "[PCSDB.equipment_group]"
        };
        #endregion constants
        #region memeber variables
        /// <summary>
        /// Stays 0 unless the settings contain a timeout that parses as a ushort; it is handed to
        /// the compiler in Open.
        /// </summary>
        private ushort _timeout;
        /// <summary>
        /// UTF-8 text of the script file; it stays null when no ScriptID setting points to a
        /// non-empty cached file.
        /// </summary>
        private string m_script;
        private CSharpScriptCompiler _scriptCompiler;
        private bool m_bDisposed;
        /// <summary>
        /// Syntax prefixes whose placeholder ProcessParameterScripVariables replaces with the
        /// variable's first parameter.
        /// </summary>
        private List<string> _parametersScriptVariables = new List<string>
        {
            "[PCSDB.constant]",
            "[PCSDB.custom_variable_value]",
            "[PCSDB.custom_variable_time]",
            "[PCSDB.custom_variable_indicator]",
            "[Focas.macro_variable]"
        };
        #endregion member variables
        #region constructors
        /// <summary>
        /// The Source role is required, otherwise Run returns at once. The command manager supplies
        /// the sibling source managers and the equipment ID.
        /// </summary>
        public ScriptManager(string p_sCommandName, string p_sCommandGuid, CCommandManager cCommandManager) : base(p_sCommandName, p_sCommandGuid)
        {
            this.Role = VPLCCommunicationProviderRole.Source;
            commandManager = cCommandManager;
            m_equipmentDB = new DXDB.EquipmentDB();
        }

        #endregion constructors
        #region public methods
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> settingsDict)
        {
            foreach (var oDict in settingsDict)
            {
                if (oDict.Key == "ScriptID")
                {
                    // Int32.Parse throws on a non-numeric ScriptID, and SingleOrDefault throws if
                    // two cached files share the ID.
                    var fileDB = DataCache.GetList<Core.DataContracts.Tenants.DxFile>(DataCache.CachedType.DXFile).SingleOrDefault(x => x.DxFileId == Int32.Parse(oDict.Value));
                    byte[] scriptfile = fileDB?.DxFileContent;
                    // A missing or empty file leaves any previously loaded script in place.
                    if (scriptfile != null && scriptfile.Length > 0)
                    {
                        m_script = System.Text.Encoding.UTF8.GetString(scriptfile);
                    }
                }
                else
                {
                    // The key is matched case-insensitively. A value outside 0..65535, such as
                    // "70000" or "-1", is ignored and the earlier timeout is kept.
                    if (oDict.Key.ToLower().Equals(VPLCConnectionKey.timeout.ToString().ToLower()))
                    {
                        ushort temp;

                        if (UInt16.TryParse(oDict.Value, out temp) == true)
                        {
                            _timeout = temp;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The compiler is created only when none exists. Close sets it to null, so the next Open
        /// after a Close rebuilds it from m_script.
        /// </summary>
        public override void Open()
        {
            if (this.ConnectionState == VPLCCommunicationState.Opened)
            {
                return;
            }

            // The state is set to Opened before the compiler is built. If the build throws, the
            // catch sets it back to Closed, logs the error and rethrows it as
            // CConnectionException.
            this.ConnectionState = VPLCCommunicationState.Opened;
            try
            {
                if (_scriptCompiler == null)
                {
                    _scriptCompiler = new CSharpScriptCompiler(m_script, _timeout);
                }
            }
            catch (Exception ExceptionalErr)
            {
                string sMessage = string.Format("Error in C# script: {0}.", ExceptionalErr);
                DXLogger.Equipment(sMessage, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                this.ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ExceptionalErr, this.m_sParentName, this.m_sParentGuid);
                throw new CConnectionException(sMessage);
            }
        }
        public override void Run()
        {
            // The loop only runs for the Source role.
            if (this.Role != VPLCCommunicationProviderRole.Source)
            {
                return;
            }

            try
            {
                // Only the stop handle is waited on. WaitAny returns 0 when stop is signalled,
                // which ends the loop. Otherwise it times out after m_nTaskPace ms and the next
                // poll starts.
                WaitHandle[] waitHandles = { m_hStop };
                this.KeepOpen = true;
                do
                {
                    // The caller's KeepOpen value is saved and forced to true for the cycle, so
                    // the finally block in ExecuteScript does not close the compiler between
                    // polls. The saved value is restored after the cycle, and Close runs if it was
                    // false.
                    bool bKeepOpen = this.KeepOpen;
                    this.KeepOpen = true;
                    lock (m_oChangedVariables.Variables)
                    {
                        // Emptied at the start of each cycle, so the count checked before raising
                        // the event reflects only this poll.
                        m_oChangedVariables.Variables.Clear();
                    }

                    // The poll counts as successful only when the script returned a non-null
                    // result. A failed poll still leaves the variables untouched and still signals
                    // m_hThreadStarted.
                    this.m_bPollSuccessful = false;
                    if (ExecuteScript() == true)
                    {

                        // Ordinary variables are updated first, so the "prev_" loop below reads
                        // partner values that were just refreshed.
                        foreach (CLockedVariableData oLockedData in m_lstLockedData.Where(z => !z.VariableName.StartsWith("prev_")))
                        {
                            oLockedData.RaisePreviousValueByChanged = false;

                            lock (m_lstLockedData)
                            {
                                string sTemp = this.RequestValue(oLockedData, m_nTaskPace);

                                if (string.IsNullOrEmpty(sTemp))
                                {
                                    sTemp = string.Empty;
                                }

                                // A comma-separated result is split: "12,a,b" gives CurrentValue
                                // "12" and AdditionalData "a,b", while "12" gives AdditionalData
                                // null. A missing key reads as "".
                                List<string> tempArray = new List<string>(sTemp.Split(','));
                                if ((tempArray != null) && (tempArray.Count > 1))
                                {
                                    sTemp = tempArray[0];
                                }

                                oLockedData.CurrentValue = sTemp;
                                if (tempArray.Count > 1)
                                {
                                    oLockedData.AdditionalData = string.Join(",", tempArray.Skip(1));
                                }
                                else
                                {
                                    oLockedData.AdditionalData = null;
                                }
                            }
                        }
                        foreach (CLockedVariableData oLockedData in m_lstLockedData.Where(z => z.VariableName.StartsWith("prev_")))
                        {
                            oLockedData.RaisePreviousValueByChanged = false;

                            // "prev_speed" takes the PreviousValue of the variable named "speed".
                            // If no such variable exists, it keeps its value.
                            CLockedVariableData oCurrentData = m_lstLockedData.FirstOrDefault(z => z.VariableName == oLockedData.VariableName.Remove(0, "prev_".Length));
                            if (oCurrentData != null)
                            {
                                lock (m_lstLockedData)
                                {
                                    oLockedData.CurrentValue = oCurrentData.PreviousValue;
                                }
                            }
                        }
                        lock (m_oChangedVariables)
                        {
                            if ((m_oChangedVariables.Variables != null) && (m_oChangedVariables.Variables.Count > 0))
                            {
                                this.RaiseProviderVariableChangedEvent();
                            }
                        }
                        m_bPollSuccessful = true;
                    }

                    if (m_bPollSuccessful)
                    {
                        DXLogger.Equipment(string.Format("Poll Successful for {0}", this.CommunicationProvider.ToString()), m_sParentName, LogHelper.EquipmentAppenderType.Verbose, m_sParentGuid);
                    }
                    this.KeepOpen = bKeepOpen;
                    if (!this.KeepOpen)
                    {
                        this.Close();
                    }
                    // Signalled after every cycle, the first one included, and reset in the
                    // finally block once the loop exits.
                    m_hThreadStarted.Set();
                }
                while (WaitHandle.WaitAny(waitHandles, m_nTaskPace) != 0);
            }
            catch (Exception ex)
            {
                // Any exception ends the loop and reports Faulted. A ThreadAbortException is the
                // only one that is not logged.
                OnStateChange(new CThreadStateChangeArgs(VPLCCommunicationState.Faulted));
                if (!(ex is ThreadAbortException))
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
                }
            }
            finally
            {
                m_hThreadStarted.Reset();
            }
        }
        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            // The lookup is case-insensitive. A variable "Speed" reads the key "Script.Speed",
            // which matches a stored "script.speed".
            string key = string.Format("Script.{0}", variable.VariableName);
            if (!_valuesCollection.ContainsKey(key))
            {
                return "";
            }
            return _valuesCollection[key];
        }
        public override void Send(string p_sSendString)
        {
            throw new NotSupportedException("Sending is not supported by the script manager.");
        }

        /// <summary>
        /// The compiler is disposed before the state check, so even a Close on an already closed
        /// manager releases it.
        /// </summary>
        public override void Close()
        {
            if (_scriptCompiler != null)
            {
                _scriptCompiler.Dispose();
                _scriptCompiler = null;
            }

            if (this.ConnectionState == VPLCCommunicationState.Closed)
            {
                return;
            }

            this.ConnectionState = VPLCCommunicationState.Closed;
        }
        #endregion // public methods
        #region properties
        public override Type EnumType => typeof(ScriptVariable);
        public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.Script;
        #endregion // properties
        #region protected methods
        /// <summary>
        /// Trims and lower-cases a value before comparison, so " ON " becomes "on".
        /// </summary>
        protected override string formatCompareString(string p_sValue)
        {
            return p_sValue.Trim().ToLower();
        }
        /// <summary>
        /// Guarded by m_bDisposed so repeated calls do nothing. On the managed path it stops the
        /// thread, releases events and closes. If any of these throws, it still attempts Close and
        /// logs the exception.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (this.m_bDisposed == true)
            {
                return;
            }

            if (p_bDisposing == true)
            {
                // dispose managed resources
                try
                {
                    if (_scriptCompiler != null)
                    {
                        _scriptCompiler = null;
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                }

                try
                {
                    this.Stop();
                    this.releaseEvents();
                    this.Close();
                }
                catch (Exception ex)
                {
                    this.Close();
                    DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                }
            }

            this.m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }
        #endregion // protected methods
        #region private methods

        /// <summary>
        /// Returns true only when the script returns a non-null dictionary. Exceptions from Open,
        /// LoadVariables or the script are logged at verbose level and give false. If the failure
        /// happens before the Clear call, the previous results stay readable.
        /// </summary>
        private bool ExecuteScript()
        {
            try
            {
                Open();

                Dictionary<string, string> result = this.LoadVariables();
                Dictionary<string, string> valuesToWrite = _scriptCompiler.ScriptExecute(result);
                if (this._valuesCollection == null)
                {
                    // Created with a case-insensitive comparer on first use. From then on it is
                    // cleared and refilled on every execution that reaches the Clear call.
                    _valuesCollection = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }

                _valuesCollection.Clear();
                if (valuesToWrite != null)
                {
                    foreach (var keyValuePair in valuesToWrite)
                    {
                        AddItemToValueCollection(this._valuesCollection, keyValuePair.Key, keyValuePair.Value);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Verbose, this.m_sParentGuid);
            }
            finally
            {
                // During Run, KeepOpen is forced true, so this only closes the compiler when
                // ExecuteScript is reached with KeepOpen false.
                if (!KeepOpen)
                {
                    this.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the script's input as a case-insensitive map from processed variable syntax to
        /// current value.
        /// </summary>
        private Dictionary<string, string> LoadVariables()
        {
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string res = string.Empty;
            // SkipWhile drops entries only while they are this manager at the start of SourceMgrs.
            // Every entry after the first other manager is read.
            foreach (ACommObjectManager commObj in commandManager.SourceMgrs.SkipWhile(z=>z==this))
                {
                    foreach (var item in commObj.m_lstLockedData)
                    {
                        // When two variables produce the same key, the first value read wins,
                        // because a later one is neither added nor overwritten.
                        if (!result.TryGetValue(item.Syntax.Trim(), out res))
                        {
                            string key = processScriptVariable(item);
                            if (!result.ContainsKey(key))
                            {
                                result.Add(key, item.CurrentValue);
                            }
                        }

                    }

                }
            
            result = constantScriptVariables(result);
            return result;
        }

        private string processScriptVariable(CLockedVariableData p_variable)
        {
            return ProcessParameterScripVariables(p_variable.Syntax, p_variable.Parameters, _parametersScriptVariables);
        }

        /// <summary>
        /// Returns the trimmed syntax unchanged unless the syntax starts with a listed prefix and
        /// parameters exist. For example, "[PCSDB.constant]{CONSTANTVARIABLE}" with the parameter
        /// "Max" becomes "[PCSDB.constant]{Max}".
        /// </summary>
        public static string ProcessParameterScripVariables(string p_varSyntax, List<string> p_varParameters, List<string> p_parametersScriptVariables)
        {
            string res = string.Empty;
            if (p_varSyntax == null)
            {
                return res;
            }

            res = p_varSyntax.Trim();
            if (p_varParameters == null || p_varParameters.Count == 0)
            {
                return res;
            }

            if (p_parametersScriptVariables == null || p_parametersScriptVariables.Count == 0)
            {
                return res;
            }

            foreach (string scriptVariable in p_parametersScriptVariables)
            {
                // StartsWith tests the untrimmed syntax, so leading whitespace prevents a match.
                if (!p_varSyntax.StartsWith(scriptVariable))
                {
                    continue;
                }

                switch (scriptVariable)
                {
                    case "[PCSDB.constant]":
                        return res.Replace("{CONSTANTVARIABLE}", "{" + p_varParameters[0] + "}");
                    case "[PCSDB.custom_variable_time]":
                    case "[PCSDB.custom_variable_value]":
                    case "[PCSDB.custom_variable_indicator]":
                        return res.Replace("{VARIABLENAME}", "{" + p_varParameters[0] + "}");
                    case "[Focas.macro_variable]":
                        return res.Replace("{VARIABLE}", "{" + p_varParameters[0] + "}");
                    // Replaces two placeholders, so this case needs at least two parameters,
                    // otherwise indexing throws. It breaks rather than returns, so the loop
                    // continues over the remaining prefixes.
                    case "[Siemens.variable]":
                        res = res.Replace("{TYPE", "{" + p_varParameters[0]);
                        res = res.Replace("NAME}", p_varParameters[1] + "}");
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// Fills "[PCSDB.equipment]" with the name of the equipment whose ID is on the command
        /// manager. It writes "" when that ID is empty, and Int32.Parse throws on a non-numeric ID.
        /// </summary>
        private Dictionary<string, string> constantScriptVariables(Dictionary<string, string> result)
        {
            foreach (string item in _constantScriptVariables)
            {
                {
                    if (!result.ContainsKey(item.ToString()) || (result.ContainsKey(item.ToString()) && string.IsNullOrEmpty(result[item])))
                    {
                        if (item == "[PCSDB.equipment]")
                        {
                            string eqName = string.Empty;
                            if (!string.IsNullOrEmpty(commandManager.EquipmentID))
                            {
                                eqName = m_equipmentDB.GetEquipmentByID(Int32.Parse(commandManager.EquipmentID)).equipmentName;
                            }
                            result[item.ToString()] = eqName;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// The presence check uses the key as the script returned it, but the stored key is the
        /// result of StringHelper.RemoveSquareBracket. Add throws if that resulting key is already
        /// present.
        /// </summary>
        private void AddItemToValueCollection(Dictionary<string, string> valuesCollection, string key, string value)
        {
            if (valuesCollection.ContainsKey(key))
            {
                key = StringHelper.RemoveSquareBracket(key);
                valuesCollection[key] = value;
                return;
            }

            key = StringHelper.RemoveSquareBracket(key);
            valuesCollection.Add(key, value);

        }
        #endregion // private methods
        #region member variables
        /// <summary>
        /// Supplies SourceMgrs for LoadVariables and EquipmentID for constantScriptVariables.
        /// </summary>
        private CCommandManager commandManager;
        private Elleza.IXRORIO.Service.DXDB.EquipmentDB m_equipmentDB;
        /// <summary>
        /// Null until the first execution reaches its creation. It holds the script outputs that
        /// RequestValue reads.
        /// </summary>
        private Dictionary<string, string> _valuesCollection;
        #endregion // member variables
    }
}
