/*
 * Reads values from an MTConnect agent over HTTP and acts as a data source. Open and Close only
 * change ConnectionState; no connection is held, and every request makes its own REST call.
 * Connection settings supply host, port, device id and device name, and LoadMappings supplies the
 * list of MTConnect mappings. Each mapping pairs a variable name with a URL template that is
 * filled with host, port and device id. RequestValue resolves a name to an MTConnectVariable or a
 * mapping key and then handles availability checks, alarms or a mapped query. Send is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.MTConnect;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.LogicEngine.TempParser;
using Elleza.IXRORIO.Core;

namespace Elleza.DX.Service.Communication.MTConnect
{
    public class CMTConnectManager : ACommObjectManager
     {
        /// <summary>
        /// Returned as-is for the CYCLING variable, with no HTTP request.
        /// </summary>
        private const string STATUS_CYCLING = "ACTIVE";
        private string m_sHost = string.Empty;
        private ushort m_ushPort;
        private bool m_bDisposed = false;
        /// <summary>
        /// Fills placeholder {2} in mapping URL templates.
        /// </summary>
        private string m_sDeviceId = string.Empty;
        /// <summary>
        /// Used only in the availability test URL; mapping templates use the device id instead.
        /// </summary>
        private string m_sDeviceName = string.Empty;

        public override Type EnumType
        {
            get { return typeof(MTConnectVariable); }
        }

        public override VPLCCommunicationProvider CommunicationProvider
        {
            get { return VPLCCommunicationProvider.MTC; }
        }

        public string MTConnectHost
        {
            get { return m_sHost; }
        }

        public ushort MTConnectPort
        {
            get { return m_ushPort; }
        }

        public string MTConnectDeviceId
        {
            get { return m_sDeviceId; }
        }

        public CMTConnectManager()
        {

        }

        public CMTConnectManager(string p_sCommandName, string p_sCommandGuid, int p_nConnectionTimeout)
            : base(p_sCommandName, p_sCommandGuid, p_nConnectionTimeout)
        {
            this.Role = VPLCCommunicationProviderRole.Source;
        }

        /// <summary>
        /// No network work happens here. The agent is checked only by the connect_time and
        /// connected_time requests.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (this.ConnectionState != VPLCCommunicationState.Opened)
                {
                    this.ConnectionState = VPLCCommunicationState.Opened;
                }
                return;
            }
            catch (Exception ex)
            {
                this.ConnectionFail = true;
                this.ConnectionState = VPLCCommunicationState.Closed;

                CExceptionHandler.HandleException(ex, this.m_sParentName, this.m_sParentGuid);

                throw new CConnectionException(string.Format("Could not connect to MTConnect Service: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Only changes the state, because no connection resource is held.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (this.ConnectionState != VPLCCommunicationState.Closed)
                {
                    this.ConnectionState = VPLCCommunicationState.Closed;
                }
            }
            catch (Exception ex)
            {
                if (CExceptionHandler.HandleException(ex, this.m_sParentName, this.m_sParentGuid))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A name is accepted if it matches an MTConnectVariable member or a mapping key, both
        /// compared without regard to case.
        /// </summary>
        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            List<string> parameterLst = variable.Parameters;
            // check everything is OK
            MTConnectVariable enumMTC = MTConnectVariable.NONE;
            foreach (MTConnectVariable e in Enum.GetValues(typeof(MTConnectVariable)))
            {
                if (variable.VariableName.ToLower().Trim().Equals(e.ToString().ToLower()))
                {
                    enumMTC = e;
                    break;
                }
            }
            if (enumMTC == MTConnectVariable.NONE)
            {
                bool found = false;
                foreach (CStringDictionaryWDC mapping in this.m_lstMappings)
                {
                    if (mapping.Key.ToLower().Equals(variable.VariableName.ToLower()))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // This throw and the "no maps" throw below both happen outside the try block,
                    // so they reach the caller. Later failures are logged and come back as an
                    // empty string.
                    throw new Exception("MTConnect Function not supported: " + variable.GetFormattedVariable());
                }
            }

            string strValue = string.Empty;
            // CYCLING is answered before the mapping check, so it works even when no mappings are
            // loaded.
            if (enumMTC == MTConnectVariable.CYCLING)
            {
                strValue = STATUS_CYCLING;
            }
            else
            {
                strValue = string.Empty;
            }

            if (!string.IsNullOrEmpty(strValue))
            {
                return strValue;
            }

            // Every other variable needs mappings, including connect_time, connected_time and
            // alarms, which do not use them.
            if (m_lstMappings == null || m_lstMappings.Count == 0)
            {
                throw new Exception("MTConnect has no maps defined. ");
            }
            try
            {
                Open();


                // check if MTConnect source is available
                if (enumMTC == MTConnectVariable.connect_time)
                {
                    try
                    {
                        string sResponse;
                        Exception ex;
                        bool bAvailable = this.isMTConnectAvailable(out sResponse, out ex);
                        if (bAvailable)
                        {
                       
                            Tracer.Information("Valid Connection to MTConnect");
                            strValue = DateTime.Now.ToString(TIME_STAMP_FORMAT);
                        }
                        else
                        {
                            this.ConnectionFail = true;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Unable to connect to MTConnect source.");
                            if (ex != null)
                            {
                                sb.Append(" " + ex.Message + Environment.NewLine + ex.StackTrace);
                            }
                            throw new CConnectionException(sb.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                       
                        this.ConnectionFail = true;
                        DXLogger.Error("Error when trying to check MTConnect availability for variable " + enumMTC.ToString() + ": " + ex.Message + ". " + ex.StackTrace, "");
                        throw ex;
                    }
                }
                else if (enumMTC == MTConnectVariable.connected_time)
                {
                    try
                    {
                        string sResponse;
                        Exception ex;
                        bool bAvailable = this.isMTConnectAvailable(out sResponse, out ex);
                        if (bAvailable)
                        {
                            Tracer.Information("Valid Connection to MTConnect");
                            strValue = base.GetConnectedTimeDuration();
                        }
                        else
                        {
                            this.ConnectionFail = true;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Unable to connect to MTConnect source.");
                            if (ex != null)
                            {
                                sb.Append(" " + ex.Message + Environment.NewLine + ex.StackTrace);
                            }
                            throw new CConnectionException(sb.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                       
                        this.ConnectionFail = true;
                        DXLogger.Error("Error when trying to check MTConnect availability for variable " + enumMTC.ToString() + ": " + ex.Message + ". " + ex.StackTrace, "");
                        throw ex;
                    }
                }
                else if (enumMTC == MTConnectVariable.alarms)
                {
                    try
                    {
                        // Any failure while fetching or parsing alarms sets ConnectionFail before
                        // the error is rethrown to the outer handler.
                        strValue = GetFormattedAlarms();
                    }
                    catch (Exception ex)
                    {
                        this.ConnectionFail = true;
                        throw ex;
                    }
                }
                else
                {
                    // attempt to find all of the mappings.  We may need to join the results....
                    foreach (CStringDictionaryWDC mapping in this.m_lstMappings)
                    {
                        // Only the first mapping whose key matches is used, because every path
                        // through the try ends in a break. The mapping's template is filled,
                        // requested, and then the response is parsed with the mapping's
                        // ExtendedData.
                        if (variable.VariableName.ToLower().Equals(mapping.Key.ToLower()))
                        {
                            try
                            {
                                CHttpUtil httpUtil = new CHttpUtil();
                                strValue = httpUtil.RESTRequest(this.loadVariableMapping(mapping.Value), ConnectionTimeout);
                                if (!string.IsNullOrEmpty(strValue))
                                {
                                    CMTConnectUtil mTConnectUtil = new Elleza.DX.Common.MTConnect.CMTConnectUtil();
                                    strValue = mTConnectUtil.GetResultFromRESTResponse(strValue, mapping.ExtendedData, "");
                                    if (enumMTC == MTConnectVariable.part_number)
                                    {
                                        // For part_number, the first parameter, when present, is
                                        // used to pick the part number out of the parsed text. An
                                        // empty result becomes "NONE".
                                        if (parameterLst.Count > 0)
                                        {
                                            strValue = IXRORIO.Service.DXCommon.MTConnect.MTConnectBroker.GetPartNumberFromString(parameterLst[0], strValue);
                                        }
                                        if (string.IsNullOrEmpty(strValue))
                                        {
                                            strValue = "NONE";
                                        }
                                    }
                                }
                                
                                break;
                            }
                            catch (MTConnectException mex)
                            {
                                // An MTConnect parse error yields "NONE" without marking the
                                // connection as failed.
                                strValue = "NONE";
                                DXLogger.Equipment(string.Format("{0}: {1}", this.Provider, mex.Message), m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
                                break;
                            }
                            catch (System.Net.WebException ex)
                            {
                                strValue = "NONE";
                                // A ProtocolError means the agent answered with an HTTP error, so
                                // the mapping path is blamed and logged without the URL prefix.
                                // Other web errors, such as timeouts or refused connections, set
                                // ConnectionFail.
                                if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                                {
                                    DXLogger.Equipment("Could not query value for " + variable.GetFormattedVariable() + ". The mapping path may be invalid (" + this.stripMappingUrlPrefix(mapping.Value) + "). Error: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                                }
                                else
                                {
                                    this.ConnectionFail = true;
                                    DXLogger.Equipment("Unable to connect to MTConnect source: " + ex.Message + Environment.NewLine + ex.StackTrace, m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
      
                                }
                                break;
                            }
                            catch (Exception ex)
                            {
                                strValue = "NONE";
                        
                                this.ConnectionFail = true;
                                DXLogger.Equipment("Unable to connect to MTConnect source: " + ex.Message + Environment.NewLine + ex.StackTrace, m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                                break;
                            }
                        }
                    }
                }

                // Reached with an empty value when the REST response was empty. The throw is
                // caught just below, so the caller gets an empty string.
                if (string.IsNullOrEmpty(strValue))
                {
                    throw new Exception("Could not find value for: " + variable.GetFormattedVariable());
                }
                return strValue;
            }
            catch (MTConnectException eex)
            {
                DXLogger.Equipment(eex.Message, m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                return strValue;
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                return strValue;
            }
            finally
            {
                if (!KeepOpen)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Shortens a mapping URL for logging by removing the base URI and device path constants; a
        /// null URL stays null.
        /// </summary>
        private string stripMappingUrlPrefix(string p_url)
        {
            return p_url?.Replace(IXRORIO.Service.DXCommon.MTConnect.MTConnectBroker.C_BASE_URI, String.Empty)?.Replace(IXRORIO.Service.DXCommon.MTConnect.MTConnectBroker.C_DEVICE_PATH, String.Empty);
        }

        /// <summary>
        /// Requests every CONDITION data item for the device and walks each Condition element's
        /// children. Each child named Fault, in any case, that has a non-empty type and nativeCode
        /// adds a record: code, description and type, each followed by FIELD_SEPARATOR, then
        /// RECORD_SEPARATOR. An empty fault text becomes "None". The whole result is wrapped in |'
        /// and '|, or is "NONE" when no fault qualified.
        /// </summary>
        private string GetFormattedAlarms()
        {
            string strValue = string.Empty;
            CHttpUtil httpUtil = new CHttpUtil();
            string sResponse = httpUtil.RESTRequest(this.loadVariableMapping(IXRORIO.Service.DXCommon.MTConnect.MTConnectBroker.C_BASE_URI + IXRORIO.Service.DXCommon.MTConnect.MTConnectBroker.C_DEVICE_PATH + "//DataItem[@category=\"CONDITION\"]"), ConnectionTimeout);
            if (!string.IsNullOrEmpty(sResponse))
            {
                XDocument xmlDoc = XDocument.Parse(sResponse);
                CMTConnectUtil util = new CMTConnectUtil();
                XNamespace ns = util.GetNamespace(xmlDoc);

                XName name;
                // Condition elements are looked up in the document's namespace when it has one;
                // otherwise an unqualified name would not match.
                if (ns == XNamespace.None)
                {
                    name = "Condition";
                }
                else
                {
                    name = ns + "Condition";
                }

                foreach (XElement conditionElement in xmlDoc.Descendants(name))
                {
                    foreach (XElement e in conditionElement.Elements())
                    {
                        string code = string.Empty;
                        string description = string.Empty;
                        string type = string.Empty;

                        if (!string.IsNullOrEmpty(e.Name.LocalName.ToString()) && e.Name.LocalName.ToString().ToUpper() == "FAULT")
                        {
                            XAttribute xAtt = e.Attribute("type"); // This would be in the above DataItem path.  DataItem/Condition

                            if (xAtt !=  null && !string.IsNullOrEmpty(xAtt.Value))
                            {
                                // Removes an "x:" prefix from the type value, so a value such as
                                // "x:ABC" is stored as "ABC".
                                type = xAtt.Value.Replace("x:", "");
                                xAtt = e.Attribute("nativeCode");
                                if (xAtt != null && !string.IsNullOrEmpty(xAtt.Value))
                                {
                                    code = xAtt.Value;

                                    if (!string.IsNullOrEmpty(e.Value))
                                    {
                                        description = e.Value;
                                    }
                                    else
                                    {
                                        description = "None";
                                    }
                                    strValue = strValue + code + Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR + description + Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR + type + Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR + Elleza.IXRORIO.Service.DXCommon.Constants.RECORD_SEPARATOR;
                                }
                            }
                        }
                    }
                }
            }
            if (string.IsNullOrEmpty(strValue))
            {
                strValue = "NONE";
            }
            else
            {
                strValue = "|'" + strValue + "'|";
            }

            return strValue;
        }

        /// <summary>
        /// Returns true only when the value read at "." from the test URL equals "AVAILABLE"
        /// exactly, including case. Failures come back through p_ex instead of being thrown.
        /// </summary>
        private bool isMTConnectAvailable(out string p_sResponse, out Exception p_ex)
        {
            bool bAvailable = false;
            p_sResponse = string.Empty;
            p_ex = null;
            CHttpUtil httpUtil = new CHttpUtil();

            string strValue = MTConnectHelper.GetValueFromURI(getMTConnectTestUrl(), ".", out p_sResponse, out p_ex);

            if (!string.IsNullOrEmpty(strValue))
            {
                bAvailable = strValue.Equals("AVAILABLE"); // This value depends on the MTConnect end point, and it may have a dependency on the underlying machine connection.
            }
            return bAvailable;
        }

        private string getMTConnectTestUrl()
        {
            // Queries the agent's current data for the device name path, filtered to AVAILABILITY
            // data items.
            return string.Format("http://{0}:{1}/{2}/current?path=//DataItem[@type='AVAILABILITY']", m_sHost, m_ushPort, m_sDeviceName);
        }

        public override void Send(string p_sStringToSend)
        {
            // This manager only reads, so any send attempt throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The flag makes repeated calls do nothing. Stop, releaseEvents and Close run only on the
        /// managed path, and their errors are swallowed.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }
            if (p_bDisposing)
            {
                try
                {
                    base.Stop();
                    this.releaseEvents();
                    this.Close();
                }
                catch { }
            }
            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        /// <summary>
        /// Keys are matched case-insensitively. A port that is not a valid ushort leaves the
        /// previous port unchanged, and unknown keys are ignored.
        /// </summary>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            foreach (CStringDictionaryWDC str in p_lstSettingsDict)
            {
                if (str.Key.ToLower().Equals("host"))
                {
                    this.m_sHost = str.Value;
                }
                else if (str.Key.ToLower().Equals("port"))
                {
                    ushort less;
                    if (ushort.TryParse(str.Value, out less))
                    {
                        this.m_ushPort = less;
                    }
                }
                else if (str.Key.ToLower().Equals("deviceid"))
                {
                    this.m_sDeviceId = str.Value;
                }
                else if (str.Key.ToLower().Equals("devicename"))
                {
                    this.m_sDeviceName = str.Value;
                }


            }
        }

        /// <summary>
        /// Uses only the first map whose key equals the MTConnect mapping name exactly. A null or
        /// empty set, or one without that key, leaves the current mappings unchanged.
        /// </summary>
        public override void LoadMappings(HashSet<CMapWDC> p_hsMaps)
        {
            if (p_hsMaps == null || p_hsMaps.Count == 0)
            {
                return;
            }
            foreach (CMapWDC map in p_hsMaps)
            {
                if (map.Key.Equals(Mappings.MTConnect.ToString()))
                {
                    base.m_lstMappings = map.MappingsList;
                    return;
                }
            }
        }

        private string loadVariableMapping(string p_sMappingValue)
        {
            // Placeholders {0}, {1} and {2} receive host, port and device id. Any other brace in
            // the template must be doubled, or string.Format throws a FormatException.
            return string.Format(p_sMappingValue, m_sHost, this.m_ushPort, this.m_sDeviceId);
        }

        /// <summary>
        /// Adds every mapping key to the base list so mapped names can appear in expressions.
        /// Contains is case-sensitive, so keys that differ only in case are both added.
        /// </summary>
        protected override List<string> variableNamesForExpressions()
        {
            List<string> baseList = base.variableNamesForExpressions();
            foreach (CStringDictionaryWDC map in this.m_lstMappings)
            {
                if (!baseList.Contains(map.Key))
                {
                    baseList.Add(map.Key);
                }
            }
            return baseList;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        protected virtual List<string> variableNamesForExpressions(Enum p_enumVar)
        {
            return null;
        }

    }
}
