namespace Elleza.DX.Service.Communication.MTConnect
{
    using Newtonsoft.Json;
    using Elleza.DX.Common;
    using Elleza.DX.Common.ExceptionHandling;
    using Elleza.DX.Common.Logging;
    using Elleza.DX.Common.MTConnect;
    using Elleza.DX.Common.WCF.DataContracts;
    using Elleza.IXRORIO.Core;
    using Elleza.IXRORIO.Service.DXCommon.MTConnect;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class CTMACManager : ACommObjectManager
    {
        public override Type EnumType => typeof(CaronTMACVariable);
        public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.TMAC;

        private const string STATUS_CYCLING = "ACTIVE";
        private ushort m_ushPort;

        private bool m_bDisposed = false;
        Dictionary<string, string> m_tmacVariableValues = null;
        string m_sHost = string.Empty;
        string m_sDeviceName = string.Empty;

        public CTMACManager(string p_sCommandName
                            , string p_sCommandGuid
                            , int p_nConnectionTimeout) : base(p_sCommandName,
                                                               p_sCommandGuid,
                                                               p_nConnectionTimeout)
        {
            Role = VPLCCommunicationProviderRole.Source;
        }

        /// <summary>
        /// Clearing the cache before each poll makes the first variable of the poll trigger one
        /// combined fetch, and later variables read from the dictionary.
        /// </summary>
        public override void BeforePoll()
        {
            if (m_tmacVariableValues == null)
            {
                m_tmacVariableValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                m_tmacVariableValues.Clear();
            }
        }

        public string RequestVariablesData()
        {
            return getTMACParseDataItems();
        }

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
                throw new CConnectionException(string.Format("Could not connect to TMAC Service: {0}", ex.Message));
            }
        }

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

        #region RequestValue

        /// <summary>
        /// Unlike the Haas adapter, every failure inside the try block is logged under the Haas NGC
        /// appender type.
        /// </summary>
        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            CaronTMACVariable TMACVar = (CaronTMACVariable)(-1);

            foreach (CaronTMACVariable mvar in Enum.GetValues(typeof(CaronTMACVariable)))
            {
                if (variable.VariableName.ToLower().Trim().Equals(mvar.ToString().ToLower()))
                {
                    TMACVar = mvar;
                    break;
                }
            }

            if ((int)TMACVar == -1)
            {
                bool bFound = false;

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
                    throw new Exception("TMAC Function not supported: " + variable.GetFormattedVariable());
                }
            }

            string returnResult = string.Empty;

            #region customresults
            // These enum members return fixed strings without contacting the device; the "0"
            // values are non-empty and therefore also return early.
            switch (TMACVar)
            {
                case CaronTMACVariable.tmchyd_default:
                    returnResult = "0";
                    break;
                case CaronTMACVariable.tmchyt_default:
                    returnResult = "1";
                    break;
                case CaronTMACVariable.tmchyt2_default:
                    returnResult = "2";
                    break;
                case CaronTMACVariable.tmchyd2_default:
                    returnResult = "0";
                    break;
                case CaronTMACVariable.tmchyt3:
                    returnResult = "1";
                    break;
                case CaronTMACVariable.tmchyt4:
                    returnResult = "2";
                    break;
                case CaronTMACVariable.tmchyt5:
                    returnResult = "3";
                    break;
                case CaronTMACVariable.tmchyt6:
                    returnResult = "4";
                    break;
                case CaronTMACVariable.tmchyt7:
                    returnResult = "5";
                    break;
                case CaronTMACVariable.tmchyt8:
                    returnResult = "7";
                    break;
                case CaronTMACVariable.tmchyt9:
                    returnResult = "8";
                    break;
                case CaronTMACVariable.tmchyt10:
                    returnResult = "9";
                    break;
                default:
                    returnResult = string.Empty;
                    break;
            }

            #endregion

            if (!string.IsNullOrEmpty(returnResult))
            {
                return returnResult;
            }

            if (m_lstMappings == null || m_lstMappings.Count == 0)
            {
                throw new Exception("TMAC has no maps defined. ");
            }

            try
            {
                Open();

                if (TMACVar == CaronTMACVariable.connect_time)
                {
                    try
                    {
                        if (hasMTConnectValidConnection())
                        {
                            Tracer.Information("Valid Connection to TMAC");
                            returnResult = DateTime.Now.ToString(TIME_STAMP_FORMAT);
                        }
                        else
                        {
                            ConnectionFail = true;
                            throw new CConnectionException(string.Format("Could not connect to TMAC source"));
                        }
                    }
                    catch (Exception con)
                    {
                        ConnectionFail = true;
                        throw con;
                    }
                }
                else if (TMACVar == CaronTMACVariable.connected_time)
                {
                    try
                    {
                        if (hasMTConnectValidConnection())
                        {
                            Tracer.Information("Valid Connection to MTConnect");
                            returnResult = GetConnectedTimeDuration();
                        }
                        else
                        {
                            ConnectionFail = true;
                            throw new CConnectionException(string.Format("Could not connect to TMAC source"));
                        }
                    }
                    catch (Exception con)
                    {
                        ConnectionFail = true;
                        throw con;
                    }
                }
                else
                {
                    CHttpUtil tmacRequest = new CHttpUtil();

                    // all_dataitems returns the whole parsed list, so it fetches only when the
                    // cache is empty.
                    if (variable.VariableName.ToLower().Equals("all_dataitems"))
                    {
                        if (m_tmacVariableValues == null || m_tmacVariableValues.Count == 0)
                        {
                            returnResult = getTMACAllDataItems();
                        }
                        else
                        {
                            returnResult = getTMACParseDataItems();
                        }
                    }
                    else
                    {
                        //check for all variables to be in place
                        if (m_tmacVariableValues == null || m_tmacVariableValues.Count == 0)
                        {
                            // The return value is ignored; this call is made only to fill
                            // m_tmacVariableValues.
                            getTMACAllDataItems();
                        }

                        foreach (CStringDictionaryWDC cmd in m_lstMappings)
                        {
                            if (variable.VariableName.ToLower().Equals(cmd.Key.ToLower()))
                            {
                                try
                                {
                                    returnResult = getTMACDictionaryValue(cmd.Key.ToLower());
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    ConnectionFail = true;
                                    throw ex;
                                }
                            }
                        }
                    }
                }
                if (string.IsNullOrEmpty(returnResult))
                {
                    throw new Exception("Could not find value for: " + variable.GetFormattedVariable());
                }
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
            }
            finally
            {
                if (!KeepOpen)
                {
                    Close();
                }
            }
            return returnResult;
        }

        private string getTMACAllDataItems()
        {
            CHttpUtil tmacRequest = new CHttpUtil();
            // inserting all needed variables into main return string
            string queryUrl = getTMACCurrentDeviceUrl();

            // Every mapping value becomes one predicate joined with " or ", for example two maps A
            // and B give "//DataItem[A or B]". With no mappings this yields an empty "[]".
            queryUrl += "//DataItem[";

            int totalDataItems = m_lstMappings.Count;
            int index = 1;

            foreach (CStringDictionaryWDC cmd in m_lstMappings)
            {
                try
                {
                    // replace the device name pattern with the configured device name
                    queryUrl += cmd.Value.Replace("{devicename}", m_sDeviceName);

                    // need to not append last one
                    if (index < totalDataItems)
                    {
                        queryUrl += " or ";

                    }
                    index += 1;
                }
                catch (Exception ex)
                {
                    ConnectionFail = true;
                    throw ex;
                }
            }

            queryUrl += "]";

            var responseString = tmacRequest.RESTRequest(queryUrl, ConnectionTimeout);

            responseString = setTMACVariablesIntoDictionary(responseString);

            return responseString;
        }

        private string getTMACDictionaryValue(string p_sVariableName)
        {
            string resultToUse = string.Empty;
            if (m_tmacVariableValues != null || m_tmacVariableValues.Count > 0)
            {
                // The indexer throws KeyNotFoundException for a name that was never stored, and
                // that exception propagates to the caller.
                resultToUse = m_tmacVariableValues[p_sVariableName.ToLowerInvariant()];
            }
            return resultToUse;
        }

        private string setTMACVariablesIntoDictionary(string p_sRESTReturn)
        {
            string responseString = string.Empty;

            // A new dictionary replaces the cache, so values from an earlier poll do not mix with
            // this response.
            m_tmacVariableValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            CMTConnectUtil mtConnectUtil = new CMTConnectUtil();

            // Only these five variables are extracted from the response, whatever the mappings
            // requested, and Add throws if a key repeats.
            m_tmacVariableValues.Add(CaronTMACVariable.Machine_status.ToString(), mtConnectUtil.GetResultFromRESTResponse(p_sRESTReturn, MTConnectXElementItems.Device_XElement.ToString(), CaronTMACVariable.Machine_status.ToString()));
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyd.ToString(), mtConnectUtil.GetResultFromRESTResponse(p_sRESTReturn, MTConnectXElementItems.Device_XElement.ToString(), CaronTMACVariable.tmchyd.ToString()));
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyt.ToString(), mtConnectUtil.GetResultFromRESTResponse(p_sRESTReturn, MTConnectXElementItems.Device_XElement.ToString(), CaronTMACVariable.tmchyt.ToString()));
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyt2.ToString(), mtConnectUtil.GetResultFromRESTResponse(p_sRESTReturn, MTConnectXElementItems.Device_XElement.ToString(), CaronTMACVariable.tmchyt2.ToString()));
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyd2.ToString(), mtConnectUtil.GetResultFromRESTResponse(p_sRESTReturn, MTConnectXElementItems.Device_XElement.ToString(), CaronTMACVariable.tmchyd2.ToString()));

            return getTMACParseDataItems();
        }

        private void setSimTMACVariablesIntoDictionary()
        {
            if (m_tmacVariableValues == null)
            {
                m_tmacVariableValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            m_tmacVariableValues.Clear();

            m_tmacVariableValues.Add(CaronTMACVariable.Machine_status.ToString(), @"HIGH");
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyd.ToString(), @"1");
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyt.ToString(), @"2");
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyt2.ToString(), @"3");
            m_tmacVariableValues.Add(CaronTMACVariable.tmchyd2.ToString(), @"4");
        }

        private string getTMACParseDataItems()
        {
            StringBuilder sb = new StringBuilder();
            string retVal = string.Empty;


            if (m_tmacVariableValues != null && m_tmacVariableValues.Count > 0)
            {
                // Entries whose value is NO_DATA are dropped, and each remaining entry is written
                // as key:value followed by "::".
                foreach (var variable in from t in m_tmacVariableValues where !t.Value.Equals(@"NO_DATA") select t)
                {
                    // string: state or item
                    sb.Append(variable.Key).Append(":").Append(variable.Value).Append("::");
                }

                retVal = sb.ToString();

                // remove last two
                retVal = retVal.Remove(retVal.Length - 2, 2);

                // remove any leading / 
                retVal = retVal.Replace(@"/", "");
            }

            return retVal;
        }
        #endregion

        #region MTconnectMethods
        private bool hasMTConnectValidConnection()
        {
            bool bHasConnection = false;
            CHttpUtil tmacRequest = new CHttpUtil();

            var responseString = tmacRequest.RESTRequest(getMTConnectTestUrl(), ConnectionTimeout);

            if (!string.IsNullOrEmpty(responseString))
            {
                // Any non-empty probe reply containing the text MTConnect counts as connected; the
                // status code and XML validity are not checked.
                bHasConnection = responseString.Contains(@"MTConnect");
            }

            return bHasConnection;
        }
        private string getMTConnectTestUrl()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(@"http://").Append(m_sHost)
                .Append(@":").Append(m_ushPort.ToString())
                .Append("/probe");

            return sb.ToString();
        }
        private string getTMACCurrentDeviceUrl()
        {
            StringBuilder sb = new StringBuilder();

            // http://<host>:<port>/current?path=//Device[@name='<devicename>']

            sb.Append(@"http://").Append(m_sHost)
                .Append(@":").Append(m_ushPort.ToString())
                .Append("/current").Append(@"?path=//Device[@name='")
                .Append(m_sDeviceName.ToString()).Append("']");

            return sb.ToString();
        }
        #endregion

        public override void Send(string p_sStringToSend)
        {
            throw new NotSupportedException();
        }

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
                else if (item.Key.ToLower().Equals("devicename"))
                {
                    // An empty devicename is ignored so that the previous name is kept, while host
                    // is overwritten even when it is empty.
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        m_sDeviceName = item.Value;
                    }
                }
            }
        }

        public override void LoadMappings(HashSet<CMapWDC> p_hsMaps)
        {
            if (p_hsMaps == null || p_hsMaps.Count == 0)
                return;

            foreach (CMapWDC map in p_hsMaps)
            {
                if (map.Key.Equals(Mappings.Caron_TMAC.ToString()))
                {
                    m_lstMappings = map.MappingsList;
                    break;
                }
            }
        }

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
    }
}
