/*
 * Manages a connection to a FANUC CNC controller through a FOCAS wrapper over Ethernet and acts as
 * a data source. LoadConnectionSettings supplies host and port. Open creates the wrapper on first
 * use, connects, logs controller info after the first successful connect, and selects the series
 * addressing that matches the controller's reported series. Send parses a send string into a
 * FocasVariable and parameters, resolves a PMC address ID code through that series, and writes a
 * bit, a raw string or a macro variable. RequestValue answers constant variables directly and
 * reads the rest through the broker. Both paths open on demand and close afterwards unless
 * KeepOpen is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Elleza.DX.Common;
using Elleza.DX.Common.BusinessLogic;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Service.Communication.Focas
{
    public class CFocasManager : ACommObjectManager
    {
        #region private ushort CYCLING
        /// <summary>
        /// Returned as the text "1" by RequestValue for the CYCLING variable, with no read from the
        /// controller.
        /// </summary>
        private const ushort CYCLING = 1;
        #endregion

        #region private ushort IDLE
        /// <summary>
        /// Returned as the text "0" by RequestValue for the IDLE variable.
        /// </summary>
        private const ushort IDLE = 0;
        #endregion
        

        #region private CFocusWrapper m_focusWrapper;
        /// <summary>
        /// Created by the first Open and reused on later opens; Close disconnects it but keeps the
        /// instance, and only Dispose sets it back to null.
        /// </summary>
        private CFocusWrapper m_oWrapper;
        #endregion
        /// <summary>
        /// Assigned only in the three-argument constructor; getValue and logInfo call through it,
        /// so both depend on that constructor having been used.
        /// </summary>
        private FocasBroker m_broker;
       


        #region private string m_sHost;
        private string m_sHost = string.Empty;
        #endregion

        #region private ushort m_ushPort;
        private ushort m_ushPort;
        #endregion

        #region private List<string> m_lstPMCAddresses;

        private List<string> m_lstPMCAddresses = new List<string>();
        #endregion

        #region private bool m_bDisposed;
        private bool m_bDisposed = false;
        #endregion


        #region private CFanucSeriesAddressing m_series

        /// <summary>
        /// Set by setSeriesGroup after each successful connect. While it is null, getAddressIdCode
        /// returns short.MinValue, and Send then returns without writing any PMC variable.
        /// </summary>
        private CFanucSeriesAddressing m_series = null;
        #endregion

        #region private bool m_firstOpen
        /// <summary>
        /// Makes logInfo run only after the first successful connect, not on every reconnect.
        /// </summary>
        private bool m_firstOpen = true;
        #endregion

        #region public override Type EnumType
        /// <summary>
        /// Names the enum whose member names are the variable names this manager accepts.
        /// </summary>
        public override Type EnumType
        {
            get { return typeof(FocasVariable); }
        }
        #endregion

        public override VPLCCommunicationProvider CommunicationProvider
        {
            get { return VPLCCommunicationProvider.Focas; }
        }

        #region Constructors
		public CFocasManager()
        {
        }

        /// <summary>
        /// Builds the broker from the parent name and guid set by the base constructor, so this
        /// order of steps matters.
        /// </summary>
        public CFocasManager(string p_sCommandName, string p_sCommandGuid, int p_nConnectionTimeout)
            : base(p_sCommandName, p_sCommandGuid, p_nConnectionTimeout)
        {
            this.Role = VPLCCommunicationProviderRole.Source;
            m_broker = new FocasBroker(this.m_sParentName, this.m_sParentGuid);
        }
        #endregion

        /// <summary>
        /// Keys are matched case-insensitively and unknown keys are ignored. A later duplicate key
        /// overrides an earlier one. A port that does not parse as a ushort (for example "70000" or
        /// "abc") leaves the previous port unchanged.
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
                    ushort portValue = 0;
                    if (ushort.TryParse(str.Value, out portValue))
                    {
                        m_ushPort = portValue;
                    }
                }
            }
        }

        /// <param name="p_sSendString">Ex: FOCAS.DESIREDSPINDLESPEED</param>
        public override void Send(string p_sSendString)
        {
            // A null, empty or whitespace-only send string returns before any connection is
            // opened.
            if (String.IsNullOrEmpty(p_sSendString))
            {
                return;
            }
            if (p_sSendString.Trim().Length == 0)
            {
                return;
            }
            try
            {
                // Connecting comes before parsing, so a connection failure is logged by the
                // CConnectionException handler below even for a send string that would be
                // rejected.
                this.Open();

                string sVarPart = string.Empty;
                short shAddressIDCode = short.MinValue;
                short shStartAddress = short.MinValue;
                List<string> lstParameters = new List<string>();
                List<string> lstPMCAddresses = new List<string>();

                CVPLCVariable.GetVariableAndParameters(p_sSendString, ref sVarPart, lstParameters);
                // Removes the provider name followed by a dot, so the remainder can be compared
                // with FocasVariable member names.
                sVarPart = sVarPart.Replace(CommunicationProvider.ToString() + ".", String.Empty);

                FocasVariable enumFocas = FocasVariable.NONE;
                // The comparison ignores case and surrounding spaces, and the first matching
                // member wins.
                foreach (FocasVariable e in Enum.GetValues(typeof(FocasVariable)))
                {
                    if (sVarPart.ToLower().Trim().Equals(e.ToString().ToLower()))
                    {
                        enumFocas = e;
                        break;
                    }
                }

                if (enumFocas == FocasVariable.NONE)
                {

                    // This is not a CConnectionException, so it reaches the general handler, where
                    // CExceptionHandler decides whether it is rethrown.
                    throw new CParameterException(string.Format("The send string '{0}' is not supported. Ensure you are using a supported variable. ", p_sSendString));
                }

                if (enumFocas != FocasVariable.send_macro_variable)
                {
                    // Every variable except send_macro_variable expects the PMC address as its
                    // first parameter and a start address or bit number as its second. With
                    // parameters such as an address and "3", shStartAddress becomes 3 and is
                    // passed as the bit for on/off writes.
                    shAddressIDCode = getAddressIdCode(lstParameters);

                    // Returns silently, without logging, when the address has no ID code, fewer
                    // than two parameters were given, or the second parameter is not a short. The
                    // finally block still closes the connection.
                    if (shAddressIDCode == short.MinValue || lstParameters.Count < 2 || !short.TryParse(lstParameters[1], out shStartAddress))
                    {
                        return;
                    }

                    lstPMCAddresses.Add(lstParameters[0]);
                }

                switch (enumFocas)
                {
                    case FocasVariable.send_on_bit:
                        // The bit number travels in the last argument and the value 1 sets the
                        // bit; send_off_bit below writes 0 the same way.
                        sendToPMC(lstPMCAddresses, 1, FanucAddressDataType.Byte, shAddressIDCode, shStartAddress);
                        break;

                    case FocasVariable.send_off_bit:
                        sendToPMC(lstPMCAddresses, 0, FanucAddressDataType.Byte, shAddressIDCode, shStartAddress);
                        break;
                    case FocasVariable.send_macro_variable:
                        // The macro path uses the raw parameter list and skips the address lookup
                        // entirely.
                        writeMacroVariable(lstParameters);
                        break;
                    default:
                        // Other variables send the whole raw send string as byte data (the PMC
                        // data type the wrapper takes; bit writes go through Byte too), not a
                        // parsed value.
                        sendToPMC(lstPMCAddresses, p_sSendString, FanucAddressDataType.Byte, shAddressIDCode);
                        break;
                }
                return;
            }
            catch (CConnectionException ex)
            {
                // Connection failures are logged and swallowed, so the caller of Send never sees
                // them.
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                return;
            }
            catch (Exception ex)
            {
                if (CExceptionHandler.HandleException(ex, this.m_sParentName, this.m_sParentGuid))
                {
                    throw;
                }
                return;
            }
            finally
            {
                // Runs on every path out of the method, including the silent return for invalid
                // parameters.
                if (!KeepOpen)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Uses only the first entry of the list. It returns short.MinValue as a sentinel when no
        /// series is selected, when the list is empty, or when the series' code for that address
        /// does not parse as a short.
        /// </summary>
        private short getAddressIdCode(List<string> p_lstPMCAddresses)
        {
            short shCode = Int16.MinValue;


            if (m_series != null && p_lstPMCAddresses.Count > 0)
            {
                if (!Int16.TryParse(m_series.GetAddressIDCode(p_lstPMCAddresses[0]), out shCode))
                {
                    return Int16.MinValue;
                }
            }
            return shCode;
        }

        /// <summary>
        /// Matches the controller's SeriesStringForXML against every known series, ignoring case
        /// and surrounding spaces, and takes the first match. When nothing matches, m_series keeps
        /// the value from any earlier connect.
        /// </summary>
        private void setSeriesGroup()
        {
            CFocasCNCSystemInfo oSysInfo = m_oWrapper.GetCNCType();

            List<CFanucSeriesAddressing> arrSeries = CFanucAddressingUtil.GetAllSeries();

            foreach (CFanucSeriesAddressing series in arrSeries)
            {
                if (series.Series.ToUpper().Trim().Equals(oSysInfo.SeriesStringForXML.ToUpper().Trim()))
                {
                    m_series = series;

                    // A match can still come with an UNKNOWN CNC type; this only logs that a
                    // default series is being used.
                    if (oSysInfo.CNCType.Equals("UNKNOWN"))
                    {
                        DXLogger.Equipment("Equipment Series is unknown. Default value is being used.", this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Both overloads log wrapper exceptions and swallow them, so a failed PMC write never
        /// reaches Send's error handling or the caller.
        /// </summary>
        private void sendToPMC(List<string> p_lstPMCAddresses, string p_sSend, FanucAddressDataType p_enumAddressDataType, short p_shSeriesAddressIDCode)
        {
            try
            {
                m_oWrapper.WriteToPMC(p_sSend, p_lstPMCAddresses, p_enumAddressDataType, p_shSeriesAddressIDCode);
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
            }
        }

        private void sendToPMC(List<string> p_lstPMCAddresses, byte p_buf, FanucAddressDataType p_enumAddressDataType, short p_shSeriesAddressIDCode, short p_shBit)
        {
            try
            {
                m_oWrapper.WriteToPMC(p_buf, p_lstPMCAddresses, p_enumAddressDataType, p_shSeriesAddressIDCode, p_shBit);
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
            }
        }

        /// <summary>
        /// Expects three numeric parameters, collected into lst. The first and third are cast to
        /// short, so an int outside -32768..32767 wraps instead of failing.
        /// </summary>
        private string writeMacroVariable(List<string> p_lstParameters)
        {
            List<int> lst = new List<int>();

            SFocasHelper.ValidateParametersAreNumbers(p_lstParameters, lst, 3, FocasVariable.send_macro_variable.ToString());

            return m_oWrapper.WriteMacroVariable((short)lst[0], lst[1], (short)lst[2]);
        }

        /// <summary>
        /// The state becomes Closed in the finally block even when Disconnect throws. Disconnect
        /// runs only while the state is not already Closed, so repeated calls do no extra work.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (ConnectionState != VPLCCommunicationState.Closed)
                {
                    if (m_oWrapper != null)
                    {
                        try
                        {
                            m_oWrapper.Disconnect();
                        }
                        catch (Exception ex)
                        {
                            DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                if (CExceptionHandler.HandleException(ex, this.m_sParentName, this.m_sParentGuid))
                {
                    throw;
                }
                return;
            }
            finally
            {
                this.ConnectionState = VPLCCommunicationState.Closed;
            }
        }

        /// <summary>
        /// Constant variables and send variables are answered without opening a connection; only
        /// the default branch goes to the controller.
        /// </summary>
        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
            List<string> parameterLst = new List<string>();
            // check everything is OK
            FocasVariable enumFocas = FocasVariable.NONE;
            foreach (FocasVariable e in Enum.GetValues(typeof(FocasVariable)))
            {
                if (variable.VariableName.ToLower().Trim().Equals(e.ToString().ToLower()))
                {
                    enumFocas = e;
                    break;
                }
            }

            if (enumFocas == FocasVariable.NONE)
            {
                // An unknown name throws before any connection is attempted, and nothing here
                // catches it.
                throw new Exception("Focus Function not supported: " + variable.GetFormattedVariable());
            }

            switch (enumFocas)
            {
                case FocasVariable.IDLE:
                    return IDLE.ToString();
                case FocasVariable.CYCLING:
                    return CYCLING.ToString();
                // The mode constants are the aut codes mode_selection reads (CFocusWrapper.GetMappedControllerMode).
                case FocasVariable.MDI:
                    return "0";
                case FocasVariable.MEM:
                    return "1";
                case FocasVariable.EDIT:
                    return "3";
                case FocasVariable.JOG:
                    return "5";
                // The coolant and corner bit variables also return fixed texts and read nothing
                // from the controller.
                case FocasVariable.CoolantBitOff:
                    return "0";
                case FocasVariable.CoolantBitOn:
                    return "1";
                case FocasVariable.CornerRetractBitOn:
                    return "3";
                case FocasVariable.CornerTurnBitOn:
                    return "5";
                case FocasVariable.send_off_bit:
                case FocasVariable.send_on_bit:
                case FocasVariable.send_macro_variable:
                    // Send variables return their send format text, so they can be evaluated
                    // without side effects.
                    return variable.GetSendFormat();
                default:
                    return this.getValue(enumFocas, variable);
            }
        }
        /// <summary>
        /// Returns an empty string whenever an error is handled instead of rethrown, so callers
        /// must treat an empty string as "no value".
        /// </summary>
        private string getValue(FocasVariable p_enumFocas, CVPLCVariable p_oVariable)
        {
            string strValue = string.Empty;

            try
            {
                this.Open();

                // connected_time is the connected-time duration kept by the base class, not a value
                // read from the controller.
                if (p_enumFocas == FocasVariable.connected_time)
                {
                    strValue = base.GetConnectedTimeDuration();
                }
                else
                {
                    strValue = m_broker.GetValue(p_enumFocas, p_oVariable, p_oVariable.Parameters, m_oWrapper);
                }
                return strValue;
            }
            catch (CConnectionException ex)
            {
                // Adds the parent name to the message before logging, then closes so the next
                // request reconnects from scratch.
                ex = new CConnectionException(string.Format("'{0}' - {1}", m_sParentName, ex.Message));
                DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                this.Close();
                return strValue;
            }
            catch (Exception ex)
            {
                // When the handler asks for a rethrow, the connection is closed before throwing.
                // Otherwise the error is only logged and an empty string is returned.
                bool bRethrow = CExceptionHandler.HandleException(ex, this.m_sParentName, this.m_sParentGuid);
                if (!bRethrow)
                {
                    DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                }
                else
                {
                    this.Close();
                    if (bRethrow)
                    {
                        throw;
                    }
                }
                return strValue;
            }
            finally
            {
                // This can call Close a second time after a catch block closed it; the state check
                // in Close makes that call only reset the state.
                if (!KeepOpen)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Does nothing while already Opened. When ConnectEthernet returns false, it sets
        /// ConnectionFail but leaves the state unchanged and does not throw, so the broker call
        /// that follows in getValue runs without a connection.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (this.ConnectionState != VPLCCommunicationState.Opened)
                {
                    if (m_oWrapper == null)
                    {
                        m_oWrapper = new CFocusWrapper();
                    }
                    if (m_oWrapper.ConnectEthernet(this.m_sHost, this.m_ushPort, m_nTaskPace, this.ConnectionTimeout))
                    {
                        this.ConnectionState = VPLCCommunicationState.Opened;
                        if (m_firstOpen)
                        {
                            this.logInfo();
                            m_firstOpen = false;
                        }
                        // The series is refreshed on each reconnect, in case the controller at
                        // this host has changed.
                        this.setSeriesGroup();
                    }
                    else
                    {
                        ConnectionFail = true;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ConnectionFail = true;
                this.ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ex, this.m_sParentName, this.m_sParentGuid);
                throw new CConnectionException(string.Format("Could not connect to Focas socket: {0}", ex.Message));
            }
        }

        /// <summary>
        /// The flag makes repeated calls do nothing. The managed path stops the manager, releases
        /// events and closes, swallowing every error. The wrapper is then disconnected and dropped
        /// on both paths.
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
                    // execute that we have stopped...just in case
                    this.Stop();
                    this.releaseEvents();
                    this.Close();
                }
                catch { }
            }
            // The wrapper is disconnected even when called from a finalizer: Disconnect frees the
            // library handle.
            if (m_oWrapper != null)
            {
                try
                {
                    try
                    {
                        m_oWrapper.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Equipment(ex, this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
                }
                m_oWrapper = null;
            }
            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        /// <summary>
        /// Reads title, system and path info through the broker in that order. If any read fails,
        /// the log entry holds the error plus whatever lines were collected before it.
        /// </summary>
        private void logInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("COMMAND MANAGER: Focas info:");
            try
            {
                CVPLCVariable variable; 
                
                string value = string.Empty;

                variable = new CVPLCVariable() { VariableName = FocasVariable.title_info.ToString() };
                value = m_broker.GetValue(FocasVariable.title_info, variable, variable.Parameters, m_oWrapper);
                sb.AppendLine("   Machine info: " + value);

                variable = new CVPLCVariable() { VariableName = FocasVariable.sys_info.ToString() };
                value = m_broker.GetValue(FocasVariable.sys_info, variable, variable.Parameters, m_oWrapper);
                sb.AppendLine("   System info: " + value);

                variable = new CVPLCVariable() { VariableName = FocasVariable.max_paths.ToString() };
                value = m_broker.GetValue(FocasVariable.max_paths, variable, variable.Parameters, m_oWrapper);
                sb.AppendLine("   Path info: " + value);
            }
            catch (Exception ex)
            {
                DXLogger.Equipment("Error attempting to get log info " + ex.Message + ". Retrieved " + sb.ToString(),
                    m_sParentName, LogHelper.EquipmentAppenderType.Info, "", "");
                return;
            }
            DXLogger.Equipment(sb.ToString(),
                    m_sParentName, LogHelper.EquipmentAppenderType.Info, "", "");
        }
	}
}
