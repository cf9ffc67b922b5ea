/*
 * Wraps the Heidenhain DNC COM machine object and turns what the control reports into plain
 * strings, lists and small info objects. These cover connection state, tool, spindle, feed,
 * overrides, tables, errors, program position, software versions and program files.
 * HeidenhainMachine owns the root in-process machine object. Connect configures that object
 * through the HeidenhainConnection wrapper and, once the machine is available, obtains long-lived
 * data access, configuration and automatic interfaces that most reads depend on. Most other reads
 * open a short-lived nested wrapper around one COM interface or list, copy its values into managed
 * objects and release each COM item in finally blocks. Controls whose type name ends in "_NCK" are
 * read through symbolic PLC paths after an access mode is set, and other controls through fixed
 * PLC memory addresses.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain.Wrappers
{
    /// <summary>
    /// Holds at most one root machine object at a time; the constructor creates it, Disconnect and
    /// Dispose release it, and Connect creates a fresh one when it finds it null. Calls are
    /// expected in the order construct, Connect, any reads, then Disconnect or Dispose.
    /// </summary>
    public class HeidenhainMachine : IDisposable
    {
        #region private members

        /// <summary>
        /// Root COM object for the machine. Every sub-interface below is obtained from it through
        /// GetInterface, and HeidenhainConnection casts this same object. It is set to null by
        /// Dispose, and Connect recreates it if it is null.
        /// </summary>
        private HeidenhainDNCLib.IJHMachine4 _object;
        /// <summary>
        /// Created lazily by Connect and kept across a failed connection attempt only until
        /// Disconnect's final Dispose nulls it; many PLC reads check it before touching cncType.
        /// </summary>
        private HeidenhainConnection _objectConnection;
        /// <summary>
        /// These three wrappers are assigned only after Connect confirms the machine is available,
        /// so the table, configuration and automatic reads return empty results or fail before a
        /// successful Connect.
        /// </summary>
        private HeidenhainDataAccess _objectDataAccess;
        private HeidenhainConfiguration _objectConfiguration;
        private HeidenhainAutomatic _objectAutomatic;
        private bool disposed = false;

        #endregion

        #region public methods

        /// <summary>
        /// Forwards to the automatic wrapper and returns Feed, Speed and Rapid override values as
        /// strings; _objectAutomatic is only assigned by a successful Connect.
        /// </summary>
        public Dictionary<string, string> GetOverrideInfo()
        {
            return _objectAutomatic.GetOverrideInfo();
        }

        public string GetExecutionMode()
        {
            return _objectAutomatic.GetExecutionMode();
        }

        public string GetProgramStatus()
        {
            return _objectAutomatic.GetProgramStatus();
        }

        /// <summary>
        /// Builds a fresh channel info list from the long-lived configuration interface for each
        /// call and releases it through using; returns an empty list when not connected.
        /// </summary>
        public List<int> GetChannelIds()
        {
            List<int> lstChannelList = lstChannelList = new List<int>();
            if (_objectConfiguration != null)
            {
                using (HeidenhainChannelInfoList olstChannelInfoList = new HeidenhainChannelInfoList(_objectConfiguration))
                {
                    lstChannelList = olstChannelInfoList.GetChannelIds();
                }
            }
            return lstChannelList;
        }

        /// <summary>
        /// Returns the axes of every channel in one flat list, each axis type mapped through
        /// HeidenhainHelper.AxisTypes; empty when the configuration interface is absent.
        /// </summary>
        public List<HeidenhainAxisInfo> GetAxisInfo()
        {
            List<HeidenhainAxisInfo> lstResult = new List<HeidenhainAxisInfo>();
            if (_objectConfiguration != null)
            {
                using (HeidenhainChannelInfoList olstChannelInfo = new HeidenhainChannelInfoList(_objectConfiguration))
                {
                    lstResult = olstChannelInfo.GetAxisInfo();
                }
            }
            return lstResult;
        }

        /// <summary>
        /// Reads the tool number from PLC data through the connection wrapper, which calls back
        /// into GetValueFromPLCData on this machine.
        /// </summary>
        public int GetActiveTool()
        {
            return _objectConnection.GetActiveTool();
        }

        /// <summary>
        /// Opens the cutter location list of the given channel on the automatic interface, copies
        /// it and releases it before returning.
        /// </summary>
        public List<AxisPositions> GetCutterLocation(int p_nChannelNumber)
        {
            List<AxisPositions> lstResult = new List<AxisPositions>();
            using (HeidenhainCutterLocationList objectCutterLocationList = new HeidenhainCutterLocationList(_objectAutomatic, p_nChannelNumber))
            {
                lstResult = objectCutterLocationList.GetAxisPositions();
            }
            return lstResult;
        }

        /// <summary>
        /// Returns one value per child entry under p_sPath + p_sTableName, or an empty list when
        /// the data access interface does not exist yet.
        /// </summary>
        public List<string> GetTableRowData(string p_sPath, string p_sTableName)
        {
            List<string> lstRowData = new List<string>();
            if (_objectDataAccess != null)
            {
                lstRowData = _objectDataAccess.GetTableRowData(p_sPath, p_sTableName);
            }
            return lstRowData;
        }

        /// <summary>
        /// Opens a new error interface for each call; the result lists each distinct error number
        /// once, in the order the control reports them.
        /// </summary>
        public List<HeidenhainErrorEntryInfo> GetErrors()
        {
            List<HeidenhainErrorEntryInfo> lstErrors = new List<HeidenhainErrorEntryInfo>();
            using (HeidenhainError olstError = new HeidenhainError(this))
            {
                lstErrors = olstError.GetErrorEntryInfo();
            }
            return lstErrors;
        }

        /// <summary>
        /// Copies the program file from the control to a local temporary folder, reads it as text
        /// and removes the local copy; see HeidenhainFileSystem for the folder layout.
        /// </summary>
        public string GetCNCProgramFileContents(string p_sPathToHeidenhainFile)
        {
            string sContents = string.Empty;
            using (HeidenhainFileSystem objectFileSystem = new HeidenhainFileSystem(this))
            {
                sContents = objectFileSystem.GetCNCProgramFileContents(p_sPathToHeidenhainFile);
            }
            return sContents;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Exposes the root object so the nested wrappers can call GetInterface on it or cast it.
        /// </summary>
        public HeidenhainDNCLib.IJHMachine4 ComObject
        {
            get { return _object; }
        }

        /// <summary>
        /// Queries the COM object on every read, so two reads in a row can give different answers
        /// if the link drops in between.
        /// </summary>
        public bool MachineIsConnected
        {
            get { return getMachineIsConnected(); }
        }

        /// <summary>
        /// Enum member name of the connection's cncType, or an empty string without a connection
        /// wrapper; the "_NCK" suffix checks elsewhere rely on this naming.
        /// </summary>
        public string CNCType
        {
            get { return getCNCType(); }
        }

        #endregion

        #region constructor/destructor

        /// <summary>
        /// Creating the in-process machine object is the only work here; if it fails,
        /// Dispose(false) releases whatever was set and the original exception is rethrown.
        /// </summary>
        public HeidenhainMachine()
        {
            try
            {
                _object = new HeidenhainDNCLib.JHMachineInProcess();
            }
            catch (Exception)
            {
                Dispose(false);
                throw;
            }
        }

        /// <summary>
        /// Finalizer path for instances never disposed explicitly; it runs the same release steps
        /// as Dispose(false).
        /// </summary>
        ~HeidenhainMachine()
        {
            Dispose(false);
        }

        #endregion

        #region destructor helpers
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private readonly object m_oConnectionLock = new object();
        /// <summary>
        /// Compared with exception messages in Disconnect; an exception carrying exactly this text
        /// is swallowed instead of being wrapped.
        /// </summary>
        private readonly string COM_ERROR_DESCRIPTION = "COM object that has been separated from its underlying RCW cannot be used.";
        /// <summary>
        /// Used by getData when a caller passes a blank password for an "_NCK" control.
        /// </summary>
        private readonly string DEFAULT_ACCESS_PASSWORD = "<ACCESS_PASSWORD>";

        /// <summary>
        /// The disposing flag is not consulted, so explicit disposal and finalization release the
        /// same references. Each released field is set to null, and repeated calls therefore skip
        /// work already done.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            // Sub-interfaces are released before the connection and the root. The configuration
            // and data access wrappers each hold an interface obtained from the root, so they go
            // first.
            if (_objectConfiguration != null)
            {
                _objectConfiguration.Dispose(false);
                _objectConfiguration = null;
            }
            if (_objectDataAccess != null)
            {
                _objectDataAccess.Dispose(false);
                _objectDataAccess = null;
            }

            // The connection wrapper holds the root object cast to IJHConnection3, which is the
            // same runtime callable wrapper as _object. When it releases it here, the root is not
            // released a second time.
            bool bRootReleased = false;
            if (_objectConnection != null)
            {
                bRootReleased = _objectConnection.ComObject != null;
                _objectConnection.Dispose(false);
                _objectConnection = null;
            }
            if (_object != null)
            {
                if (_object != null && !bRootReleased)
                {
                    Marshal.ReleaseComObject(_object);
                }
                _object = null;
            }
        }

        #endregion

        /// <summary>
        /// The return value is the connection state after the connect request, which the callers
        /// (HeidenhainWrapper.Connect, and through it the managers' Open) take as the outcome. Both type strings
        /// are parsed by enum member name with Enum.Parse, which is case-sensitive here. An unknown
        /// name throws ArgumentException and a null one throws ArgumentNullException, before
        /// anything is configured.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public bool Connect(string p_sCNCType, string p_sProtocol, string p_sHost, ushort p_ushPort)
        {
            // After Disconnect or Dispose the root is null. Recreating it here lets the same
            // HeidenhainMachine reconnect, and it must exist before the connection wrapper casts
            // it on the next line.
            if (_object == null)
            {
                _object = new HeidenhainDNCLib.JHMachineInProcess();
            }
            // The connection wrapper is created only when missing. A wrapper created against a
            // root that was later released would hold a null ComObject, which is why Dispose nulls
            // both together.
            if (_objectConnection == null)
            {
                _objectConnection = new HeidenhainConnection(this);
            }

            // Type and protocol are configured and then host and port are set as indexed
            // properties of the same connection object, all before ConnectRequest4 hands that
            // connection to the root.
            _objectConnection.ComObject.Configure((HeidenhainDNCLib.DNC_CNC_TYPE)Enum.Parse(typeof(HeidenhainDNCLib.DNC_CNC_TYPE), p_sCNCType), (HeidenhainDNCLib.DNC_PROTOCOL)Enum.Parse(typeof(HeidenhainDNCLib.DNC_PROTOCOL), p_sProtocol));
            _objectConnection.ComObject[HeidenhainDNCLib.DNC_CONNECTION_PROPERTY.DNC_CP_HOST] = p_sHost;
            _objectConnection.ComObject[HeidenhainDNCLib.DNC_CONNECTION_PROPERTY.DNC_CP_PORT] = p_ushPort;

            // Returning from ConnectRequest4 is not taken as success on its own; the state is
            // checked next.
            _object.ConnectRequest4(_objectConnection.ComObject);

            // MachineIsConnected also requires DNC_STATE_MACHINE_IS_AVAILABLE. On failure
            // Disconnect runs its final Dispose, which nulls the root and the connection, so the
            // next Connect starts from a new root object.
            if (!MachineIsConnected)
            {
                Disconnect();
                return false;
            }

            // These sub-interfaces are requested only after the machine is confirmed available;
            // all table, configuration and automatic reads use them.
            _objectDataAccess = new HeidenhainDataAccess(this);
            _objectConfiguration = new HeidenhainConfiguration(this);
            _objectAutomatic = new HeidenhainAutomatic(this);

            // A second live read of the state rather than a constant true, so a link that drops
            // right after setup still reports false.
            return MachineIsConnected;
        }

        /// <summary>
        /// Disposes the sub-interface wrappers, asks the control to disconnect, and always finishes
        /// with Dispose(false), which releases the connection and root and sets them to null.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void Disconnect(bool p_bIsFinalRelease = false)
        {
            try
            {
                // The wrappers release their COM references but the fields stay assigned; a later
                // Dispose call on them only finds a null COM reference and does nothing.
                if (_objectConfiguration != null) _objectConfiguration.Dispose(false);
                if (_objectAutomatic != null) _objectAutomatic.Dispose(false);
                if (_objectDataAccess != null) _objectDataAccess.Dispose(false);
                if (_object != null)
                {
                    _object.Disconnect();
                }
            }
            catch (COMException comEx)
            {
                // When the control answers with DNC_E_NOT_POS_NOW, Disconnect is tried exactly
                // once more; a failure of that retry is wrapped with HeidenhainHelper's
                // description. Any other COMException is rethrown as is.
                if (comEx.ErrorCode == Convert.ToInt32(HeidenhainDNCLib.DNC_HRESULT.DNC_E_NOT_POS_NOW))
                {
                    try
                    {
                        if (_object != null)
                        {
                            _object.Disconnect();
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                    }
                }
                else
                {
                    throw comEx;
                }
            }
            catch (Exception ex)
            {
                // COMExceptions are handled only by the previous clause. Here an exception with
                // the COM_ERROR_DESCRIPTION message is swallowed, so teardown over an already
                // released object ends quietly; any other is wrapped with the helper's description
                // and the original as inner exception.
                if (ex.Message != COM_ERROR_DESCRIPTION)
                {
                    throw new Exception(HeidenhainHelper.GetHeidenhainExceptionDescription(ex.Message), ex);
                }
            }
            finally
            {
                // Runs even when the handlers above throw, so the root and connection are always
                // released and set to null before the exception leaves.
                Dispose(false);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainBasisTransInfo> GetPresets(string p_sPath)
        {
            List<HeidenhainBasisTransInfo> lstPresetInfo = new List<HeidenhainBasisTransInfo>();
            List<List<string>> lstRowResults = GetTableData(p_sPath, "BASISTRANS");
            // Every row must have at least 19 columns and parseable numbers in the numeric ones. A
            // short row throws ArgumentOutOfRangeException, and a null or text value throws from
            // int.Parse or double.Parse, ending the whole call.
            if (lstRowResults.Count > 0)
            {
                foreach (List<string> lstRowValues in lstRowResults)
                {
                    HeidenhainBasisTransInfo objectPresetInfo = new HeidenhainBasisTransInfo();
                    // Unlike GetTools, a row whose first column is not an integer is not skipped
                    // here; int.Parse throws. Parsing uses the current culture.
                    objectPresetInfo.id = int.Parse(lstRowValues[0]);
                    objectPresetInfo.Comment = lstRowValues[1];
                    objectPresetInfo.X = double.Parse(lstRowValues[2]);
                    objectPresetInfo.Y = double.Parse(lstRowValues[3]);
                    objectPresetInfo.Z = double.Parse(lstRowValues[4]);
                    objectPresetInfo.SPA = double.Parse(lstRowValues[5]);
                    objectPresetInfo.SPB = double.Parse(lstRowValues[6]);
                    objectPresetInfo.SPC = double.Parse(lstRowValues[7]);
                    objectPresetInfo.XOffset = double.Parse(lstRowValues[8]);
                    objectPresetInfo.YOffset = double.Parse(lstRowValues[9]);
                    objectPresetInfo.ZOffset = double.Parse(lstRowValues[10]);
                    objectPresetInfo.AOffset = double.Parse(lstRowValues[11]);
                    objectPresetInfo.BOffset = double.Parse(lstRowValues[12]);
                    objectPresetInfo.COffset = double.Parse(lstRowValues[13]);
                    objectPresetInfo.UOffset = double.Parse(lstRowValues[14]);
                    objectPresetInfo.VOffset = double.Parse(lstRowValues[15]);
                    objectPresetInfo.WOffset = double.Parse(lstRowValues[16]);
                    objectPresetInfo.ACTNO = int.Parse(lstRowValues[17]);
                    objectPresetInfo.LOCKED = lstRowValues[18];
                    lstPresetInfo.Add(objectPresetInfo);
                }
            }
            return lstPresetInfo;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainToolInfo> GetTools(string p_sPath)
        {
            List<HeidenhainToolInfo> lstToolInfo = new List<HeidenhainToolInfo>();
            List<List<string>> lstRowResults = GetTableData(p_sPath, "TOOL");
            if (lstRowResults != null && lstRowResults.Count > 0)
            {
                foreach (List<string> lstRowValues in lstRowResults)
                {
                    int nToolNumber = 0;
                    // Rows whose first column does not parse as an integer are skipped, not
                    // reported; for example a row with an empty or textual first column produces
                    // no entry.
                    if (int.TryParse(lstRowValues[0], out nToolNumber))
                    {
                        HeidenhainToolInfo objectToolInfo = new HeidenhainToolInfo();
                        objectToolInfo.id = nToolNumber;
                        objectToolInfo.Name = lstRowValues[1];
                        objectToolInfo.Length = double.Parse(lstRowValues[2]);
                        objectToolInfo.Radius = double.Parse(lstRowValues[3]);
                        objectToolInfo.RadiusToroidCutter = double.Parse(lstRowValues[4]);
                        objectToolInfo.LengthDelta = double.Parse(lstRowValues[5]);
                        objectToolInfo.RadiusDelta = double.Parse(lstRowValues[6]);
                        objectToolInfo.RadiusToroidCutterDelta = double.Parse(lstRowValues[7]);
                        // Only the exact string "1" counts as true; "0", null and any other text
                        // give false. The same rule applies to the other flag columns.
                        objectToolInfo.IsToolLocked = Convert.ToBoolean(lstRowValues[8] == "1");
                        // Columns guarded with IsNullOrWhiteSpace may be blank or null and leave
                        // the property at its default. Every other numeric column must parse under
                        // the current culture or the whole call throws.
                        if (!string.IsNullOrWhiteSpace(lstRowValues[9]))
                        {
                            objectToolInfo.ReplacementToolNumber = Convert.ToInt32(lstRowValues[9]);
                        }
                        objectToolInfo.ToolLifeMax = double.Parse(lstRowValues[10]);
                        objectToolInfo.ToolLifeDuringCallMax = double.Parse(lstRowValues[11]);
                        objectToolInfo.ToolAge = double.Parse(lstRowValues[12]);
                        objectToolInfo.ToolType = int.Parse(lstRowValues[13]);
                        objectToolInfo.Comment = lstRowValues[14];
                        objectToolInfo.ProgrammableLogicControllerStatus = int.Parse(lstRowValues[15]);
                        objectToolInfo.LengthCuttingEdge = double.Parse(lstRowValues[16]);
                        objectToolInfo.PlungeAngleMax = double.Parse(lstRowValues[17]);
                        objectToolInfo.TeethCount = int.Parse(lstRowValues[18]);
                        objectToolInfo.Material = lstRowValues[19];
                        objectToolInfo.CuttingDataTable = lstRowValues[20];
                        objectToolInfo.LengthWearTolerance = double.Parse(lstRowValues[21]);
                        objectToolInfo.RadiusWearTolerance = double.Parse(lstRowValues[22]);
                        objectToolInfo.ToroidCutterToleranceRadius = double.Parse(lstRowValues[23]);
                        objectToolInfo.CuttingDirection = int.Parse(lstRowValues[24]);
                        if (!string.IsNullOrWhiteSpace(lstRowValues[25]))
                        {
                            objectToolInfo.RadiusOffset = double.Parse(lstRowValues[25]);
                        }
                        objectToolInfo.LengthOffset = double.Parse(lstRowValues[26]);
                        objectToolInfo.LengthBreakageTolerance = double.Parse(lstRowValues[27]);
                        objectToolInfo.RadiusBreakageTolerance = double.Parse(lstRowValues[28]);
                        if (!string.IsNullOrWhiteSpace(lstRowValues[29]))
                        {
                            objectToolInfo.SpindleSpeedMax = double.Parse(lstRowValues[29]);
                        }
                        objectToolInfo.IsRetractAllowed = Convert.ToBoolean(lstRowValues[30] == "1");
                        if (!string.IsNullOrWhiteSpace(lstRowValues[31]))
                        {
                            objectToolInfo.TouchProbeNumber = Convert.ToInt32(lstRowValues[31]);
                        }
                        objectToolInfo.PointAngle = double.Parse(lstRowValues[32]);
                        objectToolInfo.ThreadPitch = double.Parse(lstRowValues[33]);
                        objectToolInfo.AdaptiveFeedrateControl = lstRowValues[34];
                        if (!string.IsNullOrWhiteSpace(lstRowValues[35]))
                        {
                            objectToolInfo.AdaptiveFeedRateControlReferencePower = double.Parse(lstRowValues[35]);
                        }
                        if (!string.IsNullOrWhiteSpace(lstRowValues[36]))
                        {
                            objectToolInfo.AdaptiveFeedRateControlOverloadWarningLevel = double.Parse(lstRowValues[36]);
                        }
                        if (!string.IsNullOrWhiteSpace(lstRowValues[37]))
                        {
                            objectToolInfo.AdaptiveFeedRateControlOverloadSwitchOffLevel = double.Parse(lstRowValues[37]);
                        }
                        if (!string.IsNullOrWhiteSpace(lstRowValues[38]))
                        {
                            // Parsed with the current culture's date format; a value in another
                            // format throws FormatException and aborts the call.
                            objectToolInfo.LastCallDateTime = DateTime.Parse(lstRowValues[38]);
                        }
                        objectToolInfo.PocketTableToolType = int.Parse(lstRowValues[39]);
                        objectToolInfo.IsActiveChatterControlActive = Convert.ToBoolean(lstRowValues[40] == "1");
                        objectToolInfo.Kinematics = lstRowValues[41];
                        objectToolInfo.RadiusToroidCutterDeltaCompValueTable = lstRowValues[42];
                        if (!string.IsNullOrWhiteSpace(lstRowValues[43]))
                        {
                            objectToolInfo.Overtime = Convert.ToInt32(lstRowValues[43]);
                        }
                        lstToolInfo.Add(objectToolInfo);
                    }
                }
            }
            return lstToolInfo;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<List<string>> GetTableData(string p_sTablePath, string p_sTableName, string p_sPassword = "")
        {
            List<List<string>> lstColumnValues = new List<List<string>>();
            if (_objectDataAccess != null)
            {
                lstColumnValues = _objectDataAccess.GetTableData(this.CNCType, p_sTablePath, p_sTableName, p_sPassword);
            }
            return lstColumnValues;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<List<string>> GetTableData(string p_sCNCType, string p_sTablePath, string p_sTableName, string p_sPassword = "")
        {
            List<List<string>> lstColumnValues = new List<List<string>>();
            if (_objectDataAccess != null)
            {
                lstColumnValues = _objectDataAccess.GetTableData(p_sCNCType, p_sTablePath, p_sTableName, p_sPassword);
            }
            return lstColumnValues;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetValueFromPLCData(string p_sPLCPath)
        {
            string sResult = string.Empty;
            List<Tuple<string, string, string>> lstPLCData = GetPLCData(p_sPLCPath);
            if (lstPLCData != null && lstPLCData.Count > 0)
            {
                // Matches on the enum name text built by getData, so this comparison depends on
                // DNC_DATAENTRY_PROPKIND.ToString() keeping that member name.
                IEnumerable<Tuple<string, string, string>> lstPLCValue = (from x in lstPLCData where x.Item1 == "DNC_DATAENTRY_PROPKIND_DATA" select x);
                if (lstPLCValue != null)
                {
                    if (lstPLCValue.Count() > 0)
                    {
                        sResult = lstPLCValue.FirstOrDefault().Item2;
                    }
                }
            }
            return sResult;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetCoolantOnOffStatus()
        {
            // Returns the raw value string from that PLC symbol, without conversion or validation.
            return GetValueFromPLCData(@"\PLC\program\symbol\global\MG_stat_cooling_circiut");
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<string> GetSpindleDirections(short p_iPath = 0)
        {
            List<string> lstSpindleDirections = new List<string>();
            short iNoOfSpindles = ReadNumberOfSpindles(p_iPath);
            bool bIsCWRotation = false;
            bool bIsCCWRotation = false;
            bool bIsIdlePosition = false;
            // For "_NCK" controls each spindle has its own symbol path indexed by s. Other
            // controls read the same three fixed memory addresses on each pass, so every spindle
            // gets the same answer.
            bool bIsNCK = _objectConnection.ComObject.cncType.ToString().EndsWith("_NCK");

            for (int s = 0; s < iNoOfSpindles; s++)
            {
                // bool.TryParse accepts only "True" or "False" text, ignoring case; empty, "null"
                // or numeric text leaves the flag false.
                bool.TryParse(GetValueFromPLCData(bIsNCK ? string.Format(@"\PLC\program\symbol\global\Spindle\{0}\MG_status_M3", s) : @"\PLC\MEMORY\M\4005"), out bIsCWRotation);
                bool.TryParse(GetValueFromPLCData(bIsNCK ? string.Format(@"\PLC\program\symbol\global\Spindle\{0}\MG_status_M4", s) : @"\PLC\MEMORY\M\4006"), out bIsCCWRotation);
                bool.TryParse(GetValueFromPLCData(bIsNCK ? string.Format(@"\PLC\program\symbol\global\Spindle\{0}\MG_status_M5", s) : @"\PLC\MEMORY\M\4007"), out bIsIdlePosition);
                // The checks run in a fixed priority: a spindle flagged both CW and CCW reports
                // "CW", and one with no flag set reports Constants.UNKNOWN_VALUE.
                if (bIsCWRotation)
                {
                    lstSpindleDirections.Add("CW");
                }
                else if (bIsCCWRotation)
                {
                    lstSpindleDirections.Add("CCW");
                }
                else if (bIsIdlePosition)
                {
                    lstSpindleDirections.Add("Idle");
                }
                else
                {
                    lstSpindleDirections.Add(Constants.UNKNOWN_VALUE);
                }
            }
            return lstSpindleDirections;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetSpindleSpeed(int p_nSpindleNumber)
        {
            decimal nSpindleValue = default(decimal);
            if (_objectConnection != null)
            {
                bool bIsNCK = _objectConnection.ComObject.cncType.ToString().EndsWith("_NCK");
                if (decimal.TryParse(GetValueFromPLCData(bIsNCK ? string.Format(@"\PLC\program\symbol\global\Spindle\{0}\DG_nominal_rpm", p_nSpindleNumber) : @"\PLC\MEMORY\D\364"), out nSpindleValue))
                {
                    // The sign is dropped and the value divided by 1000; a raw value of -12500
                    // becomes "12.5".
                    nSpindleValue = Math.Abs(nSpindleValue) / 1000;
                }
            }
            return nSpindleValue.ToString();
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetSpindleLoadMeterPercent(int p_nSpindleNumber)
        {
            string sSpindleLoad = "0";
            if (_objectConnection != null)
            {
                bool bIsNCK = _objectConnection.ComObject.cncType.ToString().EndsWith("_NCK");
                sSpindleLoad = GetValueFromPLCData(bIsNCK ? string.Format(@"\PLC\program\symbol\global\ApiChn\{0}\NN_CHNAFCSPINDLELOAD", p_nSpindleNumber) : @"\PLC\MEMORY\W\7382");
            }
            return sSpindleLoad;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public string GetPathFeedRate(short p_iPath = 0)
        {
            string sPathFeedRate = string.Empty;
            if (_objectConnection != null)
            {
                bool bIsPresent = _objectConnection.ComObject.cncType.ToString().EndsWith("_NCK");
                sPathFeedRate = GetValueFromPLCData(bIsPresent ? string.Format(@"\PLC\program\symbol\global\ApiChn\{0}\NN_ChnContourFeed", p_iPath) : @"\PLC\MEMORY\D\388");
            }
            return sPathFeedRate;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public short ReadNumberOfSpindles(short p_iPath = 0)
        {
            short iNoOfSpindles = 0;
            List<HeidenhainAxisInfo> lstAxes = GetAxes();
            if (lstAxes != null && lstAxes.Count > 0)
            {
                iNoOfSpindles = (short)(from x in lstAxes where x.AxisType == "Spindle" select x).Count();
            }
            return iNoOfSpindles;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<HeidenhainAxisInfo> GetAxes()
        {
            List<HeidenhainAxisInfo> lstAxes = new List<HeidenhainAxisInfo>();
            lstAxes = GetAxisInfo();
            return lstAxes;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<Tuple<string, string, string>> GetPLCData(string p_sPath, string p_sPassword = "")
        {
            return getData(p_sPath, HeidenhainDNCLib.DNC_ACCESS_MODE.DNC_ACCESS_MODE_PLCDATAACCESS, p_sPassword);
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<Tuple<string, string, string>> GetData(string p_sPath, string p_sPassword = "")
        {
            return getData(p_sPath, HeidenhainDNCLib.DNC_ACCESS_MODE.DNC_ACCESS_MODE_TABLEDATAACCESS, p_sPassword);
        }

        #region private methods

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private bool getMachineIsConnected()
        {
            bool bIsConnected = false;
            if (_object != null)
            {
                if (_object.connected)
                {
                    if (_object.GetState() == HeidenhainDNCLib.DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE)
                    {
                        bIsConnected = true;
                    }
                }
            }
            return bIsConnected;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private string getCNCType()
        {
            string sCNCType = string.Empty;
            if (_objectConnection != null)
            {
                sCNCType = _objectConnection.ComObject.cncType.ToString();
            }
            return sCNCType;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private List<Tuple<string, string, string>> getData(string p_sPath, HeidenhainDNCLib.DNC_ACCESS_MODE p_AccessMode = HeidenhainDNCLib.DNC_ACCESS_MODE.DNC_ACCESS_MODE_TABLEDATAACCESS, string p_sPassword = "")
        {
            List<Tuple<string, string, string>> lstResult = new List<Tuple<string, string, string>>();
            HeidenhainDataAccess objectDataAccess = null;
            HeidenhainDataEntry objectDataEntry = null;
            HeidenhainDataEntryPropertyList olstPropertyList = null;
            HeidenhainDataEntryProperty objectDataEntryProperty = null;
            try
            {
                // This per-call wrapper is separate from _objectDataAccess, so setting an access
                // mode here does not go through the long-lived interface; it is released in the
                // finally block below.
                objectDataAccess = new HeidenhainDataAccess(this);
                if (objectDataAccess != null)
                {
                    if (_objectConnection != null)
                    {
                        // The access mode is set only for "_NCK" controls, and a blank or
                        // whitespace password is replaced by DEFAULT_ACCESS_PASSWORD.
                        if (_objectConnection.ComObject.cncType.ToString().EndsWith("_NCK"))
                        {
                            objectDataAccess.ComObject.SetAccessMode(p_AccessMode, string.IsNullOrWhiteSpace(p_sPassword) || p_sPassword == "" ? DEFAULT_ACCESS_PASSWORD : p_sPassword);
                        }
                    }
                    objectDataEntry = new HeidenhainDataEntry(objectDataAccess, p_sPath);
                    if (objectDataEntry != null)
                    {
                        // The property list is taken from the entry's COM object and wrapped so it
                        // can be released explicitly after the loop.
                        olstPropertyList = new HeidenhainDataEntryPropertyList(objectDataEntry.ComObject.propertyList);
                        if (olstPropertyList != null)
                        {
                            for (int nPropertyCounter = 0; nPropertyCounter < olstPropertyList.ComObject.Count; nPropertyCounter++)
                            {
                                object oVarValue = null;
                                object oVarType = null;
                                try
                                {
                                    objectDataEntryProperty = new HeidenhainDataEntryProperty(olstPropertyList.ComObject[nPropertyCounter]);
                                    // Kind is stored by enum member name; GetValueFromPLCData
                                    // later filters on the text "DNC_DATAENTRY_PROPKIND_DATA".
                                    string sDataEntryPropKind = objectDataEntryProperty.ComObject.kind.ToString();
                                    string sVarValue = "null";
                                    string sVarType = "null";
                                    oVarValue = objectDataEntryProperty.ComObject.varValue;
                                    if (oVarValue != null)
                                    {
                                        // Subscribe-capability values are numeric trigger modes;
                                        // they are shown as the number followed by the
                                        // DNC_TRIG_MODE member name in parentheses.
                                        if (objectDataEntryProperty.ComObject.kind == HeidenhainDNCLib.DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_SUBSCRIBE_CAPABILITY)
                                        {
                                            HeidenhainDNCLib.DNC_TRIG_MODE eTrigMode = (HeidenhainDNCLib.DNC_TRIG_MODE)Convert.ToInt32(oVarValue);
                                            sVarValue = oVarValue.ToString() + " (" + eTrigMode.ToString() + ")";
                                        }
                                        else
                                        {
                                            sVarValue = oVarValue.ToString();
                                        }
                                    }
                                    // The type column is the .NET type name of the value as
                                    // marshalled, for example "System.Int32", or "null" when the
                                    // value is null.
                                    oVarType = objectDataEntryProperty.ComObject.varValue;
                                    if (oVarType != null)
                                    {
                                        sVarType = oVarType.GetType().ToString();
                                    }

                                    lstResult.Add(new Tuple<string, string, string>(sDataEntryPropKind, sVarValue, sVarType));
                                }
                                catch (Exception)
                                {
                                    throw;
                                }
                                finally
                                {
                                    // Each property wrapper is released as soon as its tuple is
                                    // built, so only one property COM object is held at a time.
                                    objectDataEntryProperty.Dispose(false);
                                }
                            }
                        }
                        olstPropertyList.Dispose(false);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The wrappers set their COM reference to null on release, so releasing the
                // property list and property here again after the loop does nothing; it matters
                // only when an exception left the loop early.
                if (olstPropertyList != null)
                {
                    olstPropertyList.Dispose(false);
                }
                if (objectDataEntry != null)
                {
                    objectDataEntry.Dispose(false);
                }
                if (objectDataAccess != null)
                {
                    objectDataAccess.Dispose(false);
                }
                if (objectDataEntryProperty != null)
                {
                    objectDataEntryProperty.Dispose(false);
                }
            }
            return lstResult;
        }
        #endregion

        /// <summary>
        /// Requires _objectAutomatic from a successful Connect; a new position list is opened for
        /// each call, so each result starts empty.
        /// </summary>
        public List<HeidenhainProgramInfo> GetExecutionPoint()
        {
            List<HeidenhainProgramInfo> lstResults = new List<HeidenhainProgramInfo>();
            using (HeidenhainProgramPositionList olstPositionList = new HeidenhainProgramPositionList(_objectAutomatic))
            {
                lstResults = olstPositionList.GetHeidenhainProgramInfo();
            }
            return lstResults;
        }

        /// <summary>
        /// Opens the version interface and its NC software list for this call only and releases
        /// both before returning.
        /// </summary>
        public List<HeidenhainNcSoftwareInfo> GetHeidenhainNcSoftwareInfo()
        {
            List<HeidenhainNcSoftwareInfo> lstResult = new List<HeidenhainNcSoftwareInfo>();
            using (HeidenhainVersion objectVersion = new HeidenhainVersion(this))
            {
                lstResult = objectVersion.GetHeidenhainNcSoftwareInfo();
            }
            return lstResult;
        }

        #region classes
        /// <summary>
        /// Releases only what is a COM object; the library's stand-in (Mono has no COM) hands out plain objects,
        /// which hold nothing to release and which the runtime's release refuses.
        /// </summary>
        private static class Marshal
        {
            /// <summary>
            /// This nested class shadows System.Runtime.InteropServices.Marshal, so every Marshal
            /// call in HeidenhainMachine and its nested wrappers resolves here. The return is the
            /// remaining reference count, or 0 when nothing was released.
            /// </summary>
            public static int ReleaseComObject(object o) { return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0; }
            public static int FinalReleaseComObject(object o) { return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.FinalReleaseComObject(o) : 0; }
        }

        /// <summary>
        /// Wraps the automatic interface obtained from the root; it is long-lived, created by
        /// Connect and released by Disconnect.
        /// </summary>
        private class HeidenhainAutomatic : IDisposable
        {
            private HeidenhainDNCLib.IJHAutomatic2 _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHAutomatic2 ComObject
            {
                get { return _object; }
            }

            public HeidenhainAutomatic(HeidenhainMachine p_oMachine)
            {
                if (p_oMachine != null)
                {
                    if (p_oMachine.ComObject != null)
                    {
                        // Leaves the COM reference null when the machine or its root is missing,
                        // and the reads below then return empty results.
                        _object = (HeidenhainDNCLib.IJHAutomatic2)p_oMachine.ComObject.GetInterface(HeidenhainDNCLib.DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHAUTOMATIC);
                    }
                }
            }

            ~HeidenhainAutomatic()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Same release pattern as every wrapper in this class: the disposing flag is ignored,
            /// the single COM reference is released through the local Marshal and set to null, so a
            /// second call finds nothing to release.
            /// </summary>
            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public Dictionary<string, string> GetOverrideInfo()
            {
                Dictionary<string, string> dicResult = new Dictionary<string, string>();
                if (_object != null)
                {
                    object objectOverrideFeed = null;
                    object objectOverrideSpeed = null;
                    object objectOverrideRapid = null;
                    // The three values come back through ref parameters as untyped objects and are
                    // converted after the call.
                    _object.GetOverrideInfo(ref objectOverrideFeed, ref objectOverrideSpeed, ref objectOverrideRapid);
                    // Convert.ToInt32 turns a null value into 0 and rounds a fractional one, so
                    // the dictionary always holds integer text.
                    dicResult.Add("Feed", Convert.ToInt32(objectOverrideFeed).ToString());
                    dicResult.Add("Speed", Convert.ToInt32(objectOverrideSpeed).ToString());
                    dicResult.Add("Rapid", Convert.ToInt32(objectOverrideRapid).ToString());
                }
                return dicResult;
            }

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public string GetExecutionMode()
            {
                string sResult = string.Empty;
                // Returns an empty string when HeidenhainHelper.ExecutionModes is empty or there
                // is no COM object.
                if (HeidenhainHelper.ExecutionModes.Count > 0 && _object != null)
                {
                    // The enum member name is used as the key; a mode missing from ExecutionModes
                    // throws KeyNotFoundException.
                    sResult = HeidenhainHelper.ExecutionModes[_object.GetExecutionMode().ToString()];
                }
                return sResult;
            }

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public string GetProgramStatus()
            {
                string sResult = string.Empty;
                if (_object != null && HeidenhainHelper.ProgramStates.Count > 0 && _object != null)
                {
                    // Same lookup rule as GetExecutionMode, using HeidenhainHelper.ProgramStates;
                    // an unknown status name throws KeyNotFoundException.
                    sResult = HeidenhainHelper.ProgramStates[_object.GetProgramStatus().ToString()];
                }
                return sResult;
            }
        }

        /// <summary>
        /// Short-lived wrapper around the channel info list from the configuration interface; both
        /// machine methods that use it create and dispose one per call.
        /// </summary>
        private class HeidenhainChannelInfoList : IDisposable
        {
            private HeidenhainDNCLib.IJHChannelInfoList _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHChannelInfoList ComObject
            {
                get { return _object; }
            }

            public HeidenhainChannelInfoList(HeidenhainConfiguration p_oConfiguration)
            {
                try
                {
                    if (p_oConfiguration != null)
                    {
                        if (p_oConfiguration.ComObject != null)
                        {
                            // If GetChannelInfo throws, Dispose(false) runs before rethrowing,
                            // though the reference is still null at that point.
                            _object = p_oConfiguration.ComObject.GetChannelInfo();
                        }
                    }
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainChannelInfoList()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<int> GetChannelIds()
            {
                List<int> lstChannelIds = lstChannelIds = new List<int>();
                if (_object != null)
                {
                    if (_object.Count > 0)
                    {
                        foreach (HeidenhainDNCLib.IJHChannelInfo objectChannel in _object)
                        {
                            try
                            {
                                lstChannelIds.Add(objectChannel.lChannelId);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            finally
                            {
                                if (objectChannel != null)
                                {
                                    Marshal.ReleaseComObject(objectChannel);
                                }
                            }
                        }
                    }
                }
                return lstChannelIds;
            }

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<HeidenhainAxisInfo> GetAxisInfo()
            {
                List<HeidenhainAxisInfo> lstListAxisInfo = new List<HeidenhainAxisInfo>();
                if (_object != null)
                {
                    HeidenhainDNCLib.IJHAxisInfoList objectAxisInfoList = null;
                    if (_object.Count > 0)
                    {
                        foreach (HeidenhainDNCLib.IJHChannelInfo objectChannel in _object)
                        {
                            try
                            {
                                objectAxisInfoList = objectChannel.pAxisInfoList;
                                foreach (HeidenhainDNCLib.IJHAxisInfo objectAxis in objectAxisInfoList)
                                {
                                    try
                                    {
                                        // An axis type name missing from
                                        // HeidenhainHelper.AxisTypes throws KeyNotFoundException;
                                        // the axis is still released in finally.
                                        lstListAxisInfo.Add(new HeidenhainAxisInfo()
                                        {
                                            AxisId = objectAxis.lAxisId
                                            ,
                                            AxisType = HeidenhainHelper.AxisTypes[objectAxis.axisType.ToString()]
                                            ,
                                            AxisName = objectAxis.bstrAxisName
                                        });
                                    }
                                    catch (Exception)
                                    {
                                        throw;
                                    }
                                    finally
                                    {
                                        if (objectAxis != null)
                                        {
                                            Marshal.ReleaseComObject(objectAxis);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            finally
                            {
                                // The per-channel axis list is released and reset to null before
                                // the channel itself, so the next channel starts without a stale
                                // reference.
                                if (objectAxisInfoList != null)
                                {
                                    Marshal.ReleaseComObject(objectAxisInfoList);
                                }
                                objectAxisInfoList = null;
                                if (objectChannel != null)
                                {
                                    Marshal.ReleaseComObject(objectChannel);
                                }
                            }
                        }
                    }
                }
                return lstListAxisInfo;
            }
        }

        /// <summary>
        /// Holds the configuration interface from the root; created by Connect after the machine is
        /// available and used to open channel info lists.
        /// </summary>
        private class HeidenhainConfiguration : IDisposable
        {
            private HeidenhainDNCLib.IJHConfiguration _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHConfiguration ComObject
            {
                get { return _object; }
            }

            public HeidenhainConfiguration(HeidenhainMachine p_oMachine)
            {
                try
                {
                    if (p_oMachine != null)
                    {
                        if (p_oMachine.ComObject != null)
                        {
                            _object = (HeidenhainDNCLib.IJHConfiguration)p_oMachine.ComObject.GetInterface(HeidenhainDNCLib.DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHCONFIGURATION);
                        }
                    }

                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainConfiguration()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Wraps the root object cast to IJHConnection3 and keeps a back reference to the machine,
        /// used for PLC reads in GetActiveTool.
        /// </summary>
        public class HeidenhainConnection : IDisposable
        {
            HeidenhainMachine heidenhainMachine;
            private HeidenhainDNCLib.IJHConnection3 _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHConnection3 ComObject
            {
                get { return _object; }
            }

            public HeidenhainConnection(HeidenhainMachine p_oMachine)
            {
                {
                    if (p_oMachine != null)
                    {
                        if (p_oMachine.ComObject != null)
                        {
                            // This is a cast of the root, not a new interface request, so the
                            // wrapper and HeidenhainMachine._object share one runtime callable
                            // wrapper.
                            _object = (HeidenhainDNCLib.IJHConnection3)p_oMachine.ComObject;
                            heidenhainMachine = p_oMachine;
                        }
                    }
                }
            }

            ~HeidenhainConnection()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public int GetActiveTool()
            {
                int nResult = 0;
                bool bIsNCK = _object.cncType.ToString().EndsWith("_NCK");
                int.TryParse(heidenhainMachine.GetValueFromPLCData(bIsNCK ? @"\PLC\program\symbol\global\NN_DG_TOOL_NUMBER" : @"\PLC\MEMORY\W\330"), out nResult);
                return nResult;
            }
        }

        /// <summary>
        /// Short-lived wrapper around the cutter location list of one channel, obtained from the
        /// automatic interface.
        /// </summary>
        private class HeidenhainCutterLocationList : IDisposable
        {
            private HeidenhainDNCLib.IJHCutterLocationList _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHCutterLocationList ComObject
            {
                get { return _object; }
            }

            public HeidenhainCutterLocationList(HeidenhainAutomatic p_oAutomatic, int p_nChannelNumber)
            {
                try
                {
                    _object = p_oAutomatic.ComObject.GetCutterLocation(p_nChannelNumber);
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainCutterLocationList()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<AxisPositions> GetAxisPositions()
            {
                List<AxisPositions> lstAxisPositionsList = new List<AxisPositions>();
                if (_object != null)
                {
                    if (_object.Count > 0)
                    {
                        foreach (HeidenhainDNCLib.IJHCutterLocation objectChannel in _object)
                        {
                            try
                            {
                                // String.Format uses the current culture, so the decimal separator
                                // of the value text follows the host's settings; 12.3456 becomes
                                // "12.346" with a dot separator.
                                lstAxisPositionsList.Add(new AxisPositions()
                                {
                                    PositionsData = new List<PositionData>()
                                    {
                                        new PositionData()
                                        {
                                            Name = "Absolute"
                                            ,
                                            Value = string.Format("{0:0.000}", objectChannel.dPosition)
                                            ,
                                            Unit = objectChannel.bIsInch ? "inch" : "mm"
                                        }
                                        ,
                                        new PositionData()
                                        {
                                            Name = "Machine"
                                            ,
                                            Value = string.Format("{0:0.000}", objectChannel.dPosition)
                                            ,
                                            Unit = objectChannel.bIsInch ? "inch" : "mm"
                                        }
                                    }
                                });
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            finally
                            {
                                if (_object != null)
                                {
                                    Marshal.ReleaseComObject(objectChannel);
                                }
                            }
                        }
                    }
                }
                return lstAxisPositionsList;
            }
        }

        /// <summary>
        /// Wraps the data access interface. It is used both long-lived, owned by the machine after
        /// Connect, and per call inside getData.
        /// </summary>
        private class HeidenhainDataAccess : IDisposable
        {
            private HeidenhainDNCLib.JHDataAccess _object;
            private bool disposed;

            public HeidenhainDNCLib.JHDataAccess ComObject
            {
                get { return _object; }
            }

            private readonly string DEFAULT_ACCESS_PASSWORD = "<ACCESS_PASSWORD>";

            public HeidenhainDataAccess(HeidenhainMachine p_oMachine)
            {
                try
                {
                    // Unlike most wrappers, this constructor does not check the machine or its
                    // root for null; a null root throws here and is rethrown after Dispose(false).
                    _object = p_oMachine.ComObject.GetInterface(HeidenhainDNCLib.DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS);
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainDataAccess()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Uses FinalReleaseComObject, which drops every reference this runtime callable
            /// wrapper holds, not just one.
            /// </summary>
            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.FinalReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<string> GetTableRowData(string p_sPath, string p_sTableName)
            {
                List<string> lstColumnValues = new List<string>();
                HeidenhainDNCLib.IJHDataEntry objectDataEntry = null;
                HeidenhainDNCLib.IJHDataEntryPropertyList olstDataEntryPropertList = null;
                HeidenhainDNCLib.IJHDataEntryProperty objectDataEntryPropData = null;
                if (_object != null)
                {
                    try
                    {
                        // Path and table name are concatenated directly, so p_sPath must end with
                        // its own separator.
                        objectDataEntry = _object.GetDataEntry(p_sPath + p_sTableName);
                        if (objectDataEntry != null && objectDataEntry.childList != null)
                        {
                            foreach (HeidenhainDNCLib.IJHDataEntry objectChildDataEntry in objectDataEntry.childList)
                            {
                                try
                                {
                                    olstDataEntryPropertList = objectChildDataEntry.propertyList;
                                    if (olstDataEntryPropertList != null)
                                    {
                                        objectDataEntryPropData = olstDataEntryPropertList.get_property(HeidenhainDNCLib.DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_DATA);
                                        object objectVarValue = null;
                                        string sVarValueAsString = null;
                                        objectVarValue = objectDataEntryPropData.varValue;
                                        // A null value and a DBNull value both become the text
                                        // "<undefined>"; every other value uses its ToString.
                                        if (objectVarValue == null)
                                        {
                                            sVarValueAsString = "<undefined>";
                                        }
                                        else if (objectVarValue.GetType() == typeof(DBNull))
                                        {
                                            sVarValueAsString = "<undefined>";
                                        }
                                        else
                                        {
                                            sVarValueAsString = objectVarValue.ToString();
                                        }
                                        lstColumnValues.Add(sVarValueAsString);
                                        // The property is released and nulled inside the loop, so
                                        // the finally block below skips it; the finally handles
                                        // the case where an exception interrupts this step.
                                        if (objectDataEntryPropData != null)
                                        {
                                            Marshal.ReleaseComObject(objectDataEntryPropData);
                                        }
                                        objectDataEntryPropData = null;
                                    }
                                }
                                catch (Exception)
                                {
                                    throw;
                                }
                                finally
                                {
                                    if (objectDataEntryPropData != null)
                                    {
                                        Marshal.ReleaseComObject(objectDataEntryPropData);
                                    }
                                    objectDataEntryPropData = null;
                                    if (olstDataEntryPropertList != null)
                                    {
                                        Marshal.ReleaseComObject(olstDataEntryPropertList);
                                    }
                                    olstDataEntryPropertList = null;
                                    if (objectChildDataEntry != null)
                                    {
                                        Marshal.ReleaseComObject(objectChildDataEntry);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {

                        if (objectDataEntryPropData != null)
                        {
                            Marshal.ReleaseComObject(objectDataEntryPropData);
                        }
                        objectDataEntryPropData = null;
                        if (olstDataEntryPropertList != null)
                        {
                            Marshal.ReleaseComObject(olstDataEntryPropertList);
                        }
                        olstDataEntryPropertList = null;
                        if (objectDataEntry != null)
                        {
                            Marshal.ReleaseComObject(objectDataEntry);
                        }
                        objectDataEntry = null;
                    }
                }
                return lstColumnValues;
            }

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<List<string>> GetTableData(string p_sCNCType, string p_sTablePath, string p_sTableName, string p_sPassword = "")
            {
                List<List<string>> lstRowValues = new List<List<string>>();

                // Only "_NCK" controls get an access mode, with DEFAULT_ACCESS_PASSWORD replacing
                // a blank password. A null p_sCNCType throws NullReferenceException here.
                if (p_sCNCType.EndsWith("_NCK"))
                {
                    _object.SetAccessMode(HeidenhainDNCLib.DNC_ACCESS_MODE.DNC_ACCESS_MODE_TABLEDATAACCESS, string.IsNullOrWhiteSpace(p_sPassword) || p_sPassword == "" ? DEFAULT_ACCESS_PASSWORD : p_sPassword);
                }

                HeidenhainDNCLib.IJHDataEntry2 objectDataEntry = null;
                try
                {
                    // Values are requested in metric units, and path and table name are
                    // concatenated directly without a separator.
                    objectDataEntry = _object.GetDataEntry2(p_sTablePath + p_sTableName, HeidenhainDNCLib.DNC_DATA_UNIT_SELECT.DNC_DATA_UNIT_SELECT_METRIC, false);
                    if (objectDataEntry != null)
                    {
                        // Reads DATA values for the whole tree in one call before the child lists
                        // are walked.
                        objectDataEntry.ReadTreeValues(HeidenhainDNCLib.DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_DATA);
                        HeidenhainDNCLib.IJHDataEntry2List olstDataEntryList = null;
                        try
                        {
                            olstDataEntryList = objectDataEntry.childList2;
                            if (olstDataEntryList != null)
                            {
                                if (olstDataEntryList.Count > 0)
                                {
                                    HeidenhainDNCLib.JHDataEntryList olstDataEntryChildList = null;
                                    try
                                    {
                                        // childList2[0] is read here and again below; both refer
                                        // to the first child, whose children are the table rows.
                                        olstDataEntryChildList = objectDataEntry.childList2[0].childList;
                                        if (olstDataEntryChildList != null)
                                        {
                                            if (olstDataEntryChildList.Count > 0)
                                            {
                                                HeidenhainDNCLib.IJHDataEntry2List olstDataEntryChildList2 = null;
                                                try
                                                {
                                                    olstDataEntryChildList2 = objectDataEntry.childList2[0].childList2;
                                                    // Each row entry is released in finally after its
                                                    // columns are copied, so only one row COM object is
                                                    // held at a time.
                                                    foreach (HeidenhainDNCLib.JHDataEntry objectSubDataEntry in olstDataEntryChildList2)
                                                    {
                                                        try
                                                        {
                                                            List<string> lstColumnValues = new List<string>();
                                                            HeidenhainDNCLib.IJHDataEntry2List olstSubChildList2 = null;
                                                            try
                                                            {
                                                                olstSubChildList2 = objectSubDataEntry.childList2;
                                                                // Each child of a row is one column; a row with five
                                                                // children yields a list of five strings.
                                                                foreach (HeidenhainDNCLib.JHDataEntry objectSubChildDataEntry in olstSubChildList2)
                                                                {
                                                                    object objectDataValue = null;
                                                                    string sDataValue = null;
                                                                    objectDataValue = objectSubChildDataEntry[HeidenhainDNCLib.DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_DATA];
                                                                    sDataValue = null;
                                                                    if (objectDataValue != null)
                                                                    {
                                                                        sDataValue = objectDataValue.ToString();
                                                                        // Only the column named "T" has commas replaced with
                                                                        // dots, so "1,5" becomes "1.5"; other columns keep
                                                                        // the control's text.
                                                                        if (objectSubChildDataEntry.bstrName == "T")
                                                                        {
                                                                            sDataValue = sDataValue.Replace(",", ".");
                                                                        }
                                                                    }
                                                                    // A null value is added as null, keeping column
                                                                    // positions aligned; callers must guard such columns
                                                                    // before parsing.
                                                                    lstColumnValues.Add(sDataValue);
                                                                }
                                                            }
                                                            catch (Exception)
                                                            {
                                                                throw;
                                                            }
                                                            finally
                                                            {
                                                                if (olstSubChildList2 != null)
                                                                {
                                                                    Marshal.ReleaseComObject(olstSubChildList2);
                                                                }
                                                                olstSubChildList2 = null;
                                                            }
                                                            lstRowValues.Add(lstColumnValues);
                                                        }
                                                        catch (Exception)
                                                        {
                                                            throw;
                                                        }
                                                        finally
                                                        {
                                                            if (objectSubDataEntry != null)
                                                            {
                                                                Marshal.ReleaseComObject(objectSubDataEntry);
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    throw;
                                                }
                                                finally
                                                {
                                                    if (olstDataEntryChildList2 != null)
                                                    {
                                                        Marshal.ReleaseComObject(olstDataEntryChildList2);
                                                    }
                                                    olstDataEntryChildList2 = null;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        throw;
                                    }
                                    finally
                                    {
                                        if (olstDataEntryChildList != null)
                                        {
                                            Marshal.ReleaseComObject(olstDataEntryChildList);
                                        }
                                        olstDataEntryChildList = null;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        finally
                        {
                            if (olstDataEntryList != null)
                            {
                                Marshal.ReleaseComObject(olstDataEntryList);
                            }
                            olstDataEntryList = null;
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    if (objectDataEntry != null)
                    {
                        Marshal.ReleaseComObject(objectDataEntry);
                    }
                    objectDataEntry = null;
                }
                return lstRowValues;
            }
        }

        /// <summary>
        /// Wraps a single data entry at a path, obtained from a data access wrapper's COM object;
        /// getData creates one per call.
        /// </summary>
        private class HeidenhainDataEntry : IDisposable
        {
            private HeidenhainDNCLib.IJHDataEntry _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHDataEntry ComObject
            {
                get { return _object; }
            }

            public HeidenhainDataEntry(HeidenhainDataAccess p_oDataAccess, string p_sPath)
            {
                try
                {
                    _object = p_oDataAccess.ComObject.GetDataEntry(p_sPath);
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainDataEntry()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Takes ownership of the property COM object passed in: Dispose releases it, so the caller
        /// must not release it separately.
        /// </summary>
        private class HeidenhainDataEntryProperty : IDisposable
        {
            private HeidenhainDNCLib.IJHDataEntryProperty _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHDataEntryProperty ComObject
            {
                get { return _object; }
            }

            public HeidenhainDataEntryProperty(HeidenhainDNCLib.IJHDataEntryProperty p_oDataEntryProperty)
            {
                try
                {
                    _object = p_oDataEntryProperty;
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }

            }

            ~HeidenhainDataEntryProperty()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Wraps the error interface; GetErrors creates one per call and disposes it through using.
        /// </summary>
        private class HeidenhainError : IDisposable
        {
            private HeidenhainDNCLib.IJHError3 _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHError3 ComObject
            {
                get { return _object; }
            }

            public HeidenhainError(HeidenhainMachine p_oMachine)
            {
                try
                {
                    _object = p_oMachine.ComObject.GetInterface(HeidenhainDNCLib.DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHERROR);
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }

            }

            ~HeidenhainError()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<HeidenhainErrorEntryInfo> GetErrorEntryInfo()
            {
                List<HeidenhainErrorEntryInfo> lstResult = new List<HeidenhainErrorEntryInfo>();
                ConcurrentDictionary<string, string> dicErrorNumbers = new ConcurrentDictionary<string, string>();

                object oErrorGroup = null;
                object oErrorNumber = null;
                object oErrorClass = null;
                object oErrorText = null;
                object oChannel = null;
                if (_object != null)
                {
                    _object.GetFirstError(ref oErrorGroup, ref oErrorNumber, ref oErrorClass, ref oErrorText, ref oChannel);
                    // An error number of "0" from the first call means no errors, and the result
                    // is empty.
                    if (oErrorNumber.ToString() != "0")
                    {
                        do
                        {
                            string sErrorNumber = oErrorNumber.ToString();
                            // Errors are kept once per number. If the control reports 101, 205,
                            // 101 and then 0, the result holds two entries, 101 and 205, with the
                            // details of the first 101.
                            if (!dicErrorNumbers.ContainsKey(sErrorNumber))
                            {
                                lstResult.Add(new HeidenhainErrorEntryInfo()
                                {
                                    Channel = int.Parse(oChannel.ToString())
                                    ,
                                    Class = oErrorClass.ToString()
                                    ,
                                    Group = oErrorGroup.ToString()
                                    ,
                                    NumberAsText = sErrorNumber
                                    ,
                                    Text = oErrorText.ToString()
                                });
                                dicErrorNumbers.AddOrUpdate(sErrorNumber, sErrorNumber, (key, oldValue) => sErrorNumber);
                            }
                            // The next error overwrites all five ref values before the loop
                            // condition checks the new number.
                            _object.GetNextError(ref oErrorGroup, ref oErrorNumber, ref oErrorClass, ref oErrorText, ref oChannel);
                        }
                        while (oErrorNumber.ToString() != "0");
                    }
                }
                return lstResult;
            }
        }

        /// <summary>
        /// Wraps the file system interface from the root; used once per program file request.
        /// </summary>
        private class HeidenhainFileSystem : IDisposable
        {
            private HeidenhainDNCLib.IJHFileSystem _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHFileSystem ComObject
            {
                get { return _object; }
            }

            public HeidenhainFileSystem(HeidenhainMachine p_oMachine)
            {
                try
                {
                    if (p_oMachine != null)
                    {
                        if (p_oMachine.ComObject != null)
                        {
                            _object = p_oMachine.ComObject.GetInterface(HeidenhainDNCLib.DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHFILESYSTEM);
                        }
                    }
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainFileSystem()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public string GetCNCProgramFileContents(string p_sPathToHeidenhainFile)
            {
                string sContents = string.Empty;

                string sTempFolderPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
                // The subfolder name has one-second resolution in the yyyyMMddHHmmss pattern; the
                // folder is created only if it does not already exist.
                string sSubFolder = DateTime.Now.ToString("yyyyMMddHHmmss");
                string sDestinationDir = System.IO.Path.Combine(sTempFolderPath, sSubFolder);

                string sSourceFile = string.Empty;
                string sDestinationFile = string.Empty;

                try
                {
                    sDestinationFile = System.IO.Path.GetFileName(p_sPathToHeidenhainFile);

                    if (!System.IO.Directory.Exists(sDestinationDir))
                    {
                        System.IO.Directory.CreateDirectory(sDestinationDir);
                    }

                    sSourceFile = System.IO.Path.Combine(sDestinationDir, sDestinationFile);

                    // ReceiveFile copies the remote file to the local path built from the remote
                    // file name.
                    _object.ReceiveFile(p_sPathToHeidenhainFile, sSourceFile);

                    sContents = System.IO.File.ReadAllText(sSourceFile);

                    // The file is deleted before the folder because Directory.Delete without
                    // recursion only succeeds on an empty folder.
                    System.IO.File.Delete(sSourceFile);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    try
                    {
                        // Runs even when receiving or reading failed. If the file is still in the
                        // folder, Directory.Delete throws IOException, and that exception replaces
                        // the one from the try block.
                        System.IO.Directory.Delete(sDestinationDir);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                return sContents;
            }
        }

        /// <summary>
        /// Takes ownership of the property list COM object passed in; Dispose releases it.
        /// </summary>
        private class HeidenhainDataEntryPropertyList : IDisposable
        {
            private HeidenhainDNCLib.IJHDataEntryPropertyList _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHDataEntryPropertyList ComObject
            {
                get { return _object; }
            }

            public HeidenhainDataEntryPropertyList(HeidenhainDNCLib.IJHDataEntryPropertyList p_oDataEntryPropertyList)
            {
                try
                {
                    _object = p_oDataEntryPropertyList;
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }

            }

            ~HeidenhainDataEntryPropertyList()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Wraps the program position list from the automatic interface together with the selected
        /// program name returned alongside it.
        /// </summary>
        private class HeidenhainProgramPositionList : IDisposable
        {
            private HeidenhainDNCLib.IJHProgramPositionList _object;
            private bool disposed;

            /// <summary>
            /// Filled through the ref parameter of GetExecutionPoint in the constructor; it may
            /// stay null.
            /// </summary>
            private object _oSelectedProgram = null;
            public HeidenhainDNCLib.IJHProgramPositionList ComObject
            {
                get { return _object; }
            }

            private List<HeidenhainProgramInfo> _olstProgramInfo = new List<HeidenhainProgramInfo>();

            public HeidenhainProgramPositionList(HeidenhainAutomatic p_oAutomatic)
            {
                try
                {
                    // A single call returns both the position list and, through the ref argument,
                    // the selected program.
                    _object = p_oAutomatic.ComObject.GetExecutionPoint(ref _oSelectedProgram);
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainProgramPositionList()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<HeidenhainProgramInfo> GetHeidenhainProgramInfo()
            {
                if (_oSelectedProgram != null)
                {
                    if (_oSelectedProgram.ToString() != string.Empty)
                    {
                        try
                        {
                            _olstProgramInfo.Add(new HeidenhainProgramInfo()
                            {
                                ProgramName = _oSelectedProgram.ToString()
                            });
                        }
                        catch (Exception)
                        {
                            if (_oSelectedProgram != null)
                            {
                                Marshal.ReleaseComObject(_oSelectedProgram);
                            }
                            _oSelectedProgram = null;
                            throw;
                        }
                    }
                }
                // Each position COM object is released in finally after its values are copied.
                if (_object != null)
                {
                    if (_object.Count > 0)
                    {
                        foreach (HeidenhainDNCLib.IJHProgramPosition objectPosition in _object)
                        {
                            try
                            {
                                _olstProgramInfo.Add(new HeidenhainProgramInfo()
                                {
                                    ProgramName = objectPosition.programName
                                    ,
                                    LineNumber = objectPosition.blockNumber
                                    ,
                                    Line = objectPosition.blockContent
                                });
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            finally
                            {
                                if (objectPosition != null)
                                {
                                    Marshal.ReleaseComObject(objectPosition);
                                }
                            }
                        }
                    }
                }
                return _olstProgramInfo;
            }
        }

        /// <summary>
        /// Wraps the NC software version list obtained from a HeidenhainVersion wrapper.
        /// </summary>
        private class HeidenhainSoftwareVersionList : IDisposable
        {
            private HeidenhainDNCLib.IJHSoftwareVersionList _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHSoftwareVersionList ComObject
            {
                get { return _object; }
            }

            public HeidenhainSoftwareVersionList(HeidenhainVersion p_oVersion)
            {
                try
                {
                    _object = p_oVersion.ComObject.GetVersionNcSoftware();
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainSoftwareVersionList()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<HeidenhainNcSoftwareInfo> GetHeidenhainNcSoftwareInfo()
            {
                List<HeidenhainNcSoftwareInfo> lstResult = new List<HeidenhainNcSoftwareInfo>();
                if (_object != null)
                {
                    if (_object.Count > 0)
                    {
                        foreach (HeidenhainDNCLib.IJHSoftwareVersion objectSoftwareVersion in _object)
                        {
                            try
                            {
                                lstResult.Add(new HeidenhainNcSoftwareInfo()
                                {
                                    SoftwareComponentType = HeidenhainHelper.DncSoftwareComponentTypes[objectSoftwareVersion.softwareType.ToString()]
                                    ,
                                    SoftwareId = objectSoftwareVersion.bstrIdentNr
                                    ,
                                    SoftwareName = objectSoftwareVersion.bstrSoftwareType
                                    ,
                                    SoftwareDescription = objectSoftwareVersion.bstrDescription
                                });
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            finally
                            {
                                if (objectSoftwareVersion != null)
                                {
                                    Marshal.ReleaseComObject(objectSoftwareVersion);
                                }
                            }
                        }
                    }
                }
                return lstResult;
            }
        }

        /// <summary>
        /// Wraps the version interface from the root. It opens the software version list, which is
        /// released by its own using before this wrapper is released by the machine's using.
        /// </summary>
        private class HeidenhainVersion : IDisposable
        {
            private HeidenhainDNCLib.IJHVersion _object;
            private bool disposed;
            public HeidenhainDNCLib.IJHVersion ComObject
            {
                get { return _object; }
            }

            public HeidenhainVersion(HeidenhainMachine p_oMachine)
            {
                try
                {
                    if (p_oMachine != null)
                    {
                        if (p_oMachine.ComObject != null)
                        {
                            _object = p_oMachine.ComObject.GetInterface(HeidenhainDNCLib.DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHVERSION);
                        }
                    }
                }
                catch (Exception)
                {
                    Dispose(false);
                    throw;
                }
            }

            ~HeidenhainVersion()
            {
                Dispose(false);
            }

            #region destructor helpers
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (_object != null)
                {
                    if (_object != null)
                    {
                        Marshal.ReleaseComObject(_object);
                    }
                    _object = null;
                }
            }
            #endregion

            [HandleProcessCorruptedStateExceptions]
            [SecurityCritical]
            public List<HeidenhainNcSoftwareInfo> GetHeidenhainNcSoftwareInfo()
            {
                List<HeidenhainNcSoftwareInfo> lstResult = new List<HeidenhainNcSoftwareInfo>();
                using (HeidenhainSoftwareVersionList objectSoftwareVersionList = new HeidenhainSoftwareVersionList(this))
                {
                    lstResult = objectSoftwareVersionList.GetHeidenhainNcSoftwareInfo();
                }
                return lstResult;
            }
        }
        #endregion
    }
}
