/*
 * Polls an SRC device over a TCP socket and sends output commands to it. Connection settings
 * supply the host and port. Open connects on demand, and each poll or send reopens the connection
 * when needed and closes it afterwards unless KeepOpen is set. Run loops at the task pace:
 * RequestDataFromTCPPort writes a request, collects a CRLF-terminated reply and has SRCCommon
 * parse it into m_valueCollection, then RequestValue runs for each locked variable and change
 * events are raised. Send turns a variable plus parameter into a short command written by
 * SendDataToTCPSocket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXService.Communication.SRC;

namespace Elleza.DX.Service.Communication.SRC
{
    public class SRCTCPManager : ACommObjectManager
    {
        /// <summary>
        /// Single-letter codes that RequestValue returns for the matching SRCVariable members in
        /// place of a value read from the device.
        /// </summary>
        const string HIGH = "H";
        const string LOW = "L";
        const string ALTERNATING = "A";
        const string LATCHHIGH = "M";
        const string LATCHLOW = "E";

        #region Private members
        private bool m_disposed;
        ushort m_port = 0;
        NetworkStream m_stream;
        TcpClient m_tcpClient;
        string m_host = string.Empty;
        /// <summary>
        /// Holds the values parsed from the latest poll reply. It is created on the first poll and
        /// cleared at the start of each later one, so it only reflects the most recent reply.
        /// </summary>
        Dictionary<string, string> m_valueCollection;
        /// <summary>
        /// Stays null until a reply containing "AI01" triggers the one-time database lookup in
        /// RequestDataFromTCPPort, and remains null if no matching setting is found.
        /// </summary>
        EquipmentCommunicationSetting setting;
        /// <summary>
        /// The constructor's TryParse always overwrites this, so a non-numeric id ends up as 0
        /// rather than int.MinValue.
        /// </summary>
        readonly int m_equipmentID = int.MinValue;
        /// <summary>
        /// A non-null value marks that the settings lookup has already been attempted, so the
        /// database is queried at most once per instance.
        /// </summary>
        CommunicationDB m_communicationDB;
        #endregion

        public override Type EnumType => typeof(SRCVariable);

        public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.SRC;

        /// <summary>
        /// Initializes a new instance of the <see cref="SRCTCPManager"/> class.
        /// </summary>
        /// <param name="p_sCommandName">The p_s command name.</param>
        /// <param name="p_sCommandGuid">The p_s command unique.</param>
        /// <param name="equipmentID"></param>
        public SRCTCPManager(string p_sCommandName, string p_sCommandGuid, string equipmentID) : base(p_sCommandName, p_sCommandGuid, 0)
        {
            Role = VPLCCommunicationProviderRole.Source;
            // With no id supplied, the equipment is found by a case-insensitive match of its name
            // against the command name. If nothing matches, "0" is used.
            if (string.IsNullOrEmpty(equipmentID))
            {
                var eqItem = new Elleza.IXRORIO.Service.DXService.RESTClient.SQLiteSync().GetAllEquipmentsFromTenantDB();
                var eq = eqItem.Find(t => t.EquipmentName.ToLower() == p_sCommandName.ToLower());
                equipmentID = eq != null ? eq.EquipmentId.ToString() : "0";
            }
            int.TryParse(equipmentID, out m_equipmentID);
        }

        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            // Keys are matched case-insensitively. If a key repeats, the last value wins. A port
            // that does not parse as a ushort is ignored, so m_port keeps 0 or the previously
            // loaded value.
            foreach (var item in p_lstSettingsDict)
            {
                if (item.Key.ToLower().Equals("host"))
                {
                    m_host = item.Value;
                }
                else
                {
                    if (item.Key.ToLower().Equals("port") && ushort.TryParse(item.Value, out var nPort))
                    {
                        m_port = nPort;
                    }
                }
            }
        }

        public override void Open()
        {
            if (ConnectionState == VPLCCommunicationState.Opened)
            {
                return;
            }

            try
            {
                // Leftover stream and client objects from an earlier broken connection are closed
                // before a new one is made, so only one socket is held at a time.
                if (m_stream != null)
                {
                    m_stream.Close();
                    m_stream = null;
                }

                if (m_tcpClient != null)
                {
                    m_tcpClient.Close();
                    m_tcpClient = null;
                }

                // The TcpClient constructor connects synchronously. If it fails, the catch blocks
                // only log the error and ConnectionState stays unchanged, so callers must check it
                // after calling Open.
                m_tcpClient = new TcpClient(m_host, m_port);
                m_stream = m_tcpClient.GetStream();
                ConnectionState = VPLCCommunicationState.Opened;
            }
            catch (SocketException ex)
            {
                DXLogger.Equipment($" Could not connect to SRC TCP socket: {ex.Message} ", m_sParentName,
                    LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
            }
            catch (Exception ex)
            {
                DXLogger.Equipment($" Could not connect to SRC TCP socket: {ex.Message} ", m_sParentName,
                    LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
            }
        }

        public override void Close()
        {
            if (ConnectionState == VPLCCommunicationState.Closed)
                return;
            try
            {
                if (m_stream != null)
                {
                    m_stream.Close();
                    m_stream = null;
                }

                if (m_tcpClient != null)
                {
                    m_tcpClient.Close();
                    m_tcpClient = null;
                }
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
            }

            // The state is set to Closed even when closing the stream or client threw.
            ConnectionState = VPLCCommunicationState.Closed;
        }

        public override void Run()
        {
            // Only the Source role polls. With no locked variables the started event is pulsed so
            // a waiting starter is released, and the thread ends at once.
            if (Role != VPLCCommunicationProviderRole.Source) return;
            try
            {
                if (m_lstLockedData.Count == 0)
                {
                    m_hThreadStarted.Set();
                    m_hThreadStarted.Reset();
                    return;
                }

                var events = new WaitHandle[] { m_hStop };

                ConnectionFail = false;

                while (true)
                {
                    var _this = (ICommObjectManager)this;
                    var bOpenState = KeepOpen;
                    // KeepOpen is forced to true for the poll so that the finally block in
                    // RequestDataFromTCPPort does not close the socket mid-cycle. The caller's
                    // setting is restored further down.
                    KeepOpen = true;
                    lock (m_oChangedVariables.Variables)
                    {
                        m_oChangedVariables.Variables.Clear();
                    }

                    m_bPollSuccessful = false;
                    ConnectionFail = false;

                    // Values are only refreshed, the connected time updated and change events
                    // raised when a reply was received and parsed. Otherwise the cycle goes to
                    // SetConnectedTimeDuration instead.
                    if (RequestDataFromTCPPort())
                    {
                        foreach (var lockedData in m_lstLockedData)
                        {
                            lock (m_lstLockedData)
                            {
                                // Each RequestValue call reads from m_valueCollection as filled by
                                // the poll above, so the poll must complete first.
                                lockedData.CurrentValue = _this.RequestValue(lockedData, m_nTaskPace);
                            }
                        }

                        if (!ConnectionFail)
                        {
                            base.UpdateLastConnectedTime();
                        }

                        ConnectionFail = false;

                        lock (m_oChangedVariables)
                        {
                            if ((m_oChangedVariables.Variables != null) && (m_oChangedVariables.Variables.Count > 0))
                            {
                                base.RaiseProviderVariableChangedEvent();
                            }
                        }

                        m_bPollSuccessful = true;
                    }

                    if (m_bPollSuccessful)
                    {
                        DXLogger.Equipment("Poll Successful for SRC TCP", m_sParentName, LogHelper.EquipmentAppenderType.Verbose, m_sParentGuid);
                    }
                    else
                    {
                        SetConnectedTimeDuration(m_lstLockedData);
                    }

                    // The original KeepOpen value is restored here. When it was false, the
                    // connection is closed between polls.
                    KeepOpen = bOpenState;
                    if (!KeepOpen)
                    {
                        Close();
                    }

                    m_hThreadStarted.Set();
                    // Waits one task pace or until m_hStop is signalled. Index 0 is the stop
                    // handle, which ends the loop.
                    var nEvtNr = WaitHandle.WaitAny(events, m_nTaskPace, false);
                    if (nEvtNr == 0)
                    {
                        return;
                    }

                    lock (m_lstLockedData)
                    {
                        // Part counts are cleared only after a full wait, just before the next
                        // poll.
                        SRCCommon.ClearPartCounts(m_lstLockedData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop and reports a Faulted state. Thread aborts are not
                // logged.
                OnStateChange(new CThreadStateChangeArgs(VPLCCommunicationState.Faulted));
                if (!(ex is ThreadAbortException))
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                }
            }
            finally
            {
                m_hThreadStarted.Reset();
            }
        }

        /// <summary>
        /// Returns true only when a reply starting with "X001:" and longer than 54 characters was
        /// received and parsed. Invalid replies set ConnectionFail, and connection exceptions are
        /// rethrown with the equipment name added.
        /// </summary>
        private bool RequestDataFromTCPPort()
        {
            var sMessage = "sendNow|";
            var buffer = System.Text.Encoding.ASCII.GetBytes(sMessage);
            try
            {
                Open();
                if (ConnectionState != VPLCCommunicationState.Opened)
                {
                    return false;
                }

                m_stream.Write(buffer, 0, buffer.Length);
                // The reply must fit in 1024 bytes. Each read appends at the current offset, so a
                // reply arriving in several chunks is joined into one buffer.
                var bufferRead = new byte[1024];
                m_stream.ReadTimeout = 2000;
                var nBytesAvailable = 0;
                var nSleepCount = 1;
                var bEOFMessageComplete = false;
                // Timing: an initial 500 ms wait, then up to 24 checks 100 ms apart while
                // nSleepCount runs from 1 to 25. That gives about 2.9 s before the loop gives up
                // with whatever bytes arrived.
                Thread.Sleep(500);
                do
                {
                    if (m_stream.CanRead && m_stream.DataAvailable)
                    {
                        nBytesAvailable += m_stream.Read(bufferRead, nBytesAvailable, bufferRead.Length - nBytesAvailable);
                    }

                    // A reply counts as complete once its last two bytes are CR (13) and LF (10).
                    // Fewer than two bytes cannot be checked.
                    if (nBytesAvailable > 1)
                    {
                        var nEOFSeparator = bufferRead[nBytesAvailable - 2];
                        var nEOFTerminator = bufferRead[nBytesAvailable - 1];
                        if (nEOFSeparator == 13 && nEOFTerminator == 10)
                        {
                            bEOFMessageComplete = true;
                        }
                    }
                    else if (nSleepCount == 10)
                    {
                        m_stream.Write(buffer, 0, buffer.Length);
                    }

                    if (!bEOFMessageComplete)
                    {
                        Thread.Sleep(100);
                        nSleepCount++;
                    }
                }

                while (!bEOFMessageComplete && (nSleepCount < 25));

                var messageToBeParsed = System.Text.Encoding.ASCII.GetString(bufferRead, 0, nBytesAvailable);
                // Created lazily so that a read before any poll has a collection; it is then
                // emptied so stale values from the previous reply do not survive a failed parse.
                if (m_valueCollection == null)
                {
                    m_valueCollection = new Dictionary<string, string>();
                }
                m_valueCollection.Clear();

                if (messageToBeParsed.StartsWith("X001:") && messageToBeParsed.Length > 54)
                {
                    // The SRC properties setting (extended input scaling) is loaded from the
                    // database only once per instance, and only after a reply containing "AI01"
                    // is seen. Until then, setting stays null when passed to the parser.
                    if ((messageToBeParsed.Contains("AI01")) && m_communicationDB == null)
                    {
                        m_communicationDB = new CommunicationDB();
                        var settings = m_communicationDB.GetEquipmentCommunicationSettings(Role.ToString(),
                            CommunicationProvider.ToString(), m_equipmentID);
                        if (settings != null && settings.Count > 0)
                        {
                            setting = settings.FirstOrDefault(x =>
                                x.settingName.ToUpperInvariant()
                                    .Equals(SRCTCPSettingNames.SRCProperties.ToString().ToUpperInvariant()));
                        }
                    }

                    // Parsing fills m_valueCollection, which GetVariableStatus later reads by keys
                    // built from the variable name and m_host.
                    SRCCommon.ParseResponseData(messageToBeParsed, m_host, m_valueCollection, setting);
                    return true;
                }

                DXLogger.Equipment($"Invalid Data [{messageToBeParsed.Trim()}] Received from TCP Port", m_sParentName,
                    LogHelper.EquipmentAppenderType.Verbose, m_sParentGuid);
                ConnectionFail = true;
            }
            catch (CConnectionException ex)
            {
                var ex1 = new CConnectionException($"'{m_sParentName}' - {ex.Message}");
                DXLogger.Equipment(ex1, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                throw ex1;
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
            }
            finally
            {
                // Closes the socket after each poll unless KeepOpen is set. Run sets KeepOpen to
                // true during its own polls.
                if (!KeepOpen)
                {
                    Close();
                }
            }

            return false;
        }

        public override string RequestValue(CVPLCVariable p_oVariable, int p_nTimeout)
        {
            // Minus one serves as the "no match" marker. The variable name is trimmed and compared
            // case-insensitively with the enum member names, and the first match is taken.
            var variable = (SRCVariable)(-1);
            foreach (var enumTemp in Enum.GetValues(typeof(SRCVariable)).Cast<SRCVariable>().Where(enumTemp => p_oVariable.VariableName.ToLower().Trim().Equals(enumTemp.ToString().ToLower())))
            {
                variable = enumTemp;
                break;
            }

            if (variable == (SRCVariable)(-1))
            {
                throw new Exception("SRC Function not supported: " + p_oVariable.GetFormattedVariable());
            }

            // For the five state members a letter code is returned. For CY and PY members the
            // variable's send format is returned. Otherwise the base class connectivity check is
            // tried, and only if that is also empty is the polled value looked up.
            var query = string.Empty;

            switch (variable)
            {
                case SRCVariable.HIGH:
                    {
                        query = HIGH;
                        break;
                    }
                case SRCVariable.LOW:
                    {
                        query = LOW;
                        break;
                    }
                case SRCVariable.ALTERNATING:
                    {
                        query = ALTERNATING;
                        break;
                    }
                case SRCVariable.LATCHHIGH:
                    {
                        query = LATCHHIGH;
                        break;
                    }
                case SRCVariable.LATCHLOW:
                    {
                        query = LATCHLOW;
                        break;
                    }
                case SRCVariable.CY001:
                case SRCVariable.CY002:
                case SRCVariable.CY003:
                case SRCVariable.CY004:
                case SRCVariable.CY005:
                case SRCVariable.CY006:
                case SRCVariable.PY001:
                case SRCVariable.PY002:
                case SRCVariable.PY003:
                case SRCVariable.PY004:
                case SRCVariable.PY005:
                case SRCVariable.PY006:
                    {
                        query = p_oVariable.GetSendFormat();
                        break;
                    }
            }

            if (string.IsNullOrEmpty(query))
            {
                query = base.CheckConnectivityVariables(p_oVariable);
            }

            if (!string.IsNullOrEmpty(query))
            {
                return query;
            }

            // Reached only when neither the switch nor the connectivity check produced a string.
            // The result comes from the last poll.
            return GetVariableStatus(variable);
        }

        private string GetVariableStatus(SRCVariable srcVariable)
        {
            // The key is the enum name followed by the host, e.g. LOW with host "plc1" gives
            // "LOWplc1". A missing key yields an empty string.
            var value = GetItemValueFromCollection(srcVariable + m_host);
            return value;
        }

        public override void Send(string p_sSendString)
        {
            if (string.IsNullOrEmpty(p_sSendString))
                return;
            if (p_sSendString.Trim().Length == 0)
                return;
            var sVariable = string.Empty;
            var arrayparameters = new List<string>();
            CVPLCVariable.GetVariableAndParameters(p_sSendString, ref sVariable, arrayparameters);
            // A provider prefix such as "SRC." is removed so that the bare name can be matched
            // against the SRCVariable names.
            sVariable = sVariable.Replace(CommunicationProvider + ".", string.Empty);

            var srcVariable = (SRCVariable)(-1);
            foreach (var enumType in Enum.GetValues(typeof(SRCVariable)).Cast<SRCVariable>().Where(enumType => sVariable.ToLower().Trim().Equals(enumType.ToString().ToLower())))
            {
                srcVariable = enumType;
                break;
            }

            // Every send waits 500 ms before writing, whether or not the variable is recognised.
            Thread.Sleep(500);

            // An unrecognised variable is written to the socket as the full original string. None
            // of the switch cases below match it, so nothing more is sent.
            if (srcVariable == (SRCVariable)(-1))
            {
                if (!string.IsNullOrEmpty(p_sSendString))
                {
                    SendDataToTCPSocket(p_sSendString);
                }
                else
                {
                    throw new CParameterException($"The send string '{p_sSendString}' is not supported. Enusre you are using a supported variable. ");
                }
            }

            switch (srcVariable)
            {
                case SRCVariable.CY001:
                case SRCVariable.CY002:
                case SRCVariable.CY003:
                case SRCVariable.CY004:
                case SRCVariable.CY005:
                case SRCVariable.CY006:
                    {
                        if (arrayparameters.Count <= 0)
                        {
                            throw new CParameterException("Variable for continuous signal does not contains the state parameter");
                        }

                        var arrayparam = arrayparameters[0];
                        // Any parameter containing "h" (case-insensitive) sends the high state.
                        // Everything else sends the low state, e.g. "CY001:L|".
                        SendDataToTCPSocket(arrayparam.ToLower().Contains("h") ? srcVariable + ":H|" : srcVariable + ":L|");
                        break;
                    }
                case SRCVariable.PY001:
                case SRCVariable.PY002:
                case SRCVariable.PY003:
                case SRCVariable.PY004:
                case SRCVariable.PY005:
                case SRCVariable.PY006:
                    {
                        if (arrayparameters.Count <= 0)
                            throw new CParameterException("Variable for Pulse signal contains invalid Value");
                        // A pulse value must parse as an int and be at most 4 characters long. The
                        // sign is dropped and the result is zero-padded to 4 digits, e.g. "-12"
                        // becomes "0012" and is sent as "PY001:0012|".
                        if ((int.TryParse(arrayparameters[0], out int parseResult) &
                            (arrayparameters[0].Length < 5)))
                        {
                            arrayparameters[0] = Math.Abs(parseResult).ToString().PadLeft(4, '0');
                            SendDataToTCPSocket(srcVariable + ":" + arrayparameters[0] + "|");
                        }
                        else
                            throw new CParameterException("Variable for Pulse signal contains invalid Value");
                        break;
                    }
            }
        }

        /// <summary>
        /// Empty or whitespace-only data is dropped silently. Otherwise the data is written as one
        /// line after Open, and nothing is written if the connection could not be opened.
        /// </summary>
        private void SendDataToTCPSocket(string data)
        {
            if (string.IsNullOrEmpty(data))
                return;
            if (data.Trim().Length == 0)
                return;

            try
            {
                Open();
                if (ConnectionState == VPLCCommunicationState.Opened)
                {
                    // The writer is created with leaveOpen set to true, so disposing it flushes
                    // without closing m_stream. UTF8Encoding(false) keeps a byte order mark out of
                    // the data. WriteLine appends the platform newline after the command, e.g.
                    // "PY001:0012|" followed by the line break.
                    using (var stream = new System.IO.StreamWriter(m_stream, new System.Text.UTF8Encoding(false), 1024, true))
                    {
                        stream.WriteLine(data);
                        stream.Flush();
                    }
                }
            }
            catch (CConnectionException ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
            }
            catch (Exception ex)
            {
                // Connection errors are only logged. Other exceptions are rethrown when
                // CExceptionHandler reports that they should propagate.
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                {
                    throw;
                }
            }
            finally
            {
                // As with polls, the socket is closed after the send unless KeepOpen is set.
                if (!KeepOpen)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Returns an empty string for unknown keys instead of throwing. It relies on
        /// m_valueCollection having been created by a poll.
        /// </summary>
        public string GetItemValueFromCollection(string key)
        {
            if (!m_valueCollection.ContainsKey(key))
            {
                return "";
            }

            return m_valueCollection[key];
        }

        /// <summary>
        /// Repeat calls do nothing because of m_disposed. When disposing, the socket is closed
        /// first, then the base worker is stopped, its events are released and the state is marked
        /// Closed. Close is still called if that sequence throws.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_disposed)
                return;

            if (p_bDisposing)
            {
                try
                {
                    m_stream?.Close();
                    m_stream = null;
                    m_tcpClient?.Close();
                    m_tcpClient = null;
                }
                catch (Exception ex)
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                }

                try
                {
                    base.Stop();
                    releaseEvents();
                    Close();
                }
                catch (Exception ex)
                {
                    Close();
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                }
            }

            m_disposed = true;
            base.Dispose(p_bDisposing);
        }
    }
}
