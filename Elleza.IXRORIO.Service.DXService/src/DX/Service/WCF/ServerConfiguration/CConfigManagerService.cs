/*
 * Implements the IConfigManager operations that a configuration client calls on this service. Most
 * operations forward to SConfigManagerServer, CVPLCVariableHelper, the REST client or the settings
 * and security databases. The rest do the work here: custom expressions are built into a DataSet
 * shaped by an XSD beside the assembly and written as XML; service settings move between
 * UserConfiguration.Current and a flat string dictionary; trusted certificates are merged into the
 * certificate store; and a serial port is opened, written, read and closed. The serial port is one
 * static object, so ComPort_OpenPort, ComPort_SendData and ComPort_ClosePort act on the same port
 * from every instance, and sending works only after a successful open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using System.ServiceModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Common.WCF.ServiceContracts;
using Elleza.DX.Service.WCF.ServerConfiguration;
using DXData = Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXCommon;
using DXService = Elleza.IXRORIO.Service.DXService;

using System.IO.Ports;
namespace Elleza.DX.Service.WCF.ServerConfiguration
{
    public class CConfigManagerService : IConfigManager
    {

        public const string CONFIG_FOLDER = "ConfigFiles";
        public const string EXPRESSIONS_FOLDER = "Expressions";

        /// <summary>
        /// These paths are relative to the folder of the executing assembly, which
        /// BuildExpressionsDataSet and SaveCustomExpressions put in front of them. They use
        /// backslash separators whatever Path.DirectorySeparatorChar is.
        /// </summary>
        private const string STR_CUSTOM_EXPRESSIONS_NAME = "CustomExpressions";
        private const string STR_CUSTOM_EXPRESSIONS_XSD_PATH = @"ConfigFiles\Expressions\CustomExpressions.xsd";
        private const string STR_CUSTOM_EXPRESSIONS_XML_PATH = @"ConfigFiles\Expressions\CustomExpressions.xml";

        public const string LAYOUT_CONFIG = @"ConfigFiles\Layout.config";

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public AGroupCompositeWDC GetCompositeLayout()
        {
            // Any exception from building the layout is logged, and the caller gets null instead
            // of an exception, so callers must handle a null layout.
            try
            {
                return SConfigManagerServer.GetCommandLayout(false);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }

            return null;
        }


        [TransactionFlow(TransactionFlowOption.Allowed)]
        public void UpdateExpressionLayout(CExpressionWDC p_oCExpressionWDC)
        {
            // There is no try/catch here, so any exception from the server layer reaches the
            // caller.
            SConfigManagerServer.UpdateExpressionLayout(p_oCExpressionWDC);
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public void SyncCommandLayout()
        {
            // This differs from SyncCommandLayoutAndAutoStart only in passing false instead of
            // true to SConfigManagerServer.SyncCommandLayout.
            SConfigManagerServer.SyncCommandLayout(false);
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public void SyncCommandLayoutAndAutoStart()
        {
            SConfigManagerServer.SyncCommandLayout(true);
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CExpressionWDC> GetCustomExpressionsFromTenantDB()
        {
            List<CExpressionWDC> list = new List<CExpressionWDC>();
            // If the REST call or a later item fails, the exception is logged and the expressions
            // converted so far are still returned. An empty list can mean there were no
            // expressions or that the failure came before the first one.
            try
            {
                var Expressions = DXService.RESTClient.RestClient.Current.GetAllExpressions();
                foreach (var item in Expressions)
                {
                    // Every text field is trimmed, and a null source field stays null instead of
                    // becoming empty, unlike BuildExpressionsDataSet, which stores empty strings.
                    // ParentGroupName is always set to an empty string here.
                    CExpressionWDC oExpression = new CExpressionWDC(false)
                    {
                        ExpressionName = item.ExpressionName?.Trim(),
                        Formula = item.Formula?.Trim(),
                        TrueReturn = item.ExpressionTrueResult?.Trim(),
                        TrueTarget = item.ExpressionTrueTarget?.Trim(),
                        Summary = item.ExpressionDescription?.Trim(),
                        GroupName = item.ExpressionGroupName?.Trim(),
                        ParentGroupName = "",
                        MessagingTemplateAliasName = item.MessagingTemplateAliasName?.Trim()
                    };
                    list.Add(oExpression);
                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
            return list;
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CExpressionWDC> GetCustomExpressions()
        {
            // This reads from the tenant source through REST, not from the CustomExpressions.xml
            // file that SaveCustomExpressions writes.
            return GetCustomExpressionsFromTenantDB();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public bool SaveCustomExpressions(List<CExpressionWDC> p_oExpressions)
        {
            bool blnRequestStatus = false;
            try
            {
                // The DataSet has exactly one table only when the XSD file exists and defines one.
                // Otherwise nothing is written to disk.
                DataSet dsExp = BuildExpressionsDataSet(STR_CUSTOM_EXPRESSIONS_NAME, STR_CUSTOM_EXPRESSIONS_XSD_PATH, p_oExpressions);
                if (dsExp.Tables.Count == 1)
                {
                    string strPath = Assembly.GetExecutingAssembly().Location;
                    // This keeps everything up to and including the last separator of the assembly
                    // path. For example, C:\Svc\DXService.dll becomes C:\Svc\, which then becomes
                    // C:\Svc\ConfigFiles\Expressions\CustomExpressions.xml.
                    strPath = strPath.Substring(0, strPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + STR_CUSTOM_EXPRESSIONS_XML_PATH;
                    // WriteXml replaces the whole file, so the list passed in becomes the complete
                    // saved set and any expression left out of it is dropped.
                    dsExp.WriteXml(strPath);
                }

                blnRequestStatus = true;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
            return blnRequestStatus;
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetFocasVariables()
        {
            // This getter and the protocol variable getters after it each forward straight to the
            // matching static method of CVPLCVariableHelper with no error handling, so exceptions
            // reach the caller.
            return CVPLCVariableHelper.GetFocasVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetPCSDBVariables()
        {
            return CVPLCVariableHelper.GetPCSDBVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetSRCVariables()
        {
            return CVPLCVariableHelper.GetSRCVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetSRCEVariables()
        {
            return CVPLCVariableHelper.GetSRCEVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetModbusTCPVariables()
        {
            return CVPLCVariableHelper.GetModbusTCPVariables();
        }

        public List<CVPLCVariable> GetDataListenerVariables()
        {
            return CVPLCVariableHelper.GetDataListenerVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetMTConnectVariables()
        {
            return CVPLCVariableHelper.GetMTConnectVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetCaronTMACVariables()
        {
            return CVPLCVariableHelper.GetCaronTMACVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetOPCUAVariables()
        {
            return CVPLCVariableHelper.GetOPCUAVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetDornierVariables()
        {
            return CVPLCVariableHelper.GetDornierVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetOkumaTHINCVariables()
        {
            return CVPLCVariableHelper.GetOkumaTHINCVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetHeidenhainVariables()
        {
            return CVPLCVariableHelper.GetHeidenhainVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetSiemensVariables()
        {
            return CVPLCVariableHelper.GetSiemensVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetVericutVariables()
        {
            return CVPLCVariableHelper.GetVericutVariables();
        }

        [TransactionFlow(TransactionFlowOption.Allowed)]
        public List<CVPLCVariable> GetMazakVariables()
        {
            return CVPLCVariableHelper.GetMazakVariables();
        }

        public bool PingService()
        {
            // This returns true whenever the call reaches the service, so a caller can treat a
            // successful return as a sign that the service is reachable.
            return true;
        }

        public bool HasRESTAccess()
        {
            return SConfigManagerServer.HasRESTAccess;
        }

        public bool SetRestartServiceFlagStatus(bool status)
        {
            var oSettingDB = new SettingDB();
            // The flag is stored under the DxService.DXServiceRestart key. RestartService(true)
            // reads the same key and StartingService clears it.
            return oSettingDB.UpdateSetting("DxService.DXServiceRestart", status);
        }

        public bool SetRestartUpdateServiceFlagStatus(bool status)
        {
            var oSettingDB = new SettingDB();
            // This flag is kept separately from DXServiceRestart. RestartService(false) sets both
            // flags, but StartingService clears only DXServiceRestart.
            return oSettingDB.UpdateSetting("DxService.UpdateServiceRestart", status);
        }

        public bool RestartService(bool checkStatus)
        {
            var oSettingDB = new SettingDB();
            // With checkStatus true this is a query: it returns the stored DXServiceRestart flag,
            // or false when the setting is absent. With false it raises both restart flags and
            // returns true.
            if (checkStatus)
            {
                return oSettingDB.GetSettingValue<bool>("DxService.DXServiceRestart", false);
            }
            else
            {
                SetRestartServiceFlagStatus(true);
                SetRestartUpdateServiceFlagStatus(true);
            }
            return true;
        }

        public bool StartingService()
        {
            var oSettingDB = new SettingDB();
            // Only DXServiceRestart is cleared, so a later RestartService(true) returns false
            // until a restart is requested again. The UpdateServiceRestart flag is left as it is.
            oSettingDB.UpdateSetting("DxService.DXServiceRestart", false);
            return true;
        }

        //Using a static variable as we cannot guarantee that each subsequent call to this service will go to the same instance of the class (in a load balanced environment)
        static readonly SerialPort m_comPort = new SerialPort();

        /// <summary>
        /// The settings are applied before Open and outside the try block, so an invalid value
        /// thrown by a SerialPort setter, such as a baud rate of zero, escapes as that setter's own
        /// exception and not as the generic message below.
        /// </summary>
        public Dictionary<string, bool> ComPort_OpenPort(string m_portName, int m_baudRate, int m_dataBits, bool m_lsDtr, bool m_lsRts, System.IO.Ports.Parity m_parity, StopBits m_stopBits, Handshake m_flowControl)
        {
            bool exceptionsCaught = false;
            // The keys are DTREnabled, IsPortOpen, RTSEnabled (only without RTS handshaking),
            // CDHolding, CtsHolding and DsrHolding.
            Dictionary<string, bool> lines = new Dictionary<string, bool>();

            //Close comport if it is already open
            if (m_comPort.IsOpen) { m_comPort.Close(); }

            //Set the port's settings
            m_comPort.BaudRate = m_baudRate;
            m_comPort.DataBits = m_dataBits;
            m_comPort.StopBits = m_stopBits;
            m_comPort.Parity = m_parity;
            m_comPort.Handshake = m_flowControl;

            //Set the port name and open the port
            m_comPort.PortName = m_portName;
            m_comPort.DtrEnable = m_lsDtr;
            m_comPort.RtsEnable = m_lsRts;
            try
            {
                // Open failures of the three caught kinds are turned into one generic Exception
                // below, so the caller gets a single message and not the specific cause.
                m_comPort.Open();
            }
            catch (UnauthorizedAccessException) { exceptionsCaught = true; }
            catch (IOException) { exceptionsCaught = true; }
            catch (ArgumentException) { exceptionsCaught = true; }

            if (exceptionsCaught)
                throw new Exception("Could not open the COM port.  Most likely it is already in use, has been removed, or is unavailable.");

            // Add gettable values
            lines.Add("DTREnabled", m_comPort.DtrEnable);
            // IsPortOpen is always true in a returned dictionary, since a failed open throws
            // before this point. When RTS handshaking is on, the RTSEnabled key is absent, so
            // callers must look it up with ContainsKey or TryGetValue.
            lines.Add("IsPortOpen", true);

            // Cannot get RTS when RTS flow control is enabled so check if it is enabled
            if (m_flowControl != Handshake.RequestToSend && m_flowControl != Handshake.RequestToSendXOnXOff)
            {
                // Add RTS
                lines.Add("RTSEnabled", m_comPort.RtsEnable);
            }

            // CD, CTS and DSR are input lines, read from the port just after it opens.
            lines.Add("CDHolding", m_comPort.CDHolding);
            lines.Add("CtsHolding", m_comPort.CtsHolding);
            lines.Add("DsrHolding", m_comPort.DsrHolding);

            return lines;
        }

        public void ComPort_ClosePort()
        {
            // This does nothing when the port is not open, so repeated calls have no effect.
            if (m_comPort.IsOpen) m_comPort.Close();
        }

        /// <summary>
        /// Ports are sorted by the number after the first three characters. COM10 gives 10 and COM2
        /// gives 2, so COM2 comes before COM10. A name of three characters or fewer, or one whose
        /// tail is not an integer, gets key 0 and sorts first. Because OrderBy is stable, such
        /// names keep the order they had from GetPortNames.
        /// </summary>
        public List<string> ComPort_GetComPortList()
        {
            // Order all ports numerically. Pre-pending 0 on before extracting digits into int, so that if no digits found in string, it won't break
            return SerialPort.GetPortNames().OrderBy(a => a.Length > 3 && int.TryParse(a.Substring(3), out int val) ? val : 0).ToList();
        }

        public Dictionary<string, string> GetDxServiceSettings()
        {
            Dictionary<string, string> Dictionary = (new Dictionary<string, string>(10));

            // All values are strings. Numbers and the ChangeEndian flag go through ToString so
            // that SetDxServiceSettings can parse them back. The key names must match the ones
            // read there, and the HTTPServicePort key maps to the HTTPServerPort property.
            Dictionary.Add("AccountNumber", UserConfiguration.Current.AccountNumber);
            Dictionary.Add("AccountPassword", UserConfiguration.Current.AccountPassword);
            Dictionary.Add("AppPassword", UserConfiguration.Current.AppPassword);
            Dictionary.Add("AppUserName", UserConfiguration.Current.AppUserName);
            Dictionary.Add("BatchRecordsCount", UserConfiguration.Current.BatchRecordsCount.ToString());
            Dictionary.Add("MaxRetries", UserConfiguration.Current.MaxRetries.ToString());
            Dictionary.Add("WCFRestServiceURL", UserConfiguration.Current.WCFRestServiceURL);
            Dictionary.Add("HTTPServicePort", UserConfiguration.Current.HTTPServerPort.ToString());
            Dictionary.Add("DCIPort", UserConfiguration.Current.DCIPort.ToString());
            Dictionary.Add("ServiceRetriesDelayInMinutes", UserConfiguration.Current.ServiceRetriesDelayInMinutes.ToString());
            Dictionary.Add("ServiceRetriesDelayInSeconds", UserConfiguration.Current.ServiceRetriesDelayInSeconds.ToString());
            Dictionary.Add("ChangeEndian", UserConfiguration.Current.ChangeEndian.ToString());
            Dictionary.Add("DXServiceIdentifier", UserConfiguration.Current.DXServiceIdentifier);
            Dictionary.Add("DxServiceId", UserConfiguration.Current.DxServiceId);

            // Proxy keys appear only when ProxySettings is set, and the inner Proxy keys only when
            // Proxy is also set. SetDxServiceSettings uses whether these keys are present to
            // decide whether to rebuild the proxy objects.
            Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings proxySettings = UserConfiguration.Current.ProxySettings;
            if (UserConfiguration.Current.ProxySettings != null)
            {
                Dictionary.Add("DefaultProxyEnabled", proxySettings.enabled);
                Dictionary.Add("DefaultProxyUseDefaultCredentials", proxySettings.useDefaultCredentials);
                Dictionary.Add("BypassList", proxySettings.BypassList);
                if (proxySettings.Proxy != null)
                {
                    Dictionary.Add("ProxyUseSystemDefault", proxySettings.Proxy.usesystemdefault);
                    Dictionary.Add("ProxyByPassOnLocal", proxySettings.Proxy.bypassonlocal);
                    Dictionary.Add("ProxyAutoDetect", proxySettings.Proxy.autoDetect);
                    Dictionary.Add("ProxyProxyAddress", proxySettings.Proxy.proxyaddress);
                    Dictionary.Add("ProxyScriptLocation", proxySettings.Proxy.scriptLocation);
                }
            }

            return Dictionary;
        }

        public void SetDxServiceSettings(Dictionary<string, string> dic)
        {
            // Every key read from here to DXServiceIdentifier is required except DxServiceId. A
            // missing key throws KeyNotFoundException, and a value that is not a number or not a
            // boolean throws FormatException before Save runs, although the earlier assignments to
            // UserConfiguration.Current have already been made.
            UserConfiguration.Current.AccountNumber = dic["AccountNumber"];
            UserConfiguration.Current.AccountPassword = dic["AccountPassword"];
            UserConfiguration.Current.AppUserName = dic["AppUserName"];
            UserConfiguration.Current.BatchRecordsCount = int.Parse(dic["BatchRecordsCount"]);
            UserConfiguration.Current.MaxRetries = int.Parse(dic["MaxRetries"]);
            UserConfiguration.Current.WCFRestServiceURL = dic["WCFRestServiceURL"];
            UserConfiguration.Current.HTTPServerPort = int.Parse(dic["HTTPServicePort"]);
            UserConfiguration.Current.DCIPort = int.Parse(dic["DCIPort"]);
            UserConfiguration.Current.ServiceRetriesDelayInMinutes = int.Parse(dic["ServiceRetriesDelayInMinutes"]);
            UserConfiguration.Current.ServiceRetriesDelayInSeconds = int.Parse(dic["ServiceRetriesDelayInSeconds"]);
            // DxServiceId is optional, and when it is absent the current value is kept.
            if (dic.ContainsKey("DxServiceId"))
                UserConfiguration.Current.DxServiceId = dic["DxServiceId"];
            UserConfiguration.Current.ChangeEndian = bool.Parse(dic["ChangeEndian"]);
            UserConfiguration.Current.DXServiceIdentifier = dic["DXServiceIdentifier"];

            // This starts as null, so a dictionary with neither DefaultProxy key clears the proxy
            // settings entirely.
            Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings oProxySettings = null;
            if (dic.ContainsKey("DefaultProxyEnabled") || dic.ContainsKey("DefaultProxyUseDefaultCredentials"))
            {
                oProxySettings = new Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings();
                oProxySettings.enabled = dic["DefaultProxyEnabled"];
                oProxySettings.useDefaultCredentials = dic["DefaultProxyUseDefaultCredentials"];
                if (dic.ContainsKey("BypassList"))
                    oProxySettings.BypassList = dic["BypassList"];

                if (dic.ContainsKey("ProxyUseSystemDefault") || dic.ContainsKey("ProxyByPassOnLocal") || dic.ContainsKey("ProxyAutoDetect") || dic.ContainsKey("ProxyProxyAddress") || dic.ContainsKey("ProxyScriptLocation"))
                {
                    oProxySettings.Proxy = new Elleza.IXRORIO.Core.DataContracts.Generic.Proxy();
                    oProxySettings.Proxy.usesystemdefault = dic["ProxyUseSystemDefault"];
                    oProxySettings.Proxy.bypassonlocal = dic["ProxyByPassOnLocal"];
                    oProxySettings.Proxy.autoDetect = dic["ProxyAutoDetect"];
                    oProxySettings.Proxy.proxyaddress = dic["ProxyProxyAddress"];
                    oProxySettings.Proxy.scriptLocation = dic["ProxyScriptLocation"];
                }

                // proxyOff is set to "true" only when both top-level values and the inner Proxy
                // are null, that is, when the keys were sent with null values and no inner proxy
                // key was sent.
                if (oProxySettings.enabled == null && oProxySettings.useDefaultCredentials == null && oProxySettings.Proxy == null)
                {
                    oProxySettings.proxyOff = "true";
                }
                else
                {
                    oProxySettings.proxyOff = null;
                }
            }

            UserConfiguration.Current.ProxySettings = oProxySettings;
            // Save runs before the proxy check, so the new values are stored whatever the check
            // does.
            UserConfiguration.Current.Save();
            DXService.WCF.ServerConfiguration.CProxySettingsService oProxyPingService = new DXService.WCF.ServerConfiguration.CProxySettingsService();
            oProxyPingService.IsProxySettingValid();
        }

        public string ComPort_SendData(bool IsHexMode, string DataToSend)
        {
            // The port must already have been opened through ComPort_OpenPort, because this method
            // never opens it.
            if (!m_comPort.IsOpen)
            {
                throw new Exception("Could not open the COM port.  Most likely it is already in use, has been removed, or is unavailable.");
            }

            string r;

            // Text mode writes the string using the port's Encoding, which is ASCII by default for
            // SerialPort.
            if (IsHexMode == false)
            {
                //Send the user's text straight out the port
                m_comPort.Write(DataToSend);
            }
            else
            {
                //Convert the user's string of hex digits (ex: B4 CA) to a byte array
                try
                {
                    // A FormatException from the conversion becomes a generic Exception that
                    // quotes the input. Other exception types pass through unchanged.
                    byte[] oBuffer = CCommonUtil.HexStringToByteArray(DataToSend);
                    //Send the binary data out the port
                    m_comPort.Write(oBuffer, 0, oBuffer.Length);
                }
                catch (FormatException)
                {
                    throw new Exception("Not properly formatted hex string: " + DataToSend);
                }
            }

            // The one-second wait is the only time given for the device to answer. Bytes that
            // arrive after the loop first finds an empty buffer are left for the next call.
            r = "";

            // Sleep for 1 second before trying to read
            System.Threading.Thread.Sleep(1000);

            //Read all the data in the buffer
            while (m_comPort.BytesToRead > 0)
            {
                // Each pass reads whatever is buffered at that moment. Read may return fewer bytes
                // than requested, so only d bytes are decoded, and ASCII decoding turns any byte
                // above 127 into '?'.
                int len = m_comPort.BytesToRead;

                byte[] byteBuf = new byte[len];
                int d = m_comPort.Read(byteBuf, 0, len);

                r += Encoding.ASCII.GetString(byteBuf, 0, d);
            }

            return r;
        }



        private DataSet BuildExpressionsDataSet(string p_strDataSetName, string p_strXsdFilePath, List<CExpressionWDC> p_oExpressions)
        {
            // The DataSet name becomes the root element name when the DataSet is written as XML.
            DataSet dsExp = new DataSet(p_strDataSetName);

            string strXmlPath = Assembly.GetExecutingAssembly().Location;
            strXmlPath = strXmlPath.Substring(0, strXmlPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + p_strXsdFilePath;
            // Without the XSD the DataSet has no tables, so no rows are added and an empty DataSet
            // is returned.
            if (File.Exists(strXmlPath))
            {
                dsExp.ReadXmlSchema(strXmlPath);
            }

            // A null list gives a DataSet that holds only the schema. The column names below must
            // exist in the XSD, or the row assignments throw.
            if (p_oExpressions != null && dsExp.Tables.Count == 1)
            {
                foreach (var oExpression in p_oExpressions)
                {
                    DataRow oRow = dsExp.Tables[0].NewRow();
                    // Nulls become empty strings, and some names differ between the object and the
                    // file: Formula is stored as ExpressionValue and TrueReturn as WhenTrueSend.
                    oRow[@"ExpressionName"] = oExpression.ExpressionName?.Trim() ?? string.Empty;
                    oRow[@"MessagingTemplateAliasName"] = oExpression.MessagingTemplateAliasName?.Trim() ?? string.Empty;
                    oRow[@"ExpressionValue"] = oExpression.Formula?.Trim() ?? string.Empty;
                    oRow[@"WhenTrueSend"] = oExpression.TrueReturn?.Trim() ?? string.Empty;
                    oRow[@"TrueTarget"] = oExpression.TrueTarget?.Trim() ?? string.Empty;
                    oRow[@"GroupName"] = oExpression.GroupName?.Trim() ?? string.Empty;
                    oRow[@"ParentGroupName"] = oExpression.ParentGroupName?.Trim() ?? string.Empty;
                    oRow[@"Summary"] = oExpression.Summary?.Trim() ?? string.Empty;
                    dsExp.Tables[0].Rows.Add(oRow);
                }
            }
            return dsExp;
        }


        public void AddTrustedCertificates(List<X509Certificate2> p_lstNewTrustedCerts)
        {
            // A null or empty list returns at once without touching the database.
            if (p_lstNewTrustedCerts == null || p_lstNewTrustedCerts.Count < 1)
                return;

            SecurityDB oSecurityDB = new SecurityDB();
            List<DXData.CertificateStore> lstDb = oSecurityDB.GetCertificateStore();
            List<X509Certificate2> lstExisting = new List<X509Certificate2>();

            // A stored entry whose bytes do not load as a certificate is left out of the duplicate
            // check, but its id still counts toward the maximum below.
            foreach (DXData.CertificateStore dbCert in lstDb)
            {
                try
                {
                    X509Certificate2 existingCert = new X509Certificate2(dbCert.certificate);
                    if (existingCert != null)
                        lstExisting.Add(existingCert);
                }
                catch
                {
                    //NOT A VALID CERT
                }
            }

            //find max
            int intCertificateStoreid = (lstDb != null && lstDb.Count > 0) ? lstDb.Max(x => x.certificateStoreId) : 0;

            // New ids continue from the largest stored certificateStoreId. With stored ids 3 and 7
            // and two new certificates, the new ones get 8 and 9, and an empty store starts at 1.
            List<DXData.CertificateStore> lstNewCertificateStore = new List<DXData.CertificateStore>();
            foreach (X509Certificate2 oCert in p_lstNewTrustedCerts)
            {
                // A certificate is skipped when it is null or when a stored certificate has the
                // same thumbprint. Export with X509ContentType.Cert stores only the public
                // certificate bytes, with Trusted status.
                if (oCert != null && lstExisting.Where(x => x.Thumbprint == oCert.Thumbprint).FirstOrDefault() == null)
                {
                    intCertificateStoreid++;
                    lstNewCertificateStore.Add(new DXData.CertificateStore() { certificateStoreId = intCertificateStoreid, certificate = oCert.Export(X509ContentType.Cert), certificateStatusId = (int)IXRORIO.Core.CertificateStatus.Trusted });
                }
            }

            // AddCertificatesToStore is called once with all the new entries, and not at all when
            // every certificate was already present.
            if (lstNewCertificateStore != null && lstNewCertificateStore.Count > 0)
                oSecurityDB.AddCertificatesToStore(lstNewCertificateStore);

        }
    }
}
