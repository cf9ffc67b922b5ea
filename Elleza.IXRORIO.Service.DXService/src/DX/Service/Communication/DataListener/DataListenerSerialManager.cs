/*
 * Receives text from a device on a serial port and publishes it into locked variables bound to the
 * data listener named by the "name" setting. LoadConnectionSettings fills the port and framing
 * fields and must run before Open, which copies them onto one SerialPort and subscribes
 * ReceiveData to its DataReceived event. Run calls Open on every task pace until m_hStop is
 * signaled, so a closed port is reopened. ReceiveData frames each chunk using the append and
 * termination strings and carries partial data between calls in m_queuedData. It hands finished
 * values to AssignValueToVariable, which updates the matching variables and raises the change
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Common;

namespace Elleza.DX.Service.Communication.DataListener
{
    /// <summary>
    /// Communication manager for RS-232 Serial communication type
    /// </summary>
    public class DataListenerSerialManager : ACommObjectManager
    {
        /// <summary>
        /// Port defaults are 9600 baud, 8 data bits, no parity, no flow control and two stop bits.
        /// They stay in effect unless LoadConnectionSettings finds a matching key whose value
        /// parses.
        /// </summary>
        private int m_baudRate = 9600;
        private string m_appendString;
        private int m_dataBits = 8;
        private string m_flowControl = "None";
        private bool m_isHexMode;
        private bool m_lsDtr;
        private bool m_lsRts;
        private string m_name;
        private string m_parity = "None";

        /// <summary>
        /// A single SerialPort instance is reused for every Open and Close cycle, so the settings
        /// applied in Open replace the previous ones on the same object.
        /// </summary>
        private readonly SerialPort m_comPort = new SerialPort();
        private string m_portName;
        /// <summary>
        /// Holds the stripped text of chunks that end with the append string. It is released when a
        /// chunk ending with the termination string completes the value, or, when no termination
        /// string is set, at the end of the same ReceiveData call.
        /// </summary>
        private string m_queuedData = "";
        private bool m_disposed;
        private string m_stopBits = "Two";
        private string m_terminationString;
        /// <summary>
        /// Stays 0 unless a "timeout" setting parses as an unsigned 16-bit number; Open copies it
        /// into the port's ReadTimeout.
        /// </summary>
        private ushort m_timeout;

        /// <summary>
        /// Definition of supported variables for this manager for Port status read
        /// </summary>

        public override Type EnumType
        {
            get
            {
                return typeof(DataListenerVariable);
            }
        }
        /// <summary>
        /// Communication provider type
        /// </summary>
        public override VPLCCommunicationProvider CommunicationProvider
        {
            get
            {
                return VPLCCommunicationProvider.ListenerSerial;
            }
        }

        /// <summary>
        /// Creates a serial communication manager on server mode
        /// </summary>
        /// <param name="p_sCommandName">Associated command's name</param>
        /// <param name="p_sCommandGuid">Associated command's GUID</param>
        public DataListenerSerialManager(string p_sCommandName, string p_sCommandGuid)
            : base(p_sCommandName, p_sCommandGuid)
        {
            // Run only opens the port and polls when Role is Source, so this assignment is what
            // makes the listener do any work.
            Role = VPLCCommunicationProviderRole.Source;
            KeepOpen = true;
        }

        /// <summary>
        /// Loads connection settings from settings dictionary list
        /// </summary>
        /// <param name="p_lstSettingsDict">Settings dictionary list</param>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            // Keys are lowercased before comparison, so "PortName" and "portname" both match.
            // Unknown keys are ignored, and a repeated key overwrites the earlier value.
            foreach (var setting in p_lstSettingsDict)
            {
                if (setting.Key.ToLower().Equals("portname"))
                {
                    m_portName = setting.Value;
                }
                else
                    if (setting.Key.ToLower().Equals("baudrate"))
                {
                    int value;

                    // A value that does not parse leaves the field at its default or previously
                    // loaded value instead of failing.
                    if (Int32.TryParse(setting.Value, out value))
                        {
                            m_baudRate = value;
                    }
                }
                else
                        if (setting.Key.ToLower().Equals("parity"))
                {
                    m_parity = setting.Value;
                }
                else
                            if (setting.Key.ToLower().Equals("databits"))
                {
                    int value;
                    if (Int32.TryParse(setting.Value, out value))
                                {
                        m_dataBits = value;
                    }
                }
                else
                                if (setting.Key.ToLower().Equals("stopbits"))
                {
                    // Stop bits, parity and flow control are stored as text and only parsed by
                    // Open, so a bad name surfaces there rather than here.
                    m_stopBits = setting.Value;
                }
                else
                                    if (setting.Key.ToLower().Equals("ls_dtr"))
                {
                    bool bDtr;


                    if (Boolean.TryParse(setting.Value, out bDtr))
                                        {
                        m_lsDtr = bDtr;
                    }
                }
                else
                                        if (setting.Key.ToLower().Equals("ls_rts"))
                {
                    bool bRts;

                    if (Boolean.TryParse(setting.Value, out bRts))
                                            {
                        m_lsRts = bRts;

                    }
                }
                else
                                            if (setting.Key.ToLower().Equals("flowcontrol"))
                {
                    m_flowControl = setting.Value;
                }
                else
                                                if (setting.Key.ToLower().Equals("name"))
                {
                    m_name = setting.Value;
                }
                else
                                                    if (setting.Key.ToLower().Equals("appendstring"))
                {
                    m_appendString = setting.Value;
                }
                else
                                                        if (setting.Key.ToLower().Equals("terminationstring"))
                {
                    m_terminationString = setting.Value;
                }
                else
                                                            if (setting.Key.ToLower().Equals("ishexmode"))
                {
                    // This flag uses Boolean.Parse rather than TryParse, so a value that is not
                    // boolean text throws FormatException out of this method.
                    m_isHexMode = Boolean.Parse(setting.Value);
                }
                else
                            if (setting.Key.ToLower().Equals("timeout"))
                {
                    ushort timeoutpar;

                    if (UInt16.TryParse(setting.Value, out timeoutpar))
                                                                {
                        m_timeout = timeoutpar;
                    }
                }
            }

            // Conversion runs after the loop, so it applies whether "ishexmode" came before or
            // after the append and termination strings.
            if (m_isHexMode)
            {
                m_appendString = CCommonUtil.HexStringToString(m_appendString);
                m_terminationString = CCommonUtil.HexStringToString(m_terminationString);
            }
        }

        /// <summary>
        /// Static, so the retry count for unauthorized-access failures is shared by every instance.
        /// It resets to 0 only after an Open succeeds.
        /// </summary>
        private static int g_counter = 0;

        /// <summary>
        /// Opens COM Port
        /// </summary>
        public override void Open()
        {
            // If the port is already open and marked Opened there is nothing to do; this is the
            // usual outcome of Run's repeated calls.
            if (ConnectionState == VPLCCommunicationState.Opened && m_comPort.IsOpen) return;

            // If the port is open but the state is not Opened, the port is closed and left closed
            // for this call. The next Run pass calls Open again and reopens it with the current
            // settings.
            if (m_comPort.IsOpen)
            {
                Close();
                return;
            }

            m_comPort.BaudRate = m_baudRate;
            m_comPort.DataBits = m_dataBits;
            // These parses and property assignments sit outside the try, so an unknown enum name
            // throws ArgumentException directly to the caller, without the CConnectionException
            // wrapping below. Names must match members of StopBits, Parity and Handshake, such as
            // "Two" or "None".
            m_comPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), m_stopBits);
            m_comPort.Parity = (Parity)Enum.Parse(typeof(Parity), m_parity);
            m_comPort.Handshake = (Handshake)Enum.Parse(typeof(Handshake), m_flowControl);
            m_comPort.PortName = m_portName;
            m_comPort.DtrEnable = m_lsDtr;
            m_comPort.RtsEnable = m_lsRts;

            try
            {
                m_comPort.Open();
                // The handler is attached only after the port opens, and Close detaches it after
                // closing.
                m_comPort.DataReceived += ReceiveData;
                m_comPort.ReadTimeout = m_timeout;
                ConnectionState = VPLCCommunicationState.Opened;

                g_counter = 0;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Retries by recursion after a 100 ms pause. Starting from g_counter 0, that is
                // one attempt plus five retries, and the sixth failure is reported and thrown as
                // CConnectionException. The counter is not reset on that path, so later
                // unauthorized-access failures throw at once until some Open succeeds.
                if (g_counter < 5)
                {
                    g_counter++;
                    Thread.Sleep(100);
                    Open();
                }
                else
                {
                    ConnectionState = VPLCCommunicationState.Closed;
                    CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                    throw new CConnectionException(string.Format("Could not open the COM port.  Unauthorized Access Error. Error: {0}", ex.Message));
                }
            }
            catch (System.IO.IOException ex)
            {
                // Other failures mark the connection Closed, report the original exception and
                // rethrow it wrapped as CConnectionException. In Run this ends the loop and faults
                // the thread.
                ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException(string.Format("Could not open the COM port. IO Error Error: {0}", ex.Message));
            }
            catch (ArgumentException ex)
            {
                ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException(string.Format("Could not open the COM port.  Argument Error. Error: {0}", ex.Message));
            }
            catch (Exception ex)
            {
                ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException(string.Format("Could not open the COM port.  Error: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Checks data received from Terminal device and Reads Serial variables and assigns values
        /// </summary>
        private void ReceiveData(object sender, SerialDataReceivedEventArgs serialDataReceivedEventArgs)
        {
            // Runs on the SerialPort's event thread, or is called from Run under Mono, where the
            // event arguments are null and unused.
            var serialPort = (SerialPort)sender;
            // The pause lets more bytes reach the buffer so ReadExisting returns a fuller chunk.
            // The framing below still only looks at how each chunk ends.
            Thread.Sleep(100);
            string receivedData = serialPort.ReadExisting();

            // A chunk ending with the append string is buffered with every occurrence of the
            // append and termination strings removed, then trimmed. With append "#" and
            // termination "\r", chunk "AB#" queues "AB", and a later chunk "CD\r" is combined
            // below into "ABCD".
            if (!string.IsNullOrEmpty(m_appendString))
            {
                if (receivedData.EndsWith(m_appendString))
                {
                    string bufferedData = receivedData.Replace(m_appendString, "");
                    if (!string.IsNullOrEmpty(m_terminationString))
                        bufferedData = bufferedData.Replace(m_terminationString, "");
                    m_queuedData += bufferedData.Trim();
                    DXLogger.Equipment("Data Buffered: " + receivedData + "  NAME: " + m_name + " PORT:" + m_portName, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
                }
            }

            // With a termination string set, only a chunk ending in it releases a value.
            // Append-string text inside that final chunk is not stripped.
            if (!string.IsNullOrEmpty(m_terminationString))//if contain termination string trim the string
            {
                if (receivedData.EndsWith(m_terminationString))
                {
                    // Queued text is prefixed, all termination strings are removed and the result
                    // is trimmed before assignment; the queue is then cleared.
                    string buff = m_queuedData + receivedData;
                    buff = buff.Replace(m_terminationString, "").Trim();
                    AssignValueToVariable(buff);

                    m_queuedData = "";
                }
                else if (!string.IsNullOrEmpty(m_appendString) && !receivedData.EndsWith(m_appendString))
                {
                    DXLogger.Equipment("Data Discarded: " + receivedData + "  NAME: " + m_name + " PORT:" + m_portName, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
                }
                else if (string.IsNullOrEmpty(m_appendString))
                {
                    DXLogger.Equipment("Data Discarded: " + receivedData + "  NAME: " + m_name + " PORT:" + m_portName, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
                }
            }
            else if (!string.IsNullOrEmpty(m_queuedData)) //if not contain termination string buffer data until a new arrived
            {
                AssignValueToVariable(m_queuedData);
                m_queuedData = "";
            }


            // With neither framing string configured, the raw chunk is assigned untrimmed. A value
            // split across two DataReceived events therefore arrives as two separate values.
            if (string.IsNullOrEmpty(m_terminationString) && string.IsNullOrEmpty(m_appendString))
            {
                AssignValueToVariable(receivedData);
                m_queuedData = "";
            }
        }

        /// <summary>
        /// Assigns the readed value to variable
        /// </summary>
        /// <param name="value"></param>
        public void AssignValueToVariable(string value)
        {
            // Null input is treated as empty, so Split still yields one element and matching
            // variables receive an empty value.
            if (string.IsNullOrEmpty(value))
                value = string.Empty;

            // Only the first two comma-separated fields are used: "12,34,56" sets the value to
            // "12" and AdditionalData to "34". Input without a comma sets AdditionalData to null.
            List<string> valueList = new List<string>(value.Split(','));

            if (valueList != null && valueList.Count > 1)
            {
                value = valueList[0];
            }

            // Only locked variables for "ListenerSerial.data" are updated, and only those whose
            // listener name equals m_name, ignoring case and surrounding spaces.
            foreach (CLockedVariableData lockedVariable in m_lstLockedData)
            {
                if (lockedVariable.GetVariable() == "ListenerSerial.data"
                    && lockedVariable.DataListenerName.Trim().Equals(m_name.Trim(), StringComparison.InvariantCultureIgnoreCase))
                {
                    // The lock on m_lstLockedData is taken for each matching item, inside the
                    // enumeration of that same list.
                    lock (m_lstLockedData)
                    {
                        lockedVariable.CurrentValueFromDataListener = value;

                        if (valueList.Count > 1)
                        {
                            lockedVariable.AdditionalData = valueList[1];
                        }
                        else
                        {
                            lockedVariable.AdditionalData = null;
                        }
                    }
                }
            }

            // The change event is raised only when m_oChangedVariables already holds entries; this
            // method adds nothing to that collection directly.
            lock (m_oChangedVariables)
            {
                if (m_oChangedVariables.Variables != null && m_oChangedVariables.Variables.Count > 0)
                {
                    RaiseProviderVariableChangedEvent();
                }
            }
        }

        /// <summary>
        /// Closes COM Port
        /// </summary>
        public override void Close()
        {
            try
            {
                // Exceptions while closing are logged, not thrown. The state becomes Closed in
                // every case, so Dispose can call this more than once.
                if (m_comPort.IsOpen)
                {
                    m_comPort.Close();
                    m_comPort.DataReceived -= ReceiveData;
                }
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
            }

            ConnectionState = VPLCCommunicationState.Closed;
        }

        /// <summary>
        /// Executes the thread utilized to open comport.
        /// </summary>
        public override void Run()
        {
            // This returns at once unless Role is Source.
            if (Role != VPLCCommunicationProviderRole.Source)
                return;

            try
            {
                // With no locked variables there is nothing to publish. The started handle is
                // pulsed (set, then reset) to release a waiter, and the port is never opened.
                if (m_lstLockedData.Count == 0)
                {
                    m_hThreadStarted.Set();
                    m_hThreadStarted.Reset();
                    return;
                }

                // m_hStop is the only handle, so WaitAny returns 0 when stop is signaled.
                // Otherwise it returns WaitHandle.WaitTimeout after m_nTaskPace milliseconds,
                // which starts another pass.
                WaitHandle[] arrWaitHandles = new[] { m_hStop };

                do
                {
                    // Open returns at once while the port stays open, so in practice a pass only
                    // reopens a port that has been closed.
                    Open();
                    m_hThreadStarted.Set();
                    // Mono's SerialPort never raises DataReceived, so under Mono the data waiting is read here each pass.
                    if (Type.GetType("Mono.Runtime") != null && m_comPort.IsOpen && m_comPort.BytesToRead > 0)
                        ReceiveData(m_comPort, null);
                }
                while (WaitHandle.WaitAny(arrWaitHandles, m_nTaskPace) != 0);
                return;
            }
            catch (Exception ex)
            {
                // Any exception, including CConnectionException from Open, ends the loop and
                // reports the Faulted state; thread aborts are not logged.
                OnStateChange(new CThreadStateChangeArgs(VPLCCommunicationState.Faulted));
                if (!(ex is ThreadAbortException))
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);

            }
            finally
            {
                // The started handle is reset on every exit path, so waiters see the thread as not
                // running once Run returns.
                m_hThreadStarted.Reset();
            }
        }

        /// <summary>
        /// No need to implement in this manager
        /// </summary>
        /// <param name="p_oVariable">Corresponds to the VPLC the variables we need to request</param>
        /// <param name="p_nTimeout">Maximum time (in ms) the function should wait, nothing in this function</param>
        /// <returns>Empty string always</returns>
        public override string RequestValue(CVPLCVariable p_oVariable, int p_nTimeout)
        {
            return "";
        }

        #region Provider interface implementation

        /// <summary>
        /// No need to implement in this manager
        /// </summary>
        /// <param name="p_sSendString">String to send</param>
        public override void Send(string p_sSendString)
        {
        }

        public override bool IsVariableSupported(CVPLCVariable p_var, VPLCCommunicationProvider p_communicationProvider, string p_dataListenerName, IEqualityComparer p_comparer = null)
        {
            // A variable is supported only when it is a Listener variable on the
            // ListenerSerial provider and its listener name is neither empty nor "Data Entry".
            var dataEntryDevices = new string[] { "Data Entry" };
            return p_var.Provider == VPLCCommunicationProvider.Listener
                && p_communicationProvider == VPLCCommunicationProvider.ListenerSerial && (!dataEntryDevices.Contains(p_dataListenerName) && !string.IsNullOrEmpty(p_dataListenerName));
        }
        #endregion Provider interface implementation

        #region Dispose

        /// <summary>
        /// The port is closed before Stop and releaseEvents and again in the finally block. Close
        /// checks IsOpen, so the second call only resets the state. m_disposed is set even when
        /// p_bDisposing is false, before the base class disposes.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_disposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                try
                {
                    if (m_comPort.IsOpen)
                    {
                        Close();
                    }

                }
                catch(Exception ex)
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                }

                try
                {
                    Stop();
                    releaseEvents();
                }
                catch (Exception ex)
                {
                    DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
                }
                finally
                {
                    Close();
                }
            }

            m_disposed = true;
            base.Dispose(p_bDisposing);
        }

        #endregion Dispose
    }
}
