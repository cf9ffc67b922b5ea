/*
 * Wraps a Heidenhain machine object behind a guarded API that translates exceptions. Connect
 * creates the inner Wrappers.HeidenhainMachine in m_oMachine. Each getter forwards to it only
 * while m_oMachine is non-null and reports itself connected, and otherwise returns a fixed
 * default. An AccessViolationException, catchable here because of
 * HandleProcessCorruptedStateExceptions, is logged and forces Disconnect(true), and the getter
 * then returns its default. Other exceptions are checked for message codes that trigger
 * Disconnect(false), then rethrown wrapped with a readable description or, for some controller
 * reads, replaced by a fallback value. Disconnect always ends by disposing and nulling m_oMachine,
 * so after any disconnect the getters return defaults until Connect builds a fresh machine object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Security;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    /// <summary>
    /// Holds at most one machine object at a time, and its IDisposable implementation ends in
    /// Disconnect(false); log entries carry the parent name and guid given to the constructor.
    /// </summary>
    public class HeidenhainWrapper : IHeidenhainWrapper, IDisposable
    {
        #region Private Constants
        /// <summary>
        /// Folder prefix sent with every table read: GetPresets, GetTools and GetTableRowData all
        /// hand it to the machine object unchanged, so callers cannot choose another folder.
        /// </summary>
        readonly string TABLE_PATH = @"\TABLE\";
        readonly string DEFAULT_ACCESS_PASSWORD = "<access-password>";
        /// <summary>
        /// Error number text that GetStatusInfoValues looks for among the current controller
        /// errors; any error whose NumberAsText equals it turns the emergency-stop value into
        /// "Engaged".
        /// </summary>
        readonly string ESTOP_ERROR_CODE = "230-0005";
        /// <summary>
        /// Compared with exact, case-sensitive string equality against exception messages in
        /// Disconnect; only a message identical to this text is logged and swallowed there, and any
        /// other message is rethrown wrapped.
        /// </summary>
        readonly string COM_ERROR_DESCRIPTION = "COM object that has been separated from its underlying RCW cannot be used.";
        readonly int SECONDS_TO_CHECK_FOR_CONNECTED = 60;
        #endregion

        #region Declarations
        /// <summary>
        /// Parent name and guid are fixed at construction and attached to every log entry this
        /// class writes; both default to empty strings.
        /// </summary>
        private readonly string                         m_sParentName;
        private readonly string                         m_sParentGuid;
        /// <summary>
        /// Null before the first Connect and after every Disconnect; every read tests it for null
        /// together with MachineIsConnected before using it.
        /// </summary>
        private Wrappers.HeidenhainMachine              m_oMachine;
        /// <summary>
        /// Set by Dispose(bool) so repeated Dispose calls disconnect only once; no other member in
        /// this class reads it, so Connect still works on a disposed instance.
        /// </summary>
        private bool                                    m_bDisposed;
        /// <summary>
        /// Cache of the last successful ReadNumberOfSpindles result; starts at 0, keeps its value
        /// across failed reads and is not cleared by Disconnect.
        /// </summary>
        private short                                   m_iNumberOfSpindles;

        /// <summary>
        /// Keys of the dictionary built by GetStatusInfoValues, which always contains all three of
        /// them.
        /// </summary>
        public enum StatusInfoMembers
        {
            ControllerMode,
            EstopState,
            RunState
        }

        /// <summary>
        /// The values are distinct powers of two, but GetSignals only ever produces the SingleBlock
        /// entry.
        /// </summary>
        public enum Signals
        {
            Mode = 1,
            ManualHandleFeedAxisSelection = 2,
            ManualHandleFeedTravelDistanceSelection = 4,
            RapidTraverseOverride = 8,
            ManualFeedrateOverride = 16,
            FeedrateOverride = 32,
            SpindleOverride = 64,
            OptionalBlockSkip = 128,
            SingleBlock = 256,
            MachineLock = 512,
            DryRun = 1024,
            MemoryProtection = 2048,
            AutomaticOperationHalt = 4096,
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the log context only; no machine object exists and no connection is attempted
        /// until Connect is called.
        /// </summary>
        public HeidenhainWrapper(string p_sParentName = "", string p_sParentGuid = "")
        {
            m_sParentName = p_sParentName;
            m_sParentGuid = p_sParentGuid;
        }
        #endregion

        #region Public Accessors
        /// <summary>
        /// True from the first Connect until a Disconnect releases the machine object; it does not
        /// mean the link is up, which only MachineIsConnected on the inner object reports.
        /// </summary>
        public bool MachineExists
        {
            get { return m_oMachine != null; }
        }

        /// <summary>
        /// Returns the cached count without contacting the controller; ReadNumberOfSpindles must
        /// succeed once before this becomes non-zero.
        /// </summary>
        public short NumberOfSpindles
        {
            get { return m_iNumberOfSpindles; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when a new connection was made here.
        /// HandleProcessCorruptedStateExceptions lets the AccessViolationException catch below run
        /// at all; that path disconnects with final release and returns false.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public bool Connect(string p_sCNCType, string p_sProtocol, string p_sHost, ushort p_ushPort)
        {
            bool bSuccess = false;
            try
            {
                if (m_oMachine == null)
                {
                    //--- machine is set in here a lot for protected value returning function, so can null out later
                    m_oMachine = new Wrappers.HeidenhainMachine();
                }

                // Example: a second Connect while already connected skips this block, so bSuccess
                // stays false although the link is up.
                if (!m_oMachine.MachineIsConnected)
                {
                    bSuccess = m_oMachine.Connect(p_sCNCType, p_sProtocol, p_sHost, p_ushPort);
                }

            }
            catch (System.AccessViolationException accessViolationException)
            {
                handleCorruptStateException(accessViolationException, "Connect");
                return false;
            }
            catch (Exception ex)
            {
                // Other failures are logged, and the partly set up machine object is released
                // through Disconnect so the next Connect starts from a new object; false is then
                // returned unless Disconnect itself throws.
                DXLogger.Equipment("Error in connecting to Heidenhain: " + HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
                Disconnect(false);
            }
            return bSuccess;
        }

        /// <summary>
        /// Passes p_bIsFinalRelease to the machine's own Disconnect, then disposes and nulls
        /// m_oMachine in the finally block, so the machine object is released even when an
        /// exception leaves this method. With no machine object only the release step runs, and it
        /// does nothing.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void Disconnect(bool p_bIsFinalRelease = false)
        {
            try
            {
                if (m_oMachine != null)
                {
                    m_oMachine.Disconnect(p_bIsFinalRelease);
                }
            }
            catch (System.AccessViolationException accessViolationException)
            {
                // Only logged: sending it through handleCorruptStateException would call
                // Disconnect again from inside Disconnect.
                DXLogger.Equipment("ArgumentException Error in Disconnect(). " + accessViolationException.Message, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                DXLogger.Equipment("Error in disconnecting from Heidenhain: " + HeidenhainHelper.GetHeidenhainExceptionDescription(comException.Message), m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
                // When the controller reports that the disconnect is not possible now, a second
                // attempt is made without final release. m_oMachine is still set at this point
                // because the finally block has not run yet, and any failure of the retry is
                // rethrown wrapped.
                if (comException.ErrorCode == Convert.ToInt32(HeidenhainDNCLib.DNC_HRESULT.DNC_E_NOT_POS_NOW))
                {
                    try
                    {
                        if (m_oMachine != null)
                        {
                            m_oMachine.Disconnect(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                    }
                }
                else
                {
                    // An exception thrown from this handler is not caught by the catch (Exception)
                    // clause below, because sibling catch clauses never see exceptions raised
                    // inside a handler; the finally block still releases the machine.
                    throw comException;
                }
            }
            catch (Exception ex)
            {
                // Message text decides the outcome here: a message equal to COM_ERROR_DESCRIPTION
                // is only logged, and every other message propagates wrapped with its Heidenhain
                // description.
                if (ex.Message == COM_ERROR_DESCRIPTION)
                {
                    DXLogger.Equipment("Error in disconnecting from Heidenhain: " + HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
                }
                else
                {
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            finally
            {
                releaseMachineCOMObjects(p_bIsFinalRelease);
            }
        }

        /// <summary>
        /// Gets a collection of avaiable channels
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<int> GetChannelIds()
        {
            // The list stays empty when not connected or after an access violation, which also
            // disconnects. Any other failure first gets the disconnect check and is then rethrown
            // wrapped, so callers see an exception, not an empty list.
            List<int> lResults = new List<int>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    lResults = m_oMachine.GetChannelIds();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetChannelIds");
                }
                catch (Exception ex)
                {
                    // The disconnect check runs before the rethrow, so a connection-breaking error
                    // leaves m_oMachine null by the time the caller catches the exception; if that
                    // Disconnect throws, its exception replaces this one.
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return lResults;
        }

        /// <summary>
        /// gets the contents of the heidenhain file
        /// </summary>
        /// <param name="p_sPathToHeidenhainFile">the path to the heidenhain file - required</param>
        /// <returns>the contents of the file (null/empty if not found)</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetCNCProgramFileContents(string p_sPathToHeidenhainFile)
        {
            // Starts empty, so a disconnected machine or an access violation yields an empty
            // string rather than null; the path is passed to the machine object unchanged.
            string sResults = string.Empty;

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    sResults = m_oMachine.GetCNCProgramFileContents(p_sPathToHeidenhainFile);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetCNCProgramFileContents");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return sResults;
        }

        /// <summary>
        /// gets the ncsoftware info list of version ids, permanent numbers and description
        /// </summary>
        /// <returns>ncsoftware info list</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainNcSoftwareInfo> GetNcSoftwareInfo()
        {
            // Same guard and error path as GetChannelIds; the list is replaced wholesale by the
            // machine's result, not merged into the empty default.
            List<HeidenhainNcSoftwareInfo> lResults = new List<HeidenhainNcSoftwareInfo>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    lResults = m_oMachine.GetHeidenhainNcSoftwareInfo();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetNcSoftwareInfo");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return lResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainAxisInfo> GetAxes()
        {
            // An empty list means either no connection or an access violation that has just
            // disconnected the machine; axis data is taken from the machine object as returned.
            List<HeidenhainAxisInfo> lResults = new List<HeidenhainAxisInfo>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    lResults = m_oMachine.GetAxisInfo();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetAxes");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return lResults;
        }

        /// <summary>
        /// Gets the CNC program path.
        /// if programName string is valid string (not null or empty),
        /// it will return this value and not make a call to the machine
        /// If not it will get the execution context of the machine
        /// preferering active blocks to selected blocks
        /// </summary>
        /// <param name="p_sProgramName">if caller has a program name pass it in, so it returns program, not source</param>
        /// <returns>Source Program Path</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetCNCProgramPath(string p_sProgramName = null)
        {
            string sResult = string.Empty;
            try
            {
                if (m_oMachine != null && m_oMachine.MachineIsConnected)
                {
                    // A supplied name is returned without asking the machine, but only while
                    // connected; otherwise the result is empty. With an empty execution-point
                    // list the result is also empty.
                    sResult = string.IsNullOrWhiteSpace(p_sProgramName) ? (GetExecutionPoint().FirstOrDefault()?.ProgramName ?? string.Empty) : p_sProgramName;
                }
            }
            catch (System.AccessViolationException accessViolationException)
            {
                // GetExecutionPoint already wraps its own failures, so an error from it arrives
                // here wrapped once, goes through the disconnect check a second time and is
                // wrapped again.
                handleCorruptStateException(accessViolationException, "GetCNCProgramPath");
            }
            catch (Exception ex)
            {
                HandleExceptionsThatCouldDisconnect(ex.Message);
                throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
            }
            return sResult;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainProgramInfo> GetExecutionPoint()
        {
            // Feeds GetCNCProgramPath, which uses only the first entry's ProgramName; entry order
            // is whatever the machine object returns.
            List<HeidenhainProgramInfo> lResults = new List<HeidenhainProgramInfo>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    lResults = m_oMachine.GetExecutionPoint();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetExecutionPoint");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return lResults;
        }

        /// <summary>
        /// Gets the axis position of the cutter location
        /// </summary>
        /// <param name="p_nChannelNumber">the Heidenhain channel</param>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<AxisPositions> GetCutterLocation(int p_nChannelNumber)
        {
            // Forwards p_nChannelNumber unchanged and returns the machine's list as is; empty when
            // not connected or after an access violation.
            List<AxisPositions> results = new List<AxisPositions>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    results = m_oMachine.GetCutterLocation(p_nChannelNumber);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetCutterLocation");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return results;
        }

        /// <summary>
        /// returns the override info
        /// [spindle, rtp, feedrate]
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public Dictionary<string, string> GetOverrideInfo()
        {
            // The keys come from the machine object; when not connected the dictionary is empty,
            // so callers reading a specific override must handle a missing key.
            Dictionary<string, string> Results = new Dictionary<string, string>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    Results = m_oMachine.GetOverrideInfo();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetOverrideInfo");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return Results;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public Dictionary<StatusInfoMembers, string> GetStatusInfoValues(bool p_bGetControllerMode = true, bool p_bEstopState = true, bool p_bGetProgramStatus = true)
        {
            // Each value whose flag is false, and every value when not connected, stays an empty
            // string; the returned dictionary still holds all three keys.
            string sControllerMode = string.Empty;
            string sEstopState = string.Empty;
            string sProgramStatus = string.Empty;

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    // The three reads run in order through the public getters. If one hits an
                    // access violation it disconnects and m_oMachine becomes null. The later
                    // getters then fall back to their empty defaults, so the emergency-stop value
                    // reads "Standby".
                    if (p_bGetControllerMode)
                    {
                        sControllerMode = GetExecutionMode();
                    }
                    if (p_bEstopState)
                    {
                        // Example: one current error matching ESTOP_ERROR_CODE gives a count of 1
                        // and "Engaged". An empty list gives "Standby". A null list also gives
                        // "Standby": ?. makes the count null, and null > 0 is false.
                        sEstopState = GetErrors()?.Where(x => x.NumberAsText == ESTOP_ERROR_CODE).Count() > 0 ? "Engaged" : "Standby";
                    }
                    if (p_bGetProgramStatus)
                    {
                        sProgramStatus = GetProgramStatus();
                    }
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetStatusInfoValues");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return new Dictionary<StatusInfoMembers, string>()
            {
                { StatusInfoMembers.ControllerMode, sControllerMode },
                { StatusInfoMembers.EstopState , sEstopState },
                { StatusInfoMembers.RunState, sProgramStatus }
            };
        }

        /// <summary>
        /// Gets the current related controller errors
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainErrorEntryInfo> GetErrors()
        {
            // Used by GetStatusInfoValues for the emergency-stop check, where an empty result,
            // including the default when not connected, counts as not engaged.
            List<HeidenhainErrorEntryInfo> lResults = new List<HeidenhainErrorEntryInfo>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    lResults = m_oMachine.GetErrors();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetErrors");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return lResults;
        }

        /// <summary>
        /// gets the signals (currently only single block)
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public Dictionary<Signals, string> GetSignals()
        {
            // Holds one entry, SingleBlock, when connected. The value is "1" only when
            // GetExecutionMode returns exactly "SingleBlock", so an empty mode from a swallowed
            // failure gives "0".
            Dictionary<Signals, string> Results = new Dictionary<Signals, string>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    Results.Add(Signals.SingleBlock, (GetExecutionMode() == "SingleBlock") ? "1" : "0");
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetSignals");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return Results;
        }

        /// <summary>
        /// gets the active tool value
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int GetActiveTool()
        {
            // 0 is returned both when not connected and after an access violation, the same value
            // as a machine that reports tool 0.
            int iResult = 0;

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    iResult = m_oMachine.GetActiveTool();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetActiveTool");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return iResult;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetProgramStatus()
        {
            // Supplies the RunState value of GetStatusInfoValues; empty when not connected or
            // after an access violation.
            string results = string.Empty;

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    results = m_oMachine.GetProgramStatus();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetProgramStatus");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return results;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetExecutionMode()
        {
            // Read by GetStatusInfoValues and by GetSignals, which compares the text literally, so
            // the exact mode string the machine object returns decides the SingleBlock signal.
            string results = string.Empty;

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    results = m_oMachine.GetExecutionMode();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetExecutionMode");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return results;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainBasisTransInfo> GetPresets()
        {
            List<HeidenhainBasisTransInfo> lResults = new List<HeidenhainBasisTransInfo>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    // Presets are read from the table folder in TABLE_PATH; a read failure other
                    // than an access violation is rethrown wrapped after the disconnect check.
                    lResults = m_oMachine.GetPresets(TABLE_PATH);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetPresets");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return lResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainToolInfo> GetTools()
        {
            List<HeidenhainToolInfo> lResults = new List<HeidenhainToolInfo>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    // Same table folder and error path as GetPresets; the tool list is returned
                    // exactly as built by the machine object.
                    lResults = m_oMachine.GetTools(TABLE_PATH);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetTools");
                }
                catch (Exception ex)
                {
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            return lResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetCoolantOnOffStatus()
        {
            // Unlike the getters above, a failure other than an access violation is not rethrown:
            // the result becomes Constants.UNKNOWN_VALUE. A disconnected machine instead gives an
            // empty string.
            string sResults = "";

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    sResults = m_oMachine.GetCoolantOnOffStatus();
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetCoolantOnOffStatus");
                }
                catch (Exception ex)
                {
                    // do not output error, because method does not exist for all controllers
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    sResults = Constants.UNKNOWN_VALUE;
                }
            }
            return sResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<string> GetSpindleDirections(short p_iPath = 0)
        {
            // On failure the list holds a single Constants.UNKNOWN_VALUE entry instead of being
            // empty, so a count of one does not by itself mean one direction was read.
            List<string> lResults = new List<string>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    lResults = m_oMachine.GetSpindleDirections(p_iPath);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetSpindleDirections");
                }
                catch (Exception ex)
                {
                    // do not output error, because method does not exist for all controllers
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                    lResults = new List<string> { Constants.UNKNOWN_VALUE };
                }
            }
            return lResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public short ReadNumberOfSpindles(short p_iPath = 0)
        {
            // Example: a first read of 2 stores 2 in m_iNumberOfSpindles; a later failing read
            // returns 0, but NumberOfSpindles still reports 2.
            short iNumberOfSpindles = 0;

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    iNumberOfSpindles = m_oMachine.ReadNumberOfSpindles(p_iPath);
                    m_iNumberOfSpindles = iNumberOfSpindles;
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "ReadNumberOfSpindles");
                }
                catch (Exception ex)
                {
                    // do not output error, because method does not exist for all controllers
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                }
            }
            return iNumberOfSpindles;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetSpindleSpeed(int p_nSpindleNumber)
        {
            // Defaults to "0" rather than empty, so a disconnected machine or a swallowed failure
            // reads the same as a reported speed of zero.
            string sResults = "0";

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    sResults = m_oMachine.GetSpindleSpeed(p_nSpindleNumber);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetSpindleSpeed");
                }
                catch (Exception ex)
                {
                    // do not output error, because method does not exist for all controllers
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                }
            }
            return sResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetSpindleLoadMeterPercent(int p_nSpindleNumber)
        {
            // Same "0" default as GetSpindleSpeed, and the same swallowing of failures other than
            // access violations, which still disconnect.
            string sResults = "0";

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    sResults = m_oMachine.GetSpindleLoadMeterPercent(p_nSpindleNumber);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetSpindleLoadMeterPercent");
                }
                catch (Exception ex)
                {
                    // do not output error, because method does not exist for all controllers
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                }
            }
            return sResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetPathFeedRate(short p_iPath = 0)
        {
            // Returns an empty string on failure or when not connected, unlike the "0" default of
            // the spindle reads.
            string sResults = string.Empty;

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    sResults = m_oMachine.GetPathFeedRate(0);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetPathFeedRate");
                }
                catch (Exception ex)
                {
                    // do not output error, because method does not exist for all controllers
                    HandleExceptionsThatCouldDisconnect(ex.Message);
                }
            }
            return sResults;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<string> GetTableRowData(string p_sTableName)
        {
            // Reads the named table under TABLE_PATH. After an access violation the list is empty.
            // Any other failure yields a one-entry list holding the described error text instead
            // of rows, and the disconnect check runs after that list is built.
            List<string> lResults = new List<string>();

            if (m_oMachine != null && m_oMachine.MachineIsConnected)
            {
                try
                {
                    lResults = m_oMachine.GetTableRowData(TABLE_PATH, p_sTableName);
                }
                catch (System.AccessViolationException accessViolationException)
                {
                    handleCorruptStateException(accessViolationException, "GetTableRowData");
                }
                catch (Exception ex)
                {
                    // clear out built list, data is inconsistent
                    lResults.Clear();

                    // return exception message to the row data collection
                    lResults = new List<string>();
                    lResults.Add(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message));

                    HandleExceptionsThatCouldDisconnect(ex.Message);
                }
            }
            return lResults;
        }
        #endregion

        #region Protected Methods
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        protected virtual void Dispose(bool p_bDisposing)
        {
            // Only the first call does work. With p_bDisposing true it disconnects without final
            // release; with false nothing is released, but the instance is still marked disposed.
            if (!m_bDisposed)
            {
                if (p_bDisposing)
                {
                    Disconnect(false);
                }
                m_bDisposed = true;
            }

        }
        #endregion

        #region Public Methods
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void Dispose()
        {
            // SuppressFinalize after disposing tells the runtime that no finalization pass is
            // needed for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Private methods
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void unmarshalObject<T>(ref T p_oComUbject, bool p_bIsFinalRelease = false) where T : class
        {
            try
            {
                if (p_oComUbject != null && System.Runtime.InteropServices.Marshal.IsComObject(p_oComUbject))
                {
                    if (p_bIsFinalRelease)
                    {
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(p_oComUbject);
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(p_oComUbject);
                    }
                }
                p_oComUbject = null;
            }
            catch (System.AccessViolationException accessViolationException)
            {
                handleCorruptStateException(accessViolationException, "unmarshalObject");
            }
            catch (System.ArgumentException arEx)
            {
                DXLogger.Equipment(string.Format("ArgumentException Error in releasing {0} Heidenhain COM object: {1}", p_oComUbject.GetType(), HeidenhainHelper.GetHeidenhainExceptionDescription(arEx.Message)), m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
            }
            catch (System.NullReferenceException nrEx)
            {
                DXLogger.Equipment(string.Format("NullReferenceException Error in releasing {0} Heidenhain COM object: {1}", p_oComUbject.GetType(), HeidenhainHelper.GetHeidenhainExceptionDescription(nrEx.Message)), m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
            }
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void releaseMachineCOMObjects(bool p_bIsFinalRelease = false)
        {
            if (m_oMachine != null)
            {
                m_oMachine.Dispose();
                m_oMachine = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void HandleExceptionsThatCouldDisconnect(string p_sExceptionMessage)
        {
            // Matches by substring of the exception message, not by HRESULT value. If both codes
            // appear, Disconnect runs twice; the second call finds m_oMachine null and does
            // nothing.
            List<string> ErrorsThatCouldDisconnect = new List<string>();
            ErrorsThatCouldDisconnect.Add("0x80040266"); // defective connection?
            ErrorsThatCouldDisconnect.Add("0x800406B2"); // The gateway for CNCText got closed

            foreach (string s in ErrorsThatCouldDisconnect)
            {
                if (p_sExceptionMessage.Contains(s))
                {
                    Disconnect(false);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void handleCorruptStateException(System.AccessViolationException p_exception, string p_methodName)
        {
            // Logs the error, then disconnects with final release. The getter that caught the
            // access violation then returns its default, and m_oMachine is null afterwards.
            DXLogger.Equipment("ArgumentException Error in " + p_methodName + "(). " + p_exception.Message, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid, "");
            Disconnect(true);
        }
        #endregion
    }
}
