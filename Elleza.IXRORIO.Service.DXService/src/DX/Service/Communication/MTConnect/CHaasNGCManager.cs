/*
 * Reads values from a Haas NGC controller through an MTConnect agent over HTTP, and works only as
 * a source. LoadConnectionSettings supplies the host and port, and LoadMappings picks the HaasNGC
 * map list. RequestValue matches a variable name first against HaasNGCVariable, then against the
 * map keys. CYCLING, connect_time, connected_time and the alarm variables get their own handling.
 * Any other name uses its map value as a URL template filled with host and port, and the REST
 * response is reduced to one value. Open and Close only change ConnectionState, and failures
 * inside the request are logged rather than rethrown, so callers then get an empty string.
 */
namespace Elleza.DX.Service.Communication.MTConnect
{
    using Newtonsoft.Json;
    using Elleza.DX.Common;
    using Elleza.DX.Common.ExceptionHandling;
    using Elleza.DX.Common.Logging;
    using Elleza.DX.Common.MTConnect;
    using Elleza.DX.Common.WCF.DataContracts;
    using Elleza.DX.LogicEngine.TempParser;
    using Elleza.IXRORIO.Core;
    using Elleza.IXRORIO.Service.DXCommon.MTConnect;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;

    public class CHaasNGCManager : ACommObjectManager
    {
        public override Type EnumType => typeof(HaasNGCVariable);
        public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.HaasNGC;

        /// <summary>
        /// Answer returned for CYCLING without contacting the agent or needing any maps.
        /// </summary>
        private const string STATUS_CYCLING = "ACTIVE";
        /// <summary>
        /// Stays 0 until LoadConnectionSettings parses a valid "port" value.
        /// </summary>
        private ushort m_ushPort;

        private bool m_bDisposed = false;

        /// <summary>
        /// Filled by the "host" setting and placed into every URL built by getMTConnectTestUrl and
        /// loadVariableMapping.
        /// </summary>
        string m_sHost = string.Empty;

        #region constructors
        public CHaasNGCManager() { }
        public CHaasNGCManager(string p_sCommandName
                     , string p_sCommandGuid
                     , int p_nConnectionTimeout) : base(p_sCommandName,
                                                        p_sCommandGuid,
                                                        p_nConnectionTimeout)
        {
            // The manager only reads from the machine, which matches Send throwing
            // NotSupportedException.
            Role = VPLCCommunicationProviderRole.Source;
        }
        #endregion

        /// <summary>
        /// No network work happens here; the state only moves to Opened, and reachability is
        /// checked per request in RequestValue.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (ConnectionState != VPLCCommunicationState.Opened)
                {
                    ConnectionState = VPLCCommunicationState.Opened;
                }

            }
            catch (Exception ex)
            {
                ConnectionFail = true;
                ConnectionState = VPLCCommunicationState.Closed;

                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException(string.Format("Could not connect to Haas NGC Service: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Only moves the state to Closed. An exception is rethrown only when
        /// CExceptionHandler.HandleException returns true.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (ConnectionState != VPLCCommunicationState.Closed)
                {
                    ConnectionState = VPLCCommunicationState.Closed;
                }

            }
            catch (Exception ex)
            {
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Resolves the variable, returns fixed answers first, then queries the agent. Errors
        /// raised inside the try are logged and swallowed, so the caller sees an empty string
        /// instead of an exception. Errors for unsupported names or missing maps are thrown before
        /// the try and do reach the caller.
        /// </summary>
        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            List<string> parameters = variable.Parameters;

            // -1 marks that no enum member matched the name yet.
            HaasNGCVariable haasNGCVar = (HaasNGCVariable)(-1);

            foreach (HaasNGCVariable mvar in Enum.GetValues(typeof(HaasNGCVariable)))
            {
                // The name is lowercased and trimmed before comparing, so "Cycling " still matches
                // CYCLING.
                if (variable.VariableName.ToLower().Trim().Equals(mvar.ToString().ToLower()))
                {
                    haasNGCVar = mvar;
                    break;
                }
            }

            if ((int)haasNGCVar == -1)
            {
                bool bFound = false;

                // A name outside the enum must be a map key to be accepted. This comparison
                // ignores case but does not trim.
                foreach (CStringDictionaryWDC cmd in m_lstMappings)
                {
                    if (cmd.Key.ToLower().Equals(variable.VariableName.ToLower()))
                    {
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    throw new Exception("HaasNGC Function not supported: " + variable.GetFormattedVariable());
                }
            }

            string returnResult = string.Empty;

            #region customresults
            // set the cycling
            if (haasNGCVar == HaasNGCVariable.CYCLING)
            {
                // CYCLING is always answered with the constant and never reaches the agent.
                returnResult = STATUS_CYCLING;
            }
            else
            {
                returnResult = string.Empty;
            }

            #endregion

            // A non-empty fixed result returns before the map check and before Open, so CYCLING
            // works even with no maps loaded.
            if (!string.IsNullOrEmpty(returnResult))
            {
                return returnResult;
            }

            // Every other variable needs a non-empty map list, including connect_time,
            // connected_time and the alarms, even though those do not read the map values.
            if (m_lstMappings == null || m_lstMappings.Count == 0)
            {
                throw new Exception("Haas NGC has no maps defined. ");
            }

            try
            {
                // Paired with the finally block below, which closes again unless KeepOpen is set.
                Open();

                // connect_time reports the current local time as its value when the agent
                // answers, and never a status word.
                if (haasNGCVar == HaasNGCVariable.connect_time)
                {
                    try
                    {
                        string sResponseString;
                        Exception responseException;

                        if (isMTConnectAvailable(out sResponseString, out responseException))
                        {
                            Tracer.Information("Valid Connection to Haas NGC");
                            // The value is the local clock formatted with TIME_STAMP_FORMAT,
                            // produced only after the agent answered the /current test.
                            returnResult = DateTime.Now.ToString(TIME_STAMP_FORMAT);
                        }
                        else
                        {
                            ConnectionFail = true;
                            StringBuilder sb = new StringBuilder();
                            // The message includes the test URL so the log shows which host and
                            // port failed.
                            sb.Append("Unable to connect to Haas NGC source: " + getMTConnectTestUrl() + ".");
                            throw new CConnectionException(sb.ToString());
                        }
                    }
                    catch (Exception con)
                    {
                        ConnectionFail = true;
                        throw con;
                    }
                }
                else if (haasNGCVar == HaasNGCVariable.connected_time)
                {
                    try
                    {
                        string sResponseString;
                        Exception responseException;

                        if (isMTConnectAvailable(out sResponseString, out responseException))
                        {
                            Tracer.Information("Valid Connection to Haas NGC");
                            // Duration text comes from GetConnectedTimeDuration, and only after
                            // the same agent check as connect_time.
                            returnResult = GetConnectedTimeDuration();
                        }
                        else
                        {
                            ConnectionFail = true;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Unable to connect to Haas NGC source: " + getMTConnectTestUrl() + ".");
                            throw new CConnectionException(sb.ToString());
                        }
                    }
                    catch (Exception con)
                    {
                        ConnectionFail = true;
                        throw con;
                    }
                }
                #region Haas NG Alarms
                else if (haasNGCVar == HaasNGCVariable.alarms || haasNGCVar == HaasNGCVariable.alarm_code || haasNGCVar == HaasNGCVariable.alarm_detail)
                {
                    try
                    {
                        // All three alarm variables share one agent query, and the variable
                        // decides how the response is reduced.
                        returnResult = GetAlarmData(haasNGCVar);
                    }
                    catch (Exception con)
                    {
                        ConnectionFail = true;
                        throw con;
                    }
                }
                #endregion
                #region get mapping value from Haas NGC Maps
                else
                {
                    // other variables from Mappings
                    foreach (CStringDictionaryWDC cmd in m_lstMappings)
                    {
                        // Keys match without regard to case. The break further down means the
                        // first matching map entry wins if keys repeat.
                        if (variable.VariableName.ToLower().Equals(cmd.Key.ToLower()))
                        {
                            try
                            {
                                CHttpUtil haasNGCRequest = new CHttpUtil();
                                CMTConnectUtil mtConnectUtil = new CMTConnectUtil();

                                // The map value is a format string where {0} becomes the host and
                                // {1} the port. For example, "{0}:{1}" with host mill1 and port
                                // 8082 gives "mill1:8082".
                                string queryString = loadVariableMapping(cmd.Value);

                                // Queries that CMTConnectUtil recognises as availability checks go
                                // to GetAvailabilityValue instead of the plain REST call.
                                if (mtConnectUtil.IsAvailabilityQuery(queryString))
                                {
                                    returnResult = mtConnectUtil.GetAvailabilityValue(queryString);
                                }
                                else
                                {

                                    returnResult = haasNGCRequest.RESTRequest(queryString, ConnectionTimeout);

                                    if (!string.IsNullOrEmpty(returnResult))
                                    {
                                        // Invalid XML characters are replaced before parsing, and
                                        // the map entry's ExtendedData tells
                                        // GetResultFromRESTResponse which value to take.
                                        returnResult = StringHelper.ConvertInvalidXMLChars(returnResult);
                                        returnResult = new CMTConnectUtil().GetResultFromRESTResponse(returnResult, cmd.ExtendedData, string.Empty);
                                    }
                                }

                                break;
                            }
                            catch (Exception ex)
                            {
                                ConnectionFail = true;
                                // Wrapping the error in MTConnectException makes the outer handler
                                // log only its message.
                                throw new MTConnectException("Unable to connect to Haas NGC source: " + ex.Message);
                            }
                        }
                    }
                }
                #endregion get mapping value from Haas NGC Maps

                // A map entry that yields nothing, or a name with no matching entry, ends here.
                // The generic catch below logs it, and an empty string is returned.
                if (string.IsNullOrEmpty(returnResult))
                {
                    throw new Exception("Could not find value for: " + variable.GetFormattedVariable());
                }
            }
            catch (MTConnectException errEx)
            {
                // Both handlers only log, so returnResult is returned as it stood when the error
                // occurred.
                DXLogger.Equipment(errEx.Message, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
            }
            finally
            {
                // Runs on success and on failure, so the state returns to Closed after each
                // request unless KeepOpen is set.
                if (!KeepOpen)
                {
                    Close();
                }
            }
            return returnResult;
        }

        #region GetAlarmData
        /// <summary>
        /// Builds one fixed query for the DataItem with id "aalarms" under C_BASE_URI, formatted
        /// with host and port. The raw response then goes to the full-list or most-recent parser.
        /// </summary>
        private string GetAlarmData(HaasNGCVariable p_variable)
        {
            CHttpUtil haasNGCRequest = new CHttpUtil();

            string queryString = loadVariableMapping(MTConnectBroker.C_BASE_URI + "//Controller//DataItem[@id=\"aalarms\"]");

            string responseResult = haasNGCRequest.RESTRequest(queryString, ConnectionTimeout);

            if (p_variable == HaasNGCVariable.alarms)
            {
                return ParseAlarms(responseResult);
            }
            else
            {
                return ParseMostRecentAlarmData(p_variable, responseResult);
            }
        }

        /// <summary>
        /// Parses the Haas NGC alarms into a delimited list
        /// </summary>
        public string ParseAlarms(string p_xml)
        {
            string strResultToUse = string.Empty;

            if (!string.IsNullOrEmpty(p_xml))
            {
                // Parsing happens only for non-empty input. An empty response falls through to the
                // "NONE" result below.
                var alarmDocItems = XDocument.Parse(p_xml, LoadOptions.None);
                XNamespace attr = new CMTConnectUtil().GetNamespace(alarmDocItems);
                // Element names must carry the document's namespace when it has one, or
                // Descendants would find no Alarms element.
                var strAlarms = attr == XNamespace.None ? "Alarms" : attr + "Alarms";

                foreach (XElement itemXML1 in alarmDocItems.Descendants(strAlarms))
                {
                    foreach (var item in itemXML1.Elements())
                    {
                        string sUid = string.Empty;
                        string sMessage = string.Empty;
                        string sType = string.Empty;

                        // Only children with a non-empty alarmNumber attribute become records, and
                        // all others are skipped.
                        XAttribute uidAttr = item.Attribute("alarmNumber");

                        if (uidAttr != null && !string.IsNullOrEmpty(uidAttr.Value))
                        {
                            sType = "SYSTEM";
                            sUid = uidAttr.Value;

                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                sMessage = item.Value;
                            }
                            else
                            {
                                sMessage = "None";
                            }
                            // Each record is number, message and the fixed type SYSTEM, each
                            // followed by FIELD_SEPARATOR, then RECORD_SEPARATOR. Alarm 108 with
                            // empty text becomes 108, None, SYSTEM, each followed by the field
                            // separator, then the record separator.
                            strResultToUse += sUid + Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR + sMessage + Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR + sType + Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR + Elleza.IXRORIO.Service.DXCommon.Constants.RECORD_SEPARATOR;
                        }
                    }
                }

            }
            if (string.IsNullOrEmpty(strResultToUse))
            {
                strResultToUse = "NONE";
            }
            else
            {
                // A non-empty list is wrapped as |'…'|. With no qualifying alarms the result is
                // the plain word NONE.
                strResultToUse = "|'" + strResultToUse + "'|";
            }
            return strResultToUse;

        }

        /// <summary>
        /// Scans every child of every Alarms element and keeps overwriting the result, so the last
        /// qualifying element in document order is returned.
        /// </summary>
        public string ParseMostRecentAlarmData(HaasNGCVariable p_variable, string p_xml)
        {
            string strResultToUse = string.Empty;

            if (!string.IsNullOrEmpty(p_xml))
            {
                var alarmDocItems = XDocument.Parse(p_xml, LoadOptions.None);
                XNamespace attr = new CMTConnectUtil().GetNamespace(alarmDocItems);
                var strAlarms = attr == XNamespace.None ? "Alarms" : attr + "Alarms";

                foreach (XElement itemXML1 in alarmDocItems.Descendants(strAlarms))
                {

                    foreach (var item in itemXML1.Elements())
                    {
                        if (p_variable == HaasNGCVariable.alarm_code)
                        {
                            // For alarm_code only elements with a non-empty alarmNumber count,
                            // while alarm_detail also accepts elements without one.
                            XAttribute uidAttr = item.Attribute("alarmNumber");

                            if (uidAttr != null && !string.IsNullOrEmpty(uidAttr.Value))
                            {
                                strResultToUse = uidAttr.Value;
                            }
                        }
                        else
                        {

                            // For alarm_detail (the most recent alarm message), any element with text counts, whether it
                            // has an alarmNumber or not.
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                strResultToUse = item.Value;
                            }
                        }
                    }
                }

            }

            if (string.IsNullOrEmpty(strResultToUse))
            {
                // NONE is returned both for empty input and when no element qualified.
                strResultToUse = "NONE";
            }
            return strResultToUse;
        }
        #endregion GetAlarmData

        #region MTconnectMethods
        /// <summary>
        /// The agent counts as available only when the helper returns exactly the success sentence.
        /// The raw response and exception are passed out through the out parameters.
        /// </summary>
        private bool isMTConnectAvailable(out string p_sResponse, out Exception p_ex)
        {
            bool isAvailable = false;
            p_sResponse = string.Empty;
            p_ex = null;
            CHttpUtil mtRequest = new CHttpUtil();

            string sResult = MTConnectHelper.GetAgentRetrievalMessage(getMTConnectTestUrl(), out p_sResponse, out p_ex);

            if (!string.IsNullOrEmpty(sResult))
            {
                if (sResult == "Retrieval of information from the Agent was successful.")
                {
                    isAvailable = true;
                }
            }

            return isAvailable;
        }
        private string getMTConnectTestUrl()
        {
            // Points at the agent's /current request on the configured host and port.
            return string.Format("http://{0}:{1}/current", m_sHost, m_ushPort);
        }
        #endregion

        public override void Send(string p_sStringToSend)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The flag makes repeated calls return early. Errors from Stop, releaseEvents or Close are
        /// ignored so that base.Dispose always runs on the first call.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                //free managed objects 
                try
                {
                    Stop();
                    releaseEvents();
                    Close();
                }
                catch
                {
                }
            }
            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        /// <summary>
        /// Keys ignore case, and a later duplicate overwrites an earlier one. A port that does not
        /// parse as ushort, such as "70000", leaves the previous port unchanged.
        /// </summary>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (var item in p_lstSettingsDict)
            {
                if (item.Key.ToLower().Equals("host"))
                {
                    m_sHost = item.Value;
                }
                else if (item.Key.ToLower().Equals("port"))
                {
                    ushort usCheck = 0;
                    if (ushort.TryParse(item.Value, out usCheck))
                    {
                        m_ushPort = usCheck;
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty input keeps the current list. Otherwise the first map keyed exactly
        /// "HaasNGC" replaces m_lstMappings, and maps with other keys are ignored.
        /// </summary>
        public override void LoadMappings(HashSet<CMapWDC> p_hsMaps)
        {
            if (p_hsMaps == null || p_hsMaps.Count == 0)
                return;

            foreach (CMapWDC map in p_hsMaps)
            {
                if (map.Key.Equals(Mappings.HaasNGC.ToString()))
                {
                    m_lstMappings = map.MappingsList;
                    break;
                }
            }
        }
        /// <summary>
        /// Fills {0} with the host and {1} with the port. A template with other indexes would make
        /// string.Format throw.
        /// </summary>
        private string loadVariableMapping(string p_sMappingValue)
        {
            return string.Format(p_sMappingValue, m_sHost, m_ushPort);
        }
        /// <summary>
        /// Adds every map key to the base names, skipping keys already present; the Contains check
        /// respects case.
        /// </summary>
        protected override List<string> variableNamesForExpressions()
        {
            List<string> lstVars = base.variableNamesForExpressions();

            foreach (CStringDictionaryWDC item in m_lstMappings)
            {
                if (!lstVars.Contains(item.Key))
                {
                    lstVars.Add(item.Key);
                }
            }
            return lstVars;
        }

        /// <summary>
        /// Returns null for any enum value.
        /// </summary>
        protected virtual List<string> variableNamesForExpressions(Enum p_enumVar)
        {
            return null;
        }
    }
}
