using Elleza.DX.Common.BusinessLogic;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.Configuration;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.Focas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;

namespace Elleza.DX.Common.Focas
{
    /// <summary>
    /// This class defines the FOCAS wrapper class for communicating with CNC machine controls. The interface 'IFocusWrapper' defines the basic requirements for any FOCAS implementation.
    /// </summary>
    public class CFocusWrapper : IFocusWrapper
    {
        #region Constants

        // String tooling option values to use with ReadToolOffsets
        private static readonly string DMG_MORI_NT_MACHINE_TOOLING = "DMG Mori NT Machine Tooling";

        private static readonly string DMG_MORI_NMV_MACHINE_TOOLING = "DMG Mori NMV Machine Tooling";

        private static readonly string NAKAMURA_TOME_SUPER_NTY3_MACHINE_TOOLING = "Nakamura-Tome Super NTY3 Machine Tooling";

        private static readonly uint DMG_MORI_NT_PCODE_TOOL_OFFSETS_START = 29600;
        
        private static readonly uint DMG_MORI_NT_PCODE_TOOL_OFFSETS_PER_OFFSET_NUMBER = 10;

        private static readonly uint DMG_MORI_NT_PCODE_TOOL_OFFSETS_COUNT = 80;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START = 2001;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_COUNT = 1000;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_X = 2001;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_Z = 2101;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_R = 2201;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_T = 2301;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_Y = 2401;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_X = 2701;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_Z = 2801;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_R = 2901;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_T = 2301;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_Y = 2451;

        private static readonly uint NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_AXIS_RANGE = 100; // 100 per X Z R T Y 

        #endregion Constants

        #region Enums

        /// <summary>
        /// Defines the different types of status values that can be retrieved via the FOCAS connection.
        /// </summary>
        public enum StatusInfoMembers
        {
            ControllerMode,
            EstopState,
            RunState
        }

        /// <summary>
        /// Used to know what information type is being requested from the control in getStatusInformation.
        /// </summary>
        private enum StatusInfo
        {
            Aut,
            Emergency,
            Run
        }

        /// <summary>
        /// A bit mask enum for all the possible signals that can be retrieved via FOCAS.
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
            AutomaticOperationHalt = 4096
        }

        #endregion Enums

        #region Properties

        public ushort LibraryHandle
        {
            get
            {
                return m_hLibraryHandle;
            }
        }

        #endregion Properties

        #region Member Variables

        // C3 handle for connection to the CNC.  Set to 0 if disconnected
        private ushort m_hLibraryHandle;

        // Work offset count the control supports
        private short m_shWorkOffsetCount;

        /// <summary>
        /// What the path minimum value is.
        /// </summary>
        private short m_shMinPath;

        /// <summary>
        /// The received maximum path.
        /// </summary>
        private short m_shMaxPath;

        // The dictionary of axis names and axis info [pathNum, dict[axNum, axIdChar]]
        private Dictionary<short, Dictionary<short, char>> m_dictAxisNames;

        // CNC system information of the attached CNC
        private CFocasCNCSystemInfo m_oCNCSysInfo;

        private string m_sEquipmentName;

        #endregion Member Variables

        #region Constructors

        public CFocusWrapper()
        {
            m_shMinPath = 0;
            m_shMaxPath = 0;
            m_sEquipmentName = null;
        }

        /// <summary>
        /// Overloaded constructor for logging operation for equipment name and source.
        /// </summary>
        /// <param name="p_sEquipmentName">Name of equipment.</param>
        public CFocusWrapper(string p_sEquipmentName) : this()
        {
            m_sEquipmentName = p_sEquipmentName;
        }

        #endregion Constructors

        #region Helper Methods

        /// <summary>
        /// Provides verbose logging.
        /// </summary>
        /// <param name="p_sMsg">Message to output.</param>
        private void logVerbose(string p_sMsg)
        {
            if (!String.IsNullOrEmpty(m_sEquipmentName))
            {
                DXLogger.Equipment(p_sMsg, m_sEquipmentName, LogHelper.EquipmentAppenderType.Verbose);
            }
        }

        #endregion Helper Methods

        #region IFocusWrapper Methods

        /// <summary>
        /// Connect through a Ethernet connection to the FOCAS service.
        /// </summary>
        /// <param name="p_sIP"></param>
        /// <param name="p_ushPort"></param>
        /// <param name="p_nTimeoutMilliseconds"></param>
        /// <param name="p_nConnectTimeout"></param>
        /// <returns></returns>
        public bool ConnectEthernet(string p_sIP, ushort p_ushPort, int p_nTimeoutMilliseconds, int p_nConnectTimeout = 0)
        {
            ushort ushLibraryHandle;

            // Converts the millisecond timeout to whole seconds. Anything under 1000 ms becomes 1
            // second, and larger values are truncated, so 2500 ms becomes 2 seconds.
            int nTimeoutInSeconds = p_nTimeoutMilliseconds < 1000 ? 1 : p_nTimeoutMilliseconds / 1000;

            // Added for rare connection issues.
            if (p_nConnectTimeout != 0)
            {
                nTimeoutInSeconds = p_nConnectTimeout < 1000 ? 1 : p_nConnectTimeout / 1000;
            }

            logVerbose("CFocusWrapper.ConnectEthernet: calling cnc_allclibhndl3...");
            // On success the handle is kept in m_hLibraryHandle and every later call in this class
            // goes through it, so this must run before anything else.
            short fret = Focas1.cnc_allclibhndl3(p_sIP, p_ushPort, nTimeoutInSeconds, out ushLibraryHandle);
            if (fret != Focas1.EW_OK)
            {
                // Only called when the result is not EW_OK, so a refused or timed-out connection
                // leaves the stored handle unchanged.
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(fret, FocasFunctionType.CNC), String.Format("CFocusWrapper.ConnectEthernet: cnc_allclibhndl3(ip='{0}',port={1},timeout={2})", p_sIP, p_ushPort, nTimeoutInSeconds));
            }

            m_hLibraryHandle = ushLibraryHandle;

            logVerbose(String.Format("CFocusWrapper.ConnectEthernet: cnc_allclibhndl3 returned with handle #\"{0}\".", m_hLibraryHandle));

            return true;
        }

        /// <summary>
        /// Connect to the control and setup initial information.
        /// </summary>
        /// <returns></returns>
        public bool SetupDCI()
        {
            logVerbose("CFocusWrapper.SetupDCI: calling cnc_rdzofsinfo...");
            // The work offset count read here bounds the offset loop in ReadWorkOffsets, which
            // reads nothing until SetupDCI has run.
            SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(Focas1.cnc_rdzofsinfo(m_hLibraryHandle, out m_shWorkOffsetCount), FocasFunctionType.CNC), String.Format("CFocusWrapper.SetupDCI: cnc_rdzofsinfo([a]={0})", m_shWorkOffsetCount));
            logVerbose(String.Format("CFocusWrapper.SetupDCI: cnc_rdzofsinfo returned with work offset count {0}...", m_shWorkOffsetCount));

            // Starting with a new dictionary drops the axis names cached for a previous
            // connection, so GetAxisNames reads the current path fresh.
            m_dictAxisNames = new Dictionary<short, Dictionary<short, char>>();
            short currentPath = Int16.Parse(cnc_getpath(true));
            // Fills the axis name cache for the current path only. Other paths are filled the
            // first time GetAxisNames runs while they are selected.
            GetAxisNames();

            // Cached for GetActiveBlock. GetCNCType switches through every path and then restores
            // the current one.
            m_oCNCSysInfo = GetCNCType();

            return true;
        }

        /// <summary>
        /// While not really used for FOCAS this method is here as a convenience for getting the path range that is available on a
        /// machine. This method is used by the CDCIConnection object and spans all control wrapper types. The FOCAS function to
        /// retrieve this information (cnc_getpath()) throws an exception if it fails, so this method in turn needs to set the path
        /// range to a safe default. In the case of FOCAS the path range is always at least 1, and possibly more. This sets the range
        /// to 1 by default.
        /// </summary>
        public void SetupPathRange()
        {
            // FOCAS paths are numbered from 1.
            m_shMinPath = 1;
            // If the maximum path cannot be parsed, the range collapses to the single path 1.
            // cnc_getpath(false) still throws on a FOCAS error, and that exception is not caught
            // here.
            if (!Int16.TryParse(cnc_getpath(false), out m_shMaxPath))
            {
                m_shMaxPath = m_shMinPath;
            }
        }

        /// <summary>
        /// Called to get data at a particular address as retrieved from the PMC via FOCAS.
        /// </summary>
        /// <param name="p_shAddressType">Which address the PMC should use to go to the address.</param>
        /// <param name="p_ushAddress">The PMC address.</param>
        /// <param name="p_ushBitNum">The code of the bit to retrieve from when the data is retrieved.</param>
        /// <param name="p_shPath">The path to get the information from if any.</param>
        /// <returns>Returns a string value of the bit that is retrieved.</returns>
        public string GetBitFromPMCAddress(short p_shAddressType, ushort p_ushAddress, ushort p_ushBitNum, short p_shPath = 0)
        {
            // Data type 0 asks pmc_rdpmcrng for byte data, so only cdata[0] is used below.
            short datatype = 0; // 0 = Byte
            ushort numOfData = 9;
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            short fStatus;
            int data = 0;

            // Each path owns a block of 1000 PMC addresses. Path 2 with address 4 gives (2 - 1) *
            // 1000 + 4 = 1004. A path of 0 or less means the path currently selected on the
            // control.
            ushort addr = (ushort)(((p_shPath > 0 ? p_shPath : Int16.Parse(cnc_getpath(true))) - 1) * 1000 + p_ushAddress);

            // Retrieve the data from the command address in the PMC.
            fStatus = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shAddressType, (short)datatype,
                addr, addr, (ushort)numOfData, pmcData);
            // Any non-zero PMC return throws before the bit is extracted.
            check_pmc_rdwrpmcrng_return(fStatus);

            // Extract the value of the desired bit from the PMC bit.
            data = getBitValue(pmcData.cdata[0], p_ushBitNum);

            return data.ToString();
        }

        /// <summary>
        /// Gets the block number in context of the active block.
        /// </summary>
        /// <returns></returns>
        public string GetBlockNumber()
        {
            logVerbose("CFocusWrapper.GetBlockNumber: calling cnc_rdactpt...");
            int prog_num = 0;
            int seqnum = 0;
            short dummy;
            dummy = Focas1.cnc_rdactpt(m_hLibraryHandle, out prog_num, out seqnum);

            // EW_REJECT, EW_MODE and EW_NOOPT are only logged. The method then returns the initial
            // value, "0", instead of throwing.
            if (dummy == Focas1.EW_REJECT)
            {
                DXLogger.Equipment("CFocusWrapper.GetBlockNumber: The CNC rejected the call. The CNC may not be in a state for it.", m_sEquipmentName, LogHelper.EquipmentAppenderType.Info);
            }
            else if (dummy == Focas1.EW_MODE)
            {
                DXLogger.Equipment("CFocusWrapper.GetBlockNumber: The CNC mode doesn't support the call.", m_sEquipmentName, LogHelper.EquipmentAppenderType.Info);
            }
            else if (dummy == Focas1.EW_NOOPT)
            {
                DXLogger.Equipment("CFocusWrapper.GetBlockNumber: No option available. An extended drive/function may be necessary.", m_sEquipmentName, LogHelper.EquipmentAppenderType.Info);
            }
            else
            {
                // Every other return code goes to the helper, which decides whether to throw.
                SFocasHelper.ThrowExceptionIfNecessary(dummy, String.Format("CFocusWrapper.GetBlockNumber: cnc_rdactpt({0}, out {1}, out {2})", m_hLibraryHandle, prog_num, seqnum));
            }

            logVerbose(String.Format("CFocusWrapper.GetBlockNumber: cnc_rdactpt returned with prog #{0} and block #{1}.", prog_num, seqnum));
            
            return seqnum.ToString();
        }

        /// <summary>
        /// Gets the part count in context of the FANUC controller.
        /// </summary>
        /// <returns></returns>
        public string GetPartCount()
        {
            // Parameter 6711 is read as a 4-byte value through ldata, and axis 0 means it is not
            // axis-specific.
            short param_num = 6711;
            short axis_op = 0;
            short length = 8;
            Focas1.IODBPSD_1 partcount_data = new Focas1.IODBPSD_1();
            logVerbose("CFocusWrapper.GetPartCount: calling cnc_rdparam...");
            short dummy = Focas1.cnc_rdparam(m_hLibraryHandle, param_num, axis_op, length, partcount_data);
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC),
                    String.Format("CFocusWrapper.GetPartCount: cnc_rdparam(a={0},b={1},c={2})", param_num, axis_op, length));
            }

            logVerbose(String.Format("CFocusWrapper.GetPartCount: cnc_rdparam returned \"{0}\".", partcount_data.ldata));
            return partcount_data.ldata.ToString();
        }

        /// <summary>
        /// Reads the System Parameters from the MTB with this method.
        /// </summary>
        /// <param name="p_paramName">System Parameter Name</param>
        /// <param name="p_axis">Name of the axis identification</param>
        /// <param name="p_length">Length of the parameter</param>
        /// <returns></returns>
        public String GetParameter(String p_paramName, String p_axis = "", Int16 p_length = 8)
        {
            // Also fills the axis name cache for the current path if it is not there yet.
            var axisNames = GetAxisNames();

            short axisOP;
            if (String.IsNullOrEmpty(p_axis))
            {
                axisOP = 0;
            }
            else
            {
                // If no axis letter matches, FirstOrDefault returns a default pair whose key is 0,
                // so an unknown axis letter is read as a non-axis parameter.
                axisOP = axisNames.FirstOrDefault(x => p_axis == x.Value.ToString()).Key;
            }
            
            // The buffer length is 4 header bytes plus p_length for a plain parameter, or p_length
            // times 8 axes for an axis parameter. A 4-byte axis parameter gives 4 + 4 * 8 = 36
            // bytes; a plain 4-byte parameter gives 8.
            short singleAxisLength = (axisOP < 1 ? (short)1 : (short)8);
            short length = (short)(4 + p_length * singleAxisLength);

            Focas1.IODBPSD_1 param_data_1 = new Focas1.IODBPSD_1();
            Focas1.IODBPSD_3 param_data_3 = new Focas1.IODBPSD_3();
            
            // Attempt to parse param name
            short paramName;
            // If the name is not numeric, nothing is read, and the empty structures below produce
            // a zero or "UNKNOWN" result.
            if (Int16.TryParse(p_paramName, out paramName))
            {
                short dummy = 0;
                logVerbose("CFocusWrapper.GetParameter: calling cnc_rdparam...");
                if (axisOP == 0)
                {
                    dummy = Focas1.cnc_rdparam(m_hLibraryHandle, paramName, axisOP, length, param_data_1);
                }
                else
                {
                    // Axis -1 asks the control for the parameter on every axis at once. The wanted
                    // axis is picked from the returned array afterwards.
                    dummy = Focas1.cnc_rdparam(m_hLibraryHandle, paramName, -1, length, param_data_3);
                }
                
                if (dummy != Focas1.EW_OK)
                {
                    SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy,
                        FocasFunctionType.CNC), String.Format("CFocusWrapper.GetParameter: cnc_rdparam(a={0},b={1},c={2})", paramName, axisOP, length));
                }

                logVerbose(String.Format("CFocusWrapper.GetParameter: cnc_rdparam returned \"{0}\".", param_data_1.ldata));
            }

            if (axisOP > 0 || axisOP == -1)
            {
                if (axisOP == -1)
                {
                    return GetAllAxesParamData(param_data_3, p_length);
                }
                else
                {
                    return GetSingleAxesParamData(param_data_3, p_length, axisOP);
                }
            }
            else
            {
                // Sizes 1, 2 and 4 choose the matching union member. Any other size falls back to
                // the 4-byte value.
                switch (p_length)
                {
                    case 1:
                        return param_data_1.cdata.ToString();
                    case 2:
                        return param_data_1.idata.ToString();
                    case 4:
                        return param_data_1.ldata.ToString();
                    default:
                        return param_data_1.ldata.ToString();
                }
            }
        }
               
        /// <summary>
        /// Converts the REALPRM parameter to a string.
        /// </summary>
        /// <param name="p_realPrm"></param>
        /// <returns></returns>
        public string REALPRMToString(Focas1.REALPRM p_realPrm)
        {
            // Returned when the structure is null.
            var result = "UNKNOWN";

            if (p_realPrm != null)
            {
                var value = p_realPrm.prm_val.ToString();

                // Pads with leading zeros so the decimal point can be inserted. prm_val 1234 with
                // dec_val 2 gives "12.34", and prm_val 5 with dec_val 3 gives "005", which becomes
                // ".005".
                if (p_realPrm.dec_val > 0)
                {
                    if (value.Length < p_realPrm.dec_val)
                    {
                        while (value.Length < p_realPrm.dec_val)
                        {
                            value = "0" + value;
                        }
                    }

                    value = value.Insert((value.Length - p_realPrm.dec_val), ".");
                }

                result = value;
            }
            
            return result;
        }

        /// <summary>
        /// Gets the parameter value of a single axes.
        /// </summary>
        /// <param name="p_oIDBPSD_3"></param>
        /// <param name="p_shByteSize"></param>
        /// <param name="p_shAxis"></param>
        /// <returns></returns>
        public string GetSingleAxesParamData(Focas1.IODBPSD_3 p_oIDBPSD_3, short p_shByteSize, short p_shAxis)
        {
            logVerbose("CFocusWrapper.GetSingleAxesParamData: calling cnc_sysinfo...");
            Focas1.ODBSYS odbSys = new Focas1.ODBSYS();
            // The axis count comes from the currently selected path and is sent as ASCII digits in
            // odbSys.axes.
            if (Focas1.cnc_sysinfo(m_hLibraryHandle, odbSys) != Focas1.EW_OK)
            {
                throw new Exception("Could not determine axes info.");
            }
            logVerbose("CFocusWrapper.GetSingleAxesParamData: cnc_sysinfo returned.");
            var strAxes = new string(odbSys.axes);
            var nAxes = int.Parse(strAxes);
            // Turns the 1-based axis number into an array index and clamps it to the axes that
            // exist. With 3 axes, axis 5 gives index 2, and axis 0 gives index 0.
            var adjustmentForArrayIndexing = (p_shAxis > nAxes) ? (nAxes - 1) : (p_shAxis - 1);
            if (adjustmentForArrayIndexing < 0)
            {
                adjustmentForArrayIndexing = 0;
            }
            var result = "UNKNOWN";
            // Byte sizes other than 1, 2 or 4 return "UNKNOWN".
            switch (p_shByteSize) {
                case 1:
                    result = p_oIDBPSD_3.datas.cdatas[adjustmentForArrayIndexing].ToString();
                    break;
                case 2:
                    result = p_oIDBPSD_3.datas.idatas[adjustmentForArrayIndexing].ToString();
                    break;
                case 4:
                    result = p_oIDBPSD_3.datas.ldatas[adjustmentForArrayIndexing].ToString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gets the parameter value of a single axes 2.
        /// </summary>
        /// <param name="p_oIDBPSD_4"></param>
        /// <param name="p_shAxis"></param>
        /// <returns></returns>
        public string GetSingleAxesParamData2(Focas1.IODBPSD_4 p_oIDBPSD_4, short p_shAxis)
        {
            logVerbose("CFocusWrapper.GetSingleAxesParamData2: calling cnc_sysinfo...");
            Focas1.ODBSYS odbSys = new Focas1.ODBSYS();
            if (Focas1.cnc_sysinfo(m_hLibraryHandle, odbSys) != Focas1.EW_OK)
            {
                throw new Exception("Could not determine axes info.");
            }
            logVerbose("CFocusWrapper.GetSingleAxesParamData2: cnc_sysinfo return.");
            var strAxes = new string(odbSys.axes);
            var nAxes = int.Parse(strAxes);
            int adjustmentForArrayIndexing;
            if(p_shAxis <= nAxes)
            {
                adjustmentForArrayIndexing = p_shAxis - 1;
            }
            else
            {
                adjustmentForArrayIndexing = nAxes - 1;
            }
            var result = "UNKNOWN";
            // Selects the value by p_shAxis, from 1 to 8. Any other axis number returns "UNKNOWN".
            switch(p_shAxis)
            {
                case 1:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata1);
                    break;
                case 2:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata2);
                    break;
                case 3:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata3);
                    break;
                case 4:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata4);
                    break;
                case 5:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata5);
                    break;
                case 6:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata6);
                    break;
                case 7:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata7);
                    break;
                case 8:
                    result = REALPRMToString(p_oIDBPSD_4.rdatas.rdata8);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gets the parameter value of all axes 2.
        /// </summary>
        /// <param name="p_oIDBPSD_4"></param>
        /// <returns></returns>
        public string GetAllAxesParamData2(Focas1.IODBPSD_4 p_oIDBPSD_4)
        {
            logVerbose("CFocusWrapper.GetAllAxesParamData2: calling cnc_sysinfo...");
            Focas1.ODBSYS odbSys = new Focas1.ODBSYS();
            if (Focas1.cnc_sysinfo(m_hLibraryHandle, odbSys) != Focas1.EW_OK)
            {
                throw new Exception("Could not determine axes info.");
            }
            logVerbose("CFocusWrapper.GetAllAxesParamData2: cnc_sysinfo returned.");
            var strAxes = new string(odbSys.axes);
            var nAxes = int.Parse(strAxes);
            StringBuilder stbResult = new StringBuilder();
            // Joins one value per axis with ", ". Three axes give "a, b, c". Only the first 8 axes
            // have a matching field.
            for (int i = 0; i < nAxes; i++)
            {
                switch (i)
                {
                    case 0:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata1));
                        break;
                    case 1:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata2));
                        break;
                    case 2:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata3));
                        break;
                    case 3:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata4));
                        break;
                    case 4:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata5));
                        break;
                    case 5:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata6));
                        break;
                    case 6:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata7));
                        break;
                    case 7:
                        stbResult.Append(REALPRMToString(p_oIDBPSD_4.rdatas.rdata8));
                        break;
                }

                if (i < (nAxes - 1))
                {
                    stbResult.Append(", ");
                }
            }
            var result = stbResult.ToString();
            return result;
        }

        /// <summary>
        /// Gets the parameter value of all axes.
        /// </summary>
        /// <param name="p_oIDBPSD_3"></param>
        /// <param name="p_shByteSize"></param>
        /// <returns></returns>
        public string GetAllAxesParamData(Focas1.IODBPSD_3 p_oIDBPSD_3, short p_shByteSize)
        {
            logVerbose("CFocusWrapper.GetAllAxesParamData: calling cnc_sysinfo...");
            Focas1.ODBSYS odbSys = new Focas1.ODBSYS();
            if (Focas1.cnc_sysinfo(m_hLibraryHandle, odbSys) != Focas1.EW_OK)
            {
                throw new Exception("Could not determine axes info.");
            }
            logVerbose("CFocusWrapper.GetAllAxesParamData: cnc_sysinfo returned.");
            var strAxes = new string(odbSys.axes);
            var nAxes = int.Parse(strAxes);
            StringBuilder stbResult = new StringBuilder();
            // Same layout as GetAllAxesParamData2, but reads the integer arrays for byte sizes 1,
            // 2 or 4. For any other size, only the separators are written.
            for (int i = 0; i < nAxes; i++)
            {
                switch (p_shByteSize)
                {
                    case 1:
                        stbResult.Append(p_oIDBPSD_3.datas.cdatas[i].ToString());
                        break;
                    case 2:
                        stbResult.Append(p_oIDBPSD_3.datas.idatas[i].ToString());
                        break;
                    case 4:
                        stbResult.Append(p_oIDBPSD_3.datas.ldatas[i].ToString());
                        break;
                }

                if (i < (nAxes - 1))
                {
                    stbResult.Append(", ");
                }
            }
            var result = stbResult.ToString();
            return result;
        }

        /// <summary>
        /// Retrieves the cycling value of the door connected to the software for the selected path.
        /// </summary>
        /// <param name="p_allPaths"></param>
        /// <param name="p_path">The path to use when getting the value. Passed in as a string instead of a number because other control types pass in non-numbers.</param>
        /// <returns>The cycling value for a path in terms of the door being closed.</returns>
        public string GetCycling(bool p_allPaths, string p_path)
        {
            // In all-paths mode the answer is "1" as soon as any path reports cycling, and "0"
            // only if none do.
            if (p_allPaths)
            {
                int maxPathNumber = Int32.Parse(cnc_getpath(false));
                for (int i = 1; i <= maxPathNumber; i++)
                {
                    // Path numbers become PMC offsets here: path 1 gives 0 and path 2 gives 1000.
                    if (getCycling(GetPathAdjustment(i.ToString())) == 1)
                    {
                        return "1";
                    }
                }

                return "0";
            }
            return getCycling(GetPathAdjustment(p_path)).ToString();
        }

        /// <summary>
        /// Gets cycling information via the PMC for a path.
        /// </summary>
        /// <param name="p_pathAdjust">The path to use when getting the value.</param>
        /// <returns>The cycling value for a path in terms of the door being closed.</returns>
        private int getCycling(ushort p_pathAdjust)
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            short datatype = 0; // 0 = Byte
            Int16 fromAdd = (Int16)p_pathAdjust;
            Int16 toAdd = (Int16)p_pathAdjust;
            Int16 numOfData = 9;
            // Address type 1 selects F addresses, so this reads F0000 for path 1 and F1000 for
            // path 2.
            Int16 addressType = 1; // F Address
            logVerbose("CFocusWrapper.getCycling: calling pmc_rdpmcrng...");
            short fstatus = Focas1.pmc_rdpmcrng(m_hLibraryHandle, addressType, datatype, (UInt16)fromAdd, (UInt16)toAdd, (UInt16)numOfData, pmcData);
            logVerbose("CFocusWrapper.getCycling: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(fstatus);

            // Cycling is bit 5 of that byte.
            int data = getBitValue(pmcData.cdata[0], 5);

            return data;
        }

        /// <summary>
        /// Gets the blockskip via FOCAS for a specified path in as a 1 or 0.
        /// </summary>
        /// <param name="p_shPath">The path to use when getting the value.</param>
        /// <returns>The block skip of the path.</returns>
        public String GetBlockSkip(short p_shPath = 0)
        {
            // Address type 5, byte 4, bit 3 of the path's block.
            return GetBitFromPMCAddress(5, 4, 3, p_shPath);
        }
        
        /// <summary>
        /// Gets the dry run via FOCAS for a specified path in as a 1 or 0.
        /// </summary>
        /// <param name="p_shPath">The path to use when getting the value.</param>
        /// <returns>The dry run value of a paths dry run.</returns>
        public String GetDryRun(short p_shPath = 0)
        {
            // Same byte as GetBlockSkip, bit 7.
            return GetBitFromPMCAddress(5, 4, 7, p_shPath);
        }

        /// <summary>
        /// Gets the feed hold value.
        /// </summary>
        /// <returns>The feed hold value.</returns>
        public string GetFeedHold()
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            short datatype = 0; // 0 = Byte
            Int16 fromAdd;
            Int16 toAdd;
            Int16 numOfData = 9;
            Int16 addressType = 1; // F Address
            short fstatus;
            int data = 0;
            // The path index here is 0-based, so path 1 reads F0000, path 2 reads F1000, and so
            // on.
            short num_of_paths = Int16.Parse(cnc_getpath(false));
            for (short i = 0; i < num_of_paths; i++)
            {
                UInt16 index = (UInt16)i;
                // The multiply is done as UInt16, so path index 3 gives 3000.
                index *= 1000;
                fromAdd = (Int16)index;
                toAdd = (Int16)index;

                logVerbose("CFocusWrapper.GetFeedHold: calling pmc_rdpmcrng...");
                fstatus = Focas1.pmc_rdpmcrng(m_hLibraryHandle, addressType, datatype, (UInt16)fromAdd, (UInt16)toAdd, (UInt16)numOfData, pmcData);
                logVerbose("CFocusWrapper.GetFeedHold: pmc_rdpmcrng returned.");
                check_pmc_rdwrpmcrng_return(fstatus);

                // Feed hold is bit 4. The loop stops at the first path where it is set, so the
                // result is "1" if any path is in feed hold.
                data = getBitValue(pmcData.cdata[0], 4);

                if (data == 1)
                {
                    break;
                }
            }

            return data.ToString();
        }

        public int DMGMoriToolManagementFunction()
        {
            // Bit 2 of K0015 is read here. ReadToolOffsets only builds DMG Mori NT tool offsets
            // when this returns 0.
            var strAddress = "K0015";

            logVerbose("CFocusWrapper.DMGMoriToolManagementFunction: Getting address ID code for address \"" + strAddress + "\"...");

            var shAddressIDCode = CFanucAddressingUtil.GetAddressIDCode(strAddress);

            logVerbose(String.Format("CFocusWrapper.DMGMoriToolManagementFunction: Got address ID code \"{0}\" for address \"{1}\".", shAddressIDCode, strAddress));

            ushort ushBitNum = 2;
            
            logVerbose(String.Format("CFocusWrapper.DMGMoriToolManagementFunction: Reading first byte from PMC for address \"{0}\", ID code \"{1}\"...", strAddress, shAddressIDCode));

            var byteValue = ReadFirstByteFromPMC(new List<String>() { strAddress }, FanucAddressDataType.Byte, shAddressIDCode);

            logVerbose(String.Format("CFocusWrapper.DMGMoriToolManagementFunction: Read first byte \"{0}\" from PMC for address \"{1}\", ID code \"{2}\".", byteValue, strAddress, shAddressIDCode));

            logVerbose(String.Format("CFocusWrapper.DMGMoriToolManagementFunction: Getting bit value from bit position {0} from \"{1}\"...", ushBitNum, byteValue));
            
            var nResult = getBitValue(byteValue, ushBitNum);

            logVerbose(String.Format("CFocusWrapper.DMGMoriToolManagementFunction: Got bit value {0} from bit position {1} from \"{2}\".", nResult, ushBitNum, byteValue));

            return nResult;
        }

        /// <summary>
        /// Gets the beginning letter of the Fanuc PMC address and converts it to its ID Code.
        /// </summary>
        /// <param name="p_lstPMCaddressRange">The range of PMC addresses with the first being the starting address.</param>
        /// <returns>Returns the ID code for the type of address.</returns>
        private Int16 getIDCodeForKindOfPMCAddress(List<String> p_lstPMCaddressRange)
        {
            Int16 result = Int16.MinValue;

            // The first index is the starting address which is what is being checked for.
            char letter = '\0';

            // An empty first address makes Substring throw. A result of Int16.MinValue means the
            // letter could not be read.
            if (!Char.TryParse(p_lstPMCaddressRange[0].ToUpper().Substring(0, 1), out letter) || letter == '\0')
            {
                return result;
            }

            // No case in this switch changes result, so every path through the method returns
            // Int16.MinValue.
            switch (letter)
            {
                case ('F'):
                case ('G'):
                case ('X'):
                case ('Y'):
                    break;
            }

            return result;
        }

        private void check_pmc_rdwrpmcrng_return(short p_shReturnValue)
        {
            // Any non-zero code goes to the helper with an empty context string.
            if (p_shReturnValue != 0)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(p_shReturnValue, FocasFunctionType.PMC), "");
            }
        }

        /// <summary>
        /// Gets the first byte from the starting PMC address with the assumption that the range is in byte size.
        /// </summary>
        /// <param name="p_lstRange"></param>
        /// <param name="p_enumDataType"></param>
        /// <param name="p_shIDCode"></param>
        /// <returns></returns>
        public byte ReadFirstByteFromPMC(List<String> p_lstRange, FanucAddressDataType p_enumDataType, Int16 p_shIDCode)
        {
            byte result = 0;

            Int16 dataType = Int16.MinValue;
            setPMCAddressDataType(p_enumDataType, out dataType);

            // Only byte data is accepted. Word and long types throw here, before anything is read.
            if (dataType != (Int16)FanucAddressDataType.Byte)
            {
                throw new Exception("This can only be used with byte type data. ");
            }

            Int16 startAddress = Int16.MinValue;
            Int16 endAddress = Int16.MinValue;
            setStartAndEndAddress(p_lstRange, out startAddress, out endAddress);

            // Always true once the check above has passed.
            if (p_enumDataType == FanucAddressDataType.Byte)
            {
                result = readFirstByteData(p_shIDCode, dataType, startAddress, endAddress);
            }

            return result;
        }

        public string ReadLinesFromNC()
        {
            short prog_num = 0;
            // Tells cnc_rdexecprog how many characters fit in the buffer. The call may lower it to
            // the count actually returned.
            ushort max_block = 500;
            char[] readBuf = new char[max_block];

            logVerbose("CFocusWrapper.ReadLinesFromNC: calling cnc_rdexecprog...");
            // The return code is not checked, so a failed call produces an empty or partial
            // string, not an exception.
            Focas1.cnc_rdexecprog(m_hLibraryHandle, ref max_block, out prog_num, readBuf);
            logVerbose("CFocusWrapper.ReadLinesFromNC: cnc_rdexecprog returned.");
            // Drops the NUL padding the buffer was created with, so only the executed program text
            // is returned.
            readBuf = readBuf.Where(x => x != 0).ToArray();
            return new string(readBuf);
        }

        public Dictionary<short, string> ReadLinesFromNCForPaths(short p_minPath = 1, short p_maxPath = 1)
        {
            var result = new Dictionary<short, string>();

            // We have to loop through all of the paths. - DI_CODE-25
            for (short path = p_minPath; path <= p_maxPath; path++)
            {
                // Ignore exceptions.  We still want to try what we can.
                try
                {
                    // The current path has to be set.
                    SetPath(path);
                    // Read the block information for the given path.
                    result.Add(path, ReadLinesFromNC());
                }
                catch
                {
                    // Just ignore any exception to allow us to get as much of the data as possible.
                }
            }

            return result;
        }

        /// <summary>
        /// Reads a single PMC address C Language DATA
        /// </summary>
        /// <param name="p_sAddress">The address to read from the PMC.</param>
        /// <returns>The byte data from the address.</returns>
        public byte ReadPMCSingleAddress(string p_sAddress)
        {
            List<String> rangeValues = new List<String>(1);
            rangeValues.Add(p_sAddress);

            // Get the type of address.
            Int16 addressType = Elleza.DX.Common.BusinessLogic.CFanucAddressingUtil.GetAddressIDCode(p_sAddress);

            return ReadFirstByteFromPMC(rangeValues, FanucAddressDataType.Byte, addressType);
        }

        /// <summary>
        /// Reads the PMC address range specified and returns the values as a string. C Language DATA
        /// </summary>
        /// <param name="p_lstRange">The list of PMC addresses to read.</param>
        /// <param name="p_enumDataType">The type of data to read.</param>
        /// <returns>The PMC address values.</returns>
        public string ReadPMCAddressRange(List<String> p_lstRange, FanucAddressDataType p_enumDataType = FanucAddressDataType.Byte)
        {
            // A null or empty list throws here, before setStartAndEndAddress indexes element 0.
            if (p_lstRange == null || p_lstRange.Count < 1)
            {
                throw new Exception("The address range has not been defined. ");
            }

            // Get the type of address.
            Int16 addressType = CFanucAddressingUtil.GetAddressIDCode(p_lstRange[0]);

            Int16 startAddress = Int16.MinValue;
            Int16 endAddress = Int16.MinValue;
            setStartAndEndAddress(p_lstRange, out startAddress, out endAddress);
            string retVal = string.Empty;

            // For any type other than Byte, an empty string is returned without reading anything.
            if (p_enumDataType == FanucAddressDataType.Byte)
            {
                // ConvertByteArrayToLong picks its width from the number of bytes: 1 byte is read
                // directly, 2 or 3 bytes as Int16, 4 to 7 bytes as Int32, and 8 or more as Int64.
                retVal = readPMCByteDataRange(addressType, startAddress, endAddress).ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Reads the PMC single address bit.
        /// </summary>
        /// <param name="p_sAddress">The address to read from the PMC.</param>
        /// <param name="p_ushBit">The bit position of the PMC address to read.</param>
        /// <returns>The byte data from the address.</returns>
        public int ReadPMCSingleAddressBit(string p_sAddress, ushort p_ushBit)
        {
            List<String> rangeValues = new List<String>(1);
            rangeValues.Add(p_sAddress);

            // Get the type of address.
            Int16 addressType = Elleza.DX.Common.BusinessLogic.CFanucAddressingUtil.GetAddressIDCode(p_sAddress);

            return getBitValue(ReadFirstByteFromPMC(rangeValues, FanucAddressDataType.Byte, addressType), p_ushBit);
        }

        /// <summary>
        /// Reads the PMC address range as the given data type and returns it as a string.
        /// </summary>
        /// <param name="p_lstRange"></param>
        /// <param name="p_enumDataType"></param>
        public string ReadFromPMC(List<String> p_lstRange, FanucAddressDataType p_enumDataType, Int16 p_shIDCode)
        {
            string result = string.Empty;

            Int16 dataType = Int16.MinValue;
            setPMCAddressDataType(p_enumDataType, out dataType);

            Int16 startAddress = Int16.MinValue;
            Int16 endAddress = Int16.MinValue;
            setStartAndEndAddress(p_lstRange, out startAddress, out endAddress);
            
            // The data type parsed earlier has already thrown for any value other than Byte, Word
            // or Long, so the default branch only returns an empty string in theory.
            switch (p_enumDataType)
            {
                case FanucAddressDataType.Byte:
                    result = readByteData(p_shIDCode, dataType, startAddress, endAddress);
                    break;
                case FanucAddressDataType.Long:
                    result = readLongData(p_shIDCode, dataType, startAddress, endAddress);
                    break;
                case FanucAddressDataType.Word:
                    result = readWordData(p_shIDCode, dataType, startAddress, endAddress);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the C Language DATA for a PMC address as a numeric type.
        /// </summary>
        /// <param name="p_shIDCode"></param>
        /// <param name="p_shStartAddress"></param>
        /// <param name="p_shEndAddress"></param>
        /// <returns></returns>
        private long readPMCByteDataRange(Int16 p_shIDCode, Int16 p_shStartAddress, Int16 p_shEndAddress)
        {
            Int16 dataType = 0; // read data as byte type

            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = dataType;
            pmcData.datano_s = p_shStartAddress;
            pmcData.datano_e = p_shEndAddress;

            // The element count is inclusive. Addresses 10 to 13 give |13 - 10| + 1 = 4 bytes.
            ushort numberOfAddressElements = (ushort)Math.Abs(p_shEndAddress - p_shStartAddress);
            numberOfAddressElements += 1;

            if (numberOfAddressElements < 1)
            {
                numberOfAddressElements = 1;
            }

            int bytesPerGroup = (Int16)sizeof(byte);
            // The buffer length is the 8-byte IODBPMC header plus 1 byte per address. Four
            // addresses give 12.
            ushort length = (ushort)(8 + numberOfAddressElements * bytesPerGroup);

            // Sized to the range, so ConvertByteArrayToLong sees every byte read.
            pmcData.cdata = new Byte[numberOfAddressElements];

            logVerbose("CFocusWrapper.readPMCByteDataRange: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, dataType, (UInt16)p_shStartAddress, (UInt16)p_shEndAddress, length, pmcData);
            logVerbose("CFocusWrapper.readPMCByteDataRange: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);

            return ConvertByteArrayToLong(pmcData.cdata);
        }

        /// <summary>
        /// Converts a Byte array into a 64bit integer.
        /// </summary>
        /// <param name="p_buf"></param>
        /// <returns></returns>
        public Int64 ConvertByteArrayToLong(Byte[] p_buf)
        {
            if (p_buf == null || p_buf.Length < 1)
            {
                throw new ArgumentException("Cannot convert empty array to long data type.");
            }

            Int64 value = 0; // 64 bit signed value

            // The width follows the buffer length. A 3-byte read uses only its first 2 bytes as an
            // Int16, and a 5-byte read uses its first 4 bytes.
            if (p_buf.Length == 1)
            {
                value = p_buf[0];
            }
            else if (p_buf.Length < 4)
            {
                // BitConverter uses the machine's byte order, which is little-endian on the x86
                // and x64 systems this framework runs on. Bytes {0x34, 0x12} give 0x1234 = 4660.
                value = BitConverter.ToInt16(p_buf, 0);
            }
            else if (p_buf.Length < 8)
            {
                value = BitConverter.ToInt32(p_buf, 0);
            }
            else
            {
                value = BitConverter.ToInt64(p_buf, 0);
            }

            return value;
        }

        /// <summary>
        /// Gets the first byte of the PMC starting address.
        /// </summary>
        /// <param name="p_shIDCode"></param>
        /// <param name="p_shDataTye"></param>
        /// <param name="p_shStartAdddress"></param>
        /// <param name="p_shEndAddress"></param>
        /// <returns></returns>
        private byte readFirstByteData(Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;

            // Same inclusive count and 8-byte header as readPMCByteDataRange. A single address
            // gives length 9.
            ushort numberOfAddressElements = (ushort)Math.Abs(p_shEndAddress - p_shStartAdddress);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            ushort length = (ushort)(numberOfAddressElements + 8);

            pmcData.cdata = new Byte[numberOfAddressElements];

            logVerbose(string.Format(
                "CFocusWrapper.readFirstByteData: calling pmc_rdpmcrng(FlibHdnl: {0}, a: {1}, b: {2}, c: {3}, d: {4}, e: {5})...",
                m_hLibraryHandle,
                p_shIDCode,
                p_shDataTye,
                p_shStartAdddress,
                p_shEndAddress,
                length
                )
            );

            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)p_shEndAddress, length, pmcData);

            logVerbose("CFocusWrapper.readFirstByteData: pmc_rdpmcrng returned.");
            
            // Unrecognised FOCAS codes are logged with the request fields before
            // check_pmc_rdwrpmcrng_return throws.
            var errorMessageIfUnknown = IsFocasErrorUknown(ret, pmcData);
            if (!String.IsNullOrEmpty(errorMessageIfUnknown))
            {
                DXLogger.Debug(errorMessageIfUnknown);
            }

            check_pmc_rdwrpmcrng_return(ret);

            // Only the byte at the start address is returned, even if a range was read.
            return pmcData.cdata[0];
        }

        /// <summary>
        /// Detect FOCAS error not listed.
        /// </summary>
        /// <param name="p_shReturnValue">Latest return occurring from FOCAS call.</param>
        /// <param name="p_oIODBPMC"></param>
        public string IsFocasErrorUknown(short p_shReturnValue, Focas1.IODBPMC0 p_oIODBPMC)
        {
            var stbMessage = string.Empty;
            // EW_OK returns an empty string, which callers treat as "nothing to log".
            if (p_shReturnValue == Focas1.EW_OK)
            {
                return stbMessage;
            }
            var unknownErrorFound = true;
            switch ((Int32)p_shReturnValue)
            {
                // These codes are considered explained, so no diagnostic text is built for them.
                case (Int32)Focas1.EW_PROTOCOL:
                case (Int32)Focas1.EW_SOCKET:
                case (Int32)Focas1.EW_FUNC:
                case (Int32)Focas1.EW_LENGTH:
                case (Int32)Focas1.EW_NUMBER:
                case (Int32)Focas1.EW_ATTRIB:
                case (Int32)Focas1.EW_PASSWD:
                    {
                        // Known/handled codes.
                        unknownErrorFound = false;
                        break;
                    }
            }
            if (unknownErrorFound)
            {
                stbMessage = String.Format("###FOCAS ERROR - UNKNOWN shReturn = {0}", p_shReturnValue) + " - ";                
                stbMessage = stbMessage + String.Format("type_a = {0}", p_oIODBPMC.type_a) + " - ";
                stbMessage = stbMessage + String.Format("type_d = {0}", p_oIODBPMC.type_d) + " - ";
                stbMessage = stbMessage + String.Format("datano_e = {0}", p_oIODBPMC.datano_e) + "- ";
                stbMessage = stbMessage + String.Format("datano_s = {0}", p_oIODBPMC.datano_s) + " - ";
                if (p_oIODBPMC.cdata != null && p_oIODBPMC.cdata.Length > 0)
                {
                    stbMessage += String.Format("cdata = {0}", String.Join(",", p_oIODBPMC.cdata));
                }
                else
                {
                    stbMessage += "cdata = {EMPTY}";
                }
            }
            return stbMessage;
        }
        
        private string readByteData(Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;

            ushort numberOfAddressElements = (ushort)Math.Abs(p_shEndAddress - p_shStartAdddress);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            ushort length = (ushort)(numberOfAddressElements + 8);

            pmcData.cdata = new Byte[numberOfAddressElements];

            logVerbose("CFocusWrapper.readByteData: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)p_shEndAddress, length, pmcData);
            logVerbose("CFocusWrapper.readByteData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);

            // The bytes are decoded as ASCII and NULs are removed. Addresses holding 'A', 'B', 0
            // give "AB".
            return (Encoding.ASCII.GetString(pmcData.cdata)).Replace("\0", String.Empty);
        }

        private string readWordData(Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC1 pmcData = new Focas1.IODBPMC1();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;

            ushort numberOfAddressElements = (ushort)Math.Abs(p_shEndAddress - p_shStartAdddress);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            // Each element is 2 bytes. Addresses 20 to 21 give 2 * 2 + 8 = 12.
            int bytesPerGroup = (Int16)sizeof(UInt16);
            ushort length = (ushort)(numberOfAddressElements * bytesPerGroup + 8);

            logVerbose("CFocusWrapper.readWordData: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)p_shEndAddress, length, pmcData);
            logVerbose("CFocusWrapper.readWordData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);

            // Only the first word is returned, whatever the range size.
            return (pmcData.idata[0].ToString()).Replace("\0", String.Empty);
        }

        private string readLongData(Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC2 pmcData = new Focas1.IODBPMC2();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            // Both the structure and the call ask for an end address 10 past the requested one. A
            // request for D100 alone is sent as D100 to D110.
            pmcData.datano_e = (Int16)(p_shEndAddress + 10); // For some reason these need to add 10

            ushort numberOfAddressElements = (ushort)Math.Abs(p_shEndAddress - p_shStartAdddress);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            int bytesPerGroup = (Int16)sizeof(UInt32);
            // The element count still comes from the requested range, not the widened one. A
            // single address gives 1 * 4 + 8 = 12.
            ushort length = (ushort)(numberOfAddressElements * bytesPerGroup + 8);
            // Then multiplied by 4, so a single address is requested with length 48.
            length *= 4;

            logVerbose("CFocusWrapper.readLongData: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)(p_shEndAddress + 10), length, pmcData);
            logVerbose("CFocusWrapper.readLongData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);

            // Only the first 4-byte value is returned.
            return (pmcData.ldata[0].ToString()).Replace("\0", String.Empty);
        }

        /// <summary>
        /// Writes a single bit of the PMC address range.
        /// </summary>
        /// <param name="p_buf"></param>
        /// <param name="p_lstRange"></param>
        /// <param name="p_enumDataType"></param>
        /// <param name="p_shIDCode"></param>
        /// <param name="p_shBit"></param>
        public void WriteToPMC(byte p_buf, List<String> p_lstRange, FanucAddressDataType p_enumDataType, Int16 p_shIDCode, Int16 p_shBit)
        {
            //
            // Setup the data type
            //
            Int16 dataType = Int16.MinValue;
            setPMCAddressDataType(p_enumDataType, out dataType);

            //
            // Set the start and end adress
            //
            Int16 startAddress = Int16.MinValue;
            Int16 endAddress = Int16.MinValue;
            setStartAndEndAddress(p_lstRange, out startAddress, out endAddress);

            // The bit write reads the current byte and changes only p_shBit, so the other bits of
            // the byte keep their values.
            writeBitData(p_buf, p_shIDCode, dataType, startAddress, endAddress, p_shBit);
        }

        /// <summary>
        /// Writes a value to a macro variable.
        /// </summary>
        /// <param name="p_macroNumber"></param>
        /// <param name="p_value"></param>
        /// <param name="p_numPlaces">The number of decimals places that the value has in it.</param>
        /// <returns></returns>
        public string WriteMacroVariable(short p_macroNumber, int p_value, short p_numPlaces)
        {
            string result = string.Empty;

            logVerbose(String.Format("CFocusWrapper.WriteMacroVariable: calling cnc_wrmacro for macro #{0}...", p_macroNumber));
            // 10 is the length value passed to cnc_wrmacro. p_value is scaled by p_numPlaces, so
            // 12345 with 3 places is stored as 12.345.
            short ret = Focas1.cnc_wrmacro(m_hLibraryHandle, p_macroNumber, 10, p_value, p_numPlaces);
            // On success the message is returned here and the log line below is not written.
            if (ret == 0)
            {
                return String.Format("Value {0} written to macro {1}", p_value, p_macroNumber);
            }
            // A failure throws through the helper. The empty result below is only returned if the
            // helper does not throw for that code.
            SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC), String.Format("cnc_wrmacro(a={0},b=10,c={1},d={2})", p_macroNumber, p_value, p_numPlaces));

            logVerbose(String.Format("CFocusWrapper.WriteMacroVariable: cnc_wrmacro for macro #{0} return {1}.", p_macroNumber, result));
            return result;
        }

        public void setPMCAddressDataType(FanucAddressDataType p_enumDataType, out Int16 p_shType)
        {
            p_shType = Int16.MinValue;

            // Only Byte, Word and Long are accepted. Their enum values are passed to FOCAS
            // unchanged as the PMC data type.
            if (p_enumDataType == FanucAddressDataType.Byte ||
                p_enumDataType == FanucAddressDataType.Long ||
                p_enumDataType == FanucAddressDataType.Word)
            {
                p_shType = (Int16)p_enumDataType;
            }

            if (p_shType == Int16.MinValue)
            {
                throw new Exception("The Fanuc Address Data Type has not been defined. ");
            }
        }

        public void setStartAndEndAddress(List<String> p_lstRange, out Int16 p_shStartAddress, out Int16 p_shEndAddress)
        {
            string sFirstAddress = string.Empty;
            string sLastAddress = string.Empty;

            // Element 0 is required. An empty list throws ArgumentOutOfRangeException.
            sFirstAddress = p_lstRange[0];

            // Only the first two elements are used, as start and end. Any further elements are
            // ignored.
            if (p_lstRange.Count > 1)
            {
                sLastAddress = p_lstRange[1];
            }

            // A single address, or an empty second entry, reads or writes just that one address.
            if (sLastAddress.Equals(string.Empty))
            {
                sLastAddress = sFirstAddress;
            }

            // Drops the area letter: "G0012" becomes "0012", which parses to 12.
            sFirstAddress = sFirstAddress.Substring(1);
            sLastAddress = sLastAddress.Substring(1);

            // Addresses are Int16, so an address above 32767, or an address without a letter
            // prefix, throws here.
            if (!Int16.TryParse(sFirstAddress, out p_shStartAddress))
            {
                throw new Exception(string.Format("The Fanuc Start Address '{0}' is invalid. ", sFirstAddress));
            }

            if (!Int16.TryParse(sLastAddress, out p_shEndAddress))
            {
                throw new Exception(string.Format("The Fanuc End Address '{0}' is invalid. ", sLastAddress));
            }
        }

        public void WriteToPMC(string p_sWriteString, List<String> p_lstRange, FanucAddressDataType p_enumDataType, Int16 p_shIDCode)
        {
            //
            // Setup the data type
            //
            Int16 dataType = Int16.MinValue;
            if (p_enumDataType == FanucAddressDataType.Byte ||
                p_enumDataType == FanucAddressDataType.Long ||
                p_enumDataType == FanucAddressDataType.Word)
            {
                dataType = (Int16)p_enumDataType;
            }

            if (dataType == Int16.MinValue)
            {
                throw new Exception(string.Format("The Fanuc Address Data Type has not been defined. "));
            }

            //
            // Set the start and end adress
            //
            Int16 startAddress = Int16.MinValue;
            Int16 endAddress = Int16.MinValue;
            string sFirstAddress = string.Empty;
            string sLastAddress = string.Empty;

            sFirstAddress = p_lstRange[0];

            if (p_lstRange.Count > 1)
            {
                sLastAddress = p_lstRange[1];
            }

            if (sLastAddress.Equals(string.Empty))
            {
                sLastAddress = sFirstAddress;
            }

            sFirstAddress = sFirstAddress.Substring(1);
            sLastAddress = sLastAddress.Substring(1);

            if (!Int16.TryParse(sFirstAddress, out startAddress))
            {
                throw new Exception(string.Format("The Fanuc Start Address '{0}' is invalid. ", sFirstAddress));
            }

            if (!Int16.TryParse(sLastAddress, out endAddress))
            {
                throw new Exception(string.Format("The Fanuc End Address '{0}' is invalid. ", sLastAddress));
            }

            // A byte-type value that parses as 0 to 255 is written as that number. Anything else,
            // such as "300" or "AB", is written as ASCII bytes.
            byte testByteValue = 0;
            bool isByteType = Byte.TryParse(p_sWriteString, out testByteValue);

            switch (p_enumDataType)
            {
                case FanucAddressDataType.Byte:
                    if (isByteType)
                    {
                        writeByteData((byte)testByteValue, p_shIDCode, dataType, startAddress, endAddress);
                    }
                    else
                    {
                        writeByteData(p_sWriteString, p_shIDCode, dataType, startAddress, endAddress);
                    }
                    break;
                case FanucAddressDataType.Long:
                    writeLongData(p_sWriteString, p_shIDCode, dataType, startAddress, endAddress);
                    break;
                case FanucAddressDataType.Word:
                    writeWordData(p_sWriteString, p_shIDCode, dataType, startAddress, endAddress);
                    break;
            }
        }

        private void writeByteData(byte p_bufData, Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;
            // Write ranges always cover at least 5 addresses. Start 10 and end 10 are widened to
            // 10 to 14, which gives 5 elements and length 13.
            while (pmcData.datano_e < (pmcData.datano_s + 4))
            {
                pmcData.datano_e++;
            }


            ushort numberOfAddressElements = (ushort)Math.Abs(pmcData.datano_e - pmcData.datano_s);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            ushort length = (ushort)(numberOfAddressElements + 8);

            pmcData.cdata = new Byte[numberOfAddressElements];
            logVerbose("CFocusWrapper.writeByteData: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)pmcData.datano_e, length, pmcData);
            logVerbose("CFocusWrapper.writeByteData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);
            // Only the first element carries data. The other bytes of the widened range are
            // written back as read above, so the next four addresses keep their values.
            pmcData.cdata[0] = (byte)p_bufData;

            logVerbose("CFocusWrapper.writeByteData: calling pmc_wrpmcrng...");
            ret = Focas1.pmc_wrpmcrng(m_hLibraryHandle, length, pmcData);
            logVerbose("CFocusWrapper.writeByteData: pmc_wrpmcrng return.");
            check_pmc_rdwrpmcrng_return(ret);
        }
        
        /// <summary>
        /// This method writes the desired bit in the PMC.  
        /// 
        /// Unfortunately the Focas API C3 specific API documentation contains errors.
        /// First it says the bitpos values start at 0 from the left instead of 7 for
        /// the most significant bit, and being 0 from the right which is correct.
        /// I also think it contedicts itself when it says that the value 1 will set
        /// the bit to a value of 1 (one) when true.  However, in practice it appears
        /// that bit pos, according to the API documentation, will set the bit to a
        /// value of 0 (zero).
        /// </summary>
        /// <param name="p_bufData"></param>
        /// <param name="p_shIDCode"></param>
        /// <param name="p_shDataTye"></param>
        /// <param name="p_shStartAdddress"></param>
        /// <param name="p_shEndAddress"></param>
        /// <param name="p_shBit"></param>
        private void writeBitData(byte p_bufData, Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress, Int16 p_shBit)
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;

            // Widened to at least 5 addresses, the same as the byte write.
            while (pmcData.datano_e < (pmcData.datano_s + 4))
            {
                pmcData.datano_e++;
            }

            ushort numberOfAddressElements = (ushort)Math.Abs(pmcData.datano_e - pmcData.datano_s);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            ushort length = (ushort)(numberOfAddressElements + 8);

            logVerbose("CFocusWrapper.writeBitData: calling pmc_rdpmcrng...");
            // Reads the widened range into pmcData, so the write below sends back the bytes that
            // the other addresses hold now.
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)pmcData.datano_e, length, pmcData);
            logVerbose("CFocusWrapper.writeBitData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);
            
            // Read-modify-write. The current byte is fetched so that only p_shBit changes.
            byte orgByte = readFirstByteData(p_shIDCode, p_shDataTye, p_shStartAdddress, p_shEndAddress);
            string val = Convert.ToString(orgByte, 2);
            while (val.Length < 8)
            {
                val = "0" + val;
            }

            // Any p_bufData other than 1 clears the bit.
            orgByte = setBit(orgByte, (byte)p_shBit, (p_bufData == 1) ? true : false);
            val = Convert.ToString(orgByte, 2);
            while (val.Length < 8)
            {
                val = "0" + val;
            }

            // The new byte goes into element 0. The remaining addresses of the widened range keep
            // the bytes read above.
            pmcData.cdata[0] = orgByte;

            logVerbose("CFocusWrapper.writeBitData: calling pmc_wrpmcrng...");
            ret = Focas1.pmc_wrpmcrng(m_hLibraryHandle, length, pmcData);
            logVerbose("CFocusWrapper.writeBitData: pmc_wrpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);
        }

        private byte setBit(byte b, byte position, bool newBitValue)
        {
            // Position 0 is the least significant bit. Setting position 3 on 0b00000001 gives
            // 0b00001001, and clearing it on 0b00001111 gives 0b00000111.
            byte mask = (byte)(1 << position);

            if (newBitValue)
                return (byte)(b | mask);
            else
                return (byte)(b & ~mask);
        }

        private void writeByteData(string p_sData, Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;
            while (pmcData.datano_e < (pmcData.datano_s + 4))
            {
                pmcData.datano_e++;
            }

            // Characters outside ASCII become '?' in the encoded bytes.
            byte[] byteData = new System.Text.ASCIIEncoding().GetBytes(p_sData);

            ushort numberOfAddressElements = (ushort)Math.Abs(pmcData.datano_e - pmcData.datano_s);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            ushort length = (ushort)(numberOfAddressElements + 8);

            pmcData.cdata = new Byte[numberOfAddressElements];
            logVerbose("CFocusWrapper.writeByteData: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)pmcData.datano_e, length, pmcData);
            logVerbose("CFocusWrapper.writeByteData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);

            // Copies no more than the widened range holds. A 10-character string sent to a single
            // address keeps only its first 5 bytes, and a 2-character string leaves the last 3
            // bytes as read above.
            int lengthOfCopyFromArray = byteData.Length > pmcData.cdata.Length ? pmcData.cdata.Length : byteData.Length;
            Buffer.BlockCopy(byteData, 0, pmcData.cdata, 0, lengthOfCopyFromArray);

            logVerbose("CFocusWrapper.writeByteData: calling pmc_wrpmcrng...");
            ret = Focas1.pmc_wrpmcrng(m_hLibraryHandle, length, pmcData);
            logVerbose("CFocusWrapper.writeByteData: pmc_wrpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);
        }

        private void writeWordData(string p_sData, Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC1 pmcData = new Focas1.IODBPMC1();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;
            while (pmcData.datano_e < (pmcData.datano_s + 4))
            {
                pmcData.datano_e++;
            }

            ushort numberOfAddressElements = (ushort)Math.Abs(pmcData.datano_e - pmcData.datano_s);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            int bytesPerGroup = (Int16)sizeof(UInt16);
            ushort length = (ushort)(numberOfAddressElements * bytesPerGroup + 8);

            // One Int16 per address of the widened range. Only element 0 gets the parsed value;
            // the rest are written back as read here.
            pmcData.idata = new Int16[numberOfAddressElements];
            logVerbose("CFocusWrapper.writeWordData: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)pmcData.datano_e, length, pmcData);
            logVerbose("CFocusWrapper.writeWordData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);

            Int16 val = Int16.MinValue;
            // A value outside -32768 to 32767, or one that is not an integer, throws before
            // anything is written.
            if (!Int16.TryParse(p_sData, out val))
            {
                throw new Exception(string.Format(
                    "The data, '{0}', being sent to '{1}' is within -32,768 and 32,767. ", p_sData, p_shStartAdddress));
            }
            else
            {
                pmcData.idata[0] = val;
            }

            logVerbose("CFocusWrapper.writeWordData: calling pmc_wrpmcrng...");
            ret = Focas1.pmc_wrpmcrng(m_hLibraryHandle, length, pmcData);
            logVerbose("CFocusWrapper.writeWordData: pmc_wrpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);
        }

        private void writeLongData(string p_sData, Int16 p_shIDCode, Int16 p_shDataTye, Int16 p_shStartAdddress, Int16 p_shEndAddress)
        {
            Focas1.IODBPMC2 pmcData = new Focas1.IODBPMC2();
            pmcData.type_a = p_shIDCode;
            pmcData.type_d = p_shDataTye;
            pmcData.datano_s = p_shStartAdddress;
            pmcData.datano_e = p_shEndAddress;
            while (pmcData.datano_e < (pmcData.datano_s + 4))
            {
                pmcData.datano_e++;
            }

            ushort numberOfAddressElements = (ushort)Math.Abs(pmcData.datano_e - pmcData.datano_s);
            numberOfAddressElements = (ushort)(numberOfAddressElements + 1);

            int bytesPerGroup = (Int16)sizeof(UInt32);
            ushort length = (ushort)(numberOfAddressElements * bytesPerGroup + 8);

            // One Int32 per address of the widened range. Only element 0 gets the parsed value;
            // the rest are written back as read here.
            pmcData.ldata = new Int32[numberOfAddressElements];
            logVerbose("CFocusWrapper.writeLongData: calling pmc_rdpmcrng...");
            var ret = Focas1.pmc_rdpmcrng(m_hLibraryHandle, p_shIDCode, p_shDataTye, (UInt16)p_shStartAdddress, (UInt16)pmcData.datano_e, length, pmcData);
            logVerbose("CFocusWrapper.writeLongData: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);

            Int32 val = Int32.MinValue;
            if (!Int32.TryParse(p_sData, out val))
            {
                throw new Exception(string.Format(
                    "The data value '{0}' is not a valid integer in the range -2,147,483,648 to 2,147,483,647. ", p_sData));
            }
            else
            {
                pmcData.ldata[0] = val;
            }

            logVerbose("CFocusWrapper.writeLongData: calling pmc_wrpmcrng...");
            ret = Focas1.pmc_wrpmcrng(m_hLibraryHandle, length, pmcData);
            logVerbose("CFocusWrapper.writeLongData: pmc_wrpmcrng returned.");
            check_pmc_rdwrpmcrng_return(ret);
        }

        /// <summary>
        /// Collects information from the PMC via FOCAS for the path received.
        /// </summary>
        /// <param name="p_shPath">The path to use when getting the value.</param>
        /// <returns></returns>
        public string GetSingleBlock(short p_shPath = 0)
        {
            // Same byte as GetBlockSkip and GetDryRun, bit 1.
            return GetBitFromPMCAddress(5, 4, 1, p_shPath);
        }

        /// <summary>
        /// Collects information from the PMC via FOCAS.
        /// </summary>
        /// <param name="p_allPaths"></param>
        /// <param name="p_path">The path to use when getting the value. Passed in as a string instead of a number because other control types pass in non-numbers.</param>
        /// <returns>The single block status.</returns>
        public string GetSingleBlockStatus(bool p_allPaths, string p_path)
        {
            // In all-paths mode the answer is "1" if any path reports single block.
            if (p_allPaths)
            {
                int maxPathNumber = Int32.Parse(cnc_getpath(false));
                for (int i = 1; i <= maxPathNumber; i++)
                {
                    if (getSingleBlockStatus(GetPathAdjustment(i.ToString())).Equals("1"))
                    {
                        return "1";
                    }
                }

                return "0";
            }

            return getSingleBlockStatus(GetPathAdjustment(p_path));
        }

        /// <summary>
        /// Gets the single block status for the received path.
        /// </summary>
        /// <param name="p_pathAdjust"></param>
        /// <returns></returns>
        private string getSingleBlockStatus(ushort p_pathAdjust)
        {
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            short datatype = 0;
            Int16 fromAdd;
            Int16 toAdd;
            Int16 numOfData = 9;
            Int16 addressType;

            fromAdd = (Int16)p_pathAdjust;
            toAdd = (short)p_pathAdjust;
            addressType = 1; // F ADDRESS
            logVerbose(String.Format("CFocusWrapper.getSingleBlockStatus: calling pmc_rdpmcrng for {0}-{1}, type {2}...", fromAdd, toAdd, datatype));
            short fstatus = Focas1.pmc_rdpmcrng(m_hLibraryHandle, addressType, datatype, (UInt16)fromAdd, (UInt16)toAdd, (UInt16)numOfData, pmcData);
            logVerbose("CFocusWrapper.getSingleBlockStatus: pmc_rdpmcrng returned.");

            check_pmc_rdwrpmcrng_return(fstatus);

            // Bit 7 of the path's F byte. If it is clear, the answer is "0" and no second read is
            // made.
            int data = getBitValue(pmcData.cdata[0], 7);

            if (data == 0)
            {
                return data.ToString();
            }

            // Check 2
            addressType = 1; // F ADDRESS
            datatype = 0;
            fromAdd = (short)p_pathAdjust;
            // The second read covers the same start address through start + 4, so cdata[4]
            // holds the byte at the path's fifth F address (F0004 on path 1).
            toAdd = (short)(p_pathAdjust + 4);
            pmcData = new Focas1.IODBPMC0();
            numOfData = 13;
            logVerbose(String.Format("CFocusWrapper.getSingleBlockStatus: calling pmc_rdpmcrng for {0}-{1}, type {2}...", fromAdd, toAdd, datatype));
            fstatus = Focas1.pmc_rdpmcrng(m_hLibraryHandle, addressType, datatype, (UInt16)fromAdd, (UInt16)toAdd, (UInt16)numOfData, pmcData);
            logVerbose("CFocusWrapper.getSingleBlockStatus: pmc_rdpmcrng returned.");

            check_pmc_rdwrpmcrng_return(fstatus);

            // Bit 3 of that fifth byte (F0004.3, single block check) decides the result when bit
            // 7 was set.
            data = getBitValue(pmcData.cdata[4], 3);

            return data.ToString();
        }

        /// <summary>
        /// Gets the bit value of a specified bit from a received byte.
        /// </summary>
        /// <param name="p_byteToSearch"></param>
        /// <param name="p_ushBitToCheck"></param>
        /// <returns></returns>
        public int getBitValue(byte p_byteToSearch, ushort p_ushBitToCheck)
        {
            // Bits are numbered 0 (least significant) to 7. Larger values throw.
            if (p_ushBitToCheck > 7)
            {
                throw new Exception("The bit to check is too large. It must be less than 8");
            }

            var vector = new BitVector32((int)p_byteToSearch);

            short maskValue = 0;

            // The mask for bit n is 2^n - 1 (bit 3 gives 7). A section built on that mask takes
            // the n low bits.
            switch (p_ushBitToCheck)
            {
                case 0:
                    maskValue = 0;
                    break;
                case 1:
                    maskValue = 1;
                    break;
                case 2:
                    maskValue = 3;
                    break;
                case 3:
                    maskValue = 7;
                    break;
                case 4:
                    maskValue = 15;
                    break;
                case 5:
                    maskValue = 31;
                    break;
                case 6:
                    maskValue = 63;
                    break;
                case 7:
                    maskValue = 127;
                    break;
            }

            BitVector32.Section bitSection;

            if (maskValue == 0)
            {
                // Bit 0 needs no preceding section.
                bitSection = BitVector32.CreateSection(1); // Least significant bit
            }
            else
            {
                BitVector32.Section maskSection = BitVector32.CreateSection(maskValue);
                // The 1-bit section created after the mask section starts right above it, at bit
                // n. For bit 3, the mask 7 covers bits 0 to 2, so this section is bit 3, and byte
                // 0x08 gives 1.
                bitSection = BitVector32.CreateSection(1, maskSection);
            }

            return vector[bitSection];
        }

        /// <summary>
        /// Gets the alarm status of the machine.
        /// </summary>
        /// <returns>The alarm status.</returns>
        public string GetAlarmStatus()
        {
            int AlarmStatus = 0;
            logVerbose("CFocusWrapper.GetAlarmStatus: calling cnc_alarm2...");
            short dummy = Focas1.cnc_alarm2(m_hLibraryHandle, out AlarmStatus);
            logVerbose(String.Format("CFocusWrapper.GetAlarmStatus: cnc_alarm2 returned {0}...", AlarmStatus));
            // Checks the raw return code. The value logged and returned comes from cnc_alarm2's
            // out parameter.
            SFocasHelper.ThrowExceptionIfNecessary(dummy, String.Format("CFocusWrapper.GetAlarmStatus: cnc_alarm2({0},out {1})", m_hLibraryHandle, AlarmStatus));
            return AlarmStatus.ToString();
        }


        /// <summary>
        /// Gets the alarm code of the machine
        /// </summary>
        /// <returns>The alarm code.</returns>
        public string GetActiveAlarmCode()
        {
            string l_AlarmCode = string.Empty;

            // Reads the control type again on every call. GetCNCType switches through all paths
            // and restores the current one.
            CFocasCNCSystemInfo oFocasCNCInfo = GetCNCType();

            CFocasAlarmHelper FocasAlarmHelper = new CFocasAlarmHelper();
            l_AlarmCode = FocasAlarmHelper.GetAlarmCode(oFocasCNCInfo, m_hLibraryHandle);

            // An empty or whitespace-only code is reported as Constants.NO_VALUE.
            if (!String.IsNullOrWhiteSpace(l_AlarmCode))
            {
                return l_AlarmCode;
            }
            return Constants.NO_VALUE;
        }

        /// <summary>
        /// Gets the alarm detail of the machine.
        /// </summary>
        /// <returns>The alarm detail.</returns>
        public string GetActiveAlarmDetail()
        {
            string l_AlarmDetail = string.Empty;

            CFocasCNCSystemInfo oFocasCNCInfo = GetCNCType();

            CFocasAlarmHelper FocasAlarmHelper = new CFocasAlarmHelper();
            l_AlarmDetail = FocasAlarmHelper.GetAlarmDetail(oFocasCNCInfo, m_hLibraryHandle);

            if (!String.IsNullOrWhiteSpace(l_AlarmDetail))
            {
                return l_AlarmDetail;
            }
            return Constants.NO_VALUE;
        }

        /// <summary>
        /// Gets all active alarms.
        /// </summary>
        /// <param name="p_allPaths"></param>
        /// <returns></returns>
        public String GetAllActiveAlarms(bool p_allPaths)
        {
            String strAlarms = String.Empty;

            var machineInfo = GetCNCType();

            var FocasAlarmHelper = new CFocasAlarmHelper();

            if (p_allPaths)
            {
                var pathCount = Int16.Parse(cnc_getpath(false));

                // Alarms are read per path after switching the control to that path, and the texts
                // are concatenated with nothing in between. The control is left on the last path.
                for (short p = 1; p <= pathCount; p++)
                {
                    // Fix for the way that alarms are retrieved on multi-path machines.  We need to change the
                    // control context to match the path that we want to retrieve the alarms for.
                    SetPath(p);

                    strAlarms += FocasAlarmHelper.GetAllAlarms(machineInfo, m_hLibraryHandle);
                }
            }
            else
            {
                strAlarms = FocasAlarmHelper.GetAllAlarms(machineInfo, m_hLibraryHandle);
            }

            // If we have no alarms return NO_VALUE
            if (String.IsNullOrEmpty(strAlarms))
            {
                return Constants.NO_VALUE;
            }

            return strAlarms;
        }

        /// <summary>
        /// Gets the feed rate that the axis is moving at.
        /// </summary>
        /// <returns>The feed rate that the axis is moving at.</returns>
        public string GetAxisFeedrate()
        {
            Focas1.ODBSPEED speedData = new Focas1.ODBSPEED();
            logVerbose("CFocusWrapper.GetAxisFeedrate: calling cnc_rdspeed...");
            // Type 0 reads the actual feed rate.
            short dummy = Focas1.cnc_rdspeed(m_hLibraryHandle, 0, speedData);
            logVerbose("CFocusWrapper.GetAxisFeedrate: cnc_rdspeed returned.");
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC), "CFocusWrapper.GetAxisFeedrate: cnc_rdspeed()");
            }
            // Scaled in decimal to avoid floating-point noise. data 12345 with dec 2 gives 123.45.
            return ((decimal)speedData.actf.data / (decimal)Math.Pow(10, speedData.actf.dec)).ToString();
        }

        /// <summary>
        /// Read all axis data.
        /// </summary>
        /// <returns></returns>
        public Dictionary<String, String> GetAxisFeedrates()
        {
            var result = new Dictionary<String, String>();
            //     Specify the data type.
            // Functions other than Data type=0 (cf.cnc_rdaxisdata(0)) will be executed by the 'Program' screen.
            // If the data acquisition has not been completed (i.e. the mode selection screen has not been changed from
            // the program screen to the current position screen, etc. at least once), it will return EW_PROT as the execution result.
            // 0: Axis number basically below. (Variable number of outputs)
            Int16 iDataType = 5;
            //     Specify the required axis number. (1 to MAX_AXIS)
            // It will be invalid in iDataType = 0.
            Int16[] iAxisNumRequest = new Int16[1] { 0 };
            //     Specifies the length (in bytes) to be acquired. (4-byte unit)
            Int16 numBytes = 8 * 1;
            //     Axis data buffer.
            Focas1.ODBAXDT axisData = new Focas1.ODBAXDT();
            logVerbose("CFocusWrapper.GetAxisFeedrates: calling cnc_rdaxisdata...");
            // numBytes is in/out. After the call it is used below as the number of returned
            // entries.
            short fRet = Focas1.cnc_rdaxisdata(m_hLibraryHandle, iDataType, iAxisNumRequest, (Int16)iAxisNumRequest.Length, ref numBytes, axisData);
            logVerbose("CFocusWrapper.GetAxisFeedrates: cnc_rdaxisdata returned.");
            if (fRet != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(fRet, FocasFunctionType.CNC), String.Format("CFocusWrapper.GetAxisFeedrates: cnc_rdaxisdata(a={0},b=[5],c={1},d={2})", iDataType, iAxisNumRequest.Length, numBytes));
            }
            // max_axis = 20 (max axis count allowed by fanuc)
            for (var i = 1; i <= numBytes; i++)
            {
                Focas1.ODBAXDT_data data = null;
                switch(i)
                {
                    case 1:
                    default:
                        data = axisData.data1;
                        break;
                    case 2:
                        data = axisData.data2;
                        break;
                    case 3:
                        data = axisData.data3;
                        break;
                    case 4:
                        data = axisData.data4;
                        break;
                    case 5:
                        data = axisData.data5;
                        break;
                    case 6:
                        data = axisData.data6;
                        break;
                    case 7:
                        data = axisData.data7;
                        break;
                    case 8:
                        data = axisData.data8;
                        break;
                    case 9:
                        data = axisData.data9;
                        break;
                    case 10:
                        data = axisData.data10;
                        break;
                    case 11:
                        data = axisData.data11;
                        break;
                    case 12:
                        data = axisData.data12;
                        break;
                    case 13:
                        data = axisData.data13;
                        break;
                    case 14:
                        data = axisData.data14;
                        break;
                    case 15:
                        data = axisData.data15;
                        break;
                    case 16:
                        data = axisData.data16;
                        break;
                    case 17:
                        data = axisData.data17;
                        break;
                    case 18:
                        data = axisData.data18;
                        break;
                    case 19:
                        data = axisData.data19;
                        break;
                    case 20:
                        data = axisData.data20;
                        break;
                }
                if (data != null)
                {
                    // data 1500 with dec 1 gives 150.
                    var val = data.data / Math.Pow(10, data.dec);
                    string units = "mm";
                    // Unit codes 0 to 10 map to text. Any other code keeps "mm".
                    switch (data.unit)
                    {
                        case 0:
                            units = "mm";
                            break;
                        case 1:
                            units = "in";
                            break;
                        case 2:
                            units = "deg";
                            break;
                        case 3:
                            units = "mm/min";
                            break;
                        case 4:
                            units = "in/min";
                            break;
                        case 5:
                            units = "rpm";
                            break;
                        case 6:
                            units = "mm/round";
                            break;
                        case 7:
                            units = "in/round";
                            break;
                        case 8:
                            units = "%";
                            break;
                        case 9:
                            units = "amp";
                            break;
                        case 10:
                            units = "sec";
                            break;
                    }

                    // Keyed by axis name. A name that comes back twice makes Add throw
                    // ArgumentException.
                    result.Add(data.name, String.Format("{0}{1}", val, units));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the active number of tools being used.
        /// Gets the active block.
        /// </summary>
        /// <returns>The core of the modal data.</returns>
        public String GetActiveTool()
        {
            Focas1.ODBMDL_3 modalD = new Focas1.ODBMDL_3();
            // 108 selects the currently selected auxiliary function codes.
            short typeOfData = 108; // 108 = Auxiliary function - currently selected auxiliary function codes are retrieved
            short blockNumber = 0; // 0 = Active block, 1 = Block number under the search block

            logVerbose(String.Format("CFocusWrapper.GetActiveTool: calling cnc_modal for {0}...", typeOfData));
            Focas1.focas_ret ret = SFocasHelper.GetReturn(Focas1.cnc_modal(m_hLibraryHandle, typeOfData, blockNumber, modalD), FocasFunctionType.CNC);
            logVerbose(String.Format("CFocusWrapper.GetActiveTool: cnc_modal for {0} returned {1}.", typeOfData, modalD.aux.aux_data));

            // ret has already been mapped by GetReturn, so it is cast back to compare it with
            // EW_OK.
            if ((short)ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(ret, String.Format("CFocusWrapper.GetActiveTool: cnc_modal(a='{0}',b={1})", typeOfData, blockNumber));
            }

            // Returns aux_data, which is the value logged above the check.
            return modalD.aux.aux_data.ToString();
        }

        /// <summary>
        /// Gets the CNC type of the machine.
        /// </summary>
        /// <returns>The CNC type string.</returns>
        public CFocasCNCSystemInfo GetCNCType()
        {
            Focas1.ODBSYS m_SysData = new Focas1.ODBSYS();
            logVerbose("CFocusWrapper.GetCNCType: calling cnc_sysinfo...");
            short ret = Focas1.cnc_sysinfo(m_hLibraryHandle, m_SysData);
            logVerbose("CFocusWrapper.GetCNCType: cnc_sysinfo returned.");
            if (ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary((Focas1.focas_ret)ret, "CFocusWrapper.GetCNCType: cnc_sysinfo()");
            }
            var result = new CFocasCNCSystemInfo(m_SysData);
            // Code added for controls that have multi-path axes setups

            // Get the current path
            short currentPath = Int16.Parse(cnc_getpath(true));
            short maxPathNumber = Int16.Parse(cnc_getpath(false));

            short totalAxes = 0;
            // Axis counts are summed over all paths. Two paths with 3 axes each give 6, stored as
            // "06". If anything throws inside the loop, the control stays on the path set last.
            for (short p = 1; p <= maxPathNumber; p++)
            {
                SetPath(p);
                logVerbose("CFocusWrapper.GetCNCType: calling cnc_sysinfo...");
                ret = Focas1.cnc_sysinfo(m_hLibraryHandle, m_SysData);
                logVerbose("CFocusWrapper.GetCNCType: cnc_sysinfo returned.");
                if (ret != Focas1.EW_OK)
                {
                    SFocasHelper.ThrowExceptionIfNecessary((Focas1.focas_ret)ret, "CFocusWrapper.GetCNCType: cnc_sysinfo()");
                }

                var axes = new string(m_SysData.axes);

                // axes holds ASCII digits, such as " 3" or "03", so it can be parsed as a number.
                totalAxes += Int16.Parse(axes);
            }

            result.CurrentControlledAxes = totalAxes.ToString("00");

            // Set it back to what it was before we checked all of the paths.
            SetPath(currentPath);
            
            return result;
        }

        /// <summary>
        /// Retrieves the feedrate override percentage.
        /// The code is as follows: bit x0bits: Value of override signal * 5 %. 
        /// If set to 111111: Feedrate: 0 (%) bit x1bit: Override signal is read inverted. 
        /// If set: Feedrate: 0 (%)
        /// </summary>
        /// <param name="p_path"></param>
        /// <returns></returns>
        public String GetFeedrateOverride(string p_path)
        {
            // The override is G0012 for path 1 and G1012 for path 2.
            UInt16 pathAdjust = (ushort)(GetPathAdjustment(p_path) + 12);
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            short datatype = 0;
            Int16 fromAdd = (Int16)pathAdjust;
            Int16 toAdd = (Int16)pathAdjust;
            Int16 numOfData = 9;
            Int16 addressType = 0; // G Address
            logVerbose("CFocusWrapper.GetFeedrateOverride: calling pmc_rdpmcrng...");
            short fstatus = Focas1.pmc_rdpmcrng(m_hLibraryHandle, addressType, datatype, (UInt16)fromAdd, (UInt16)toAdd, (UInt16)numOfData, pmcData);
            logVerbose("CFocusWrapper.GetFeedrateOverride: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(fstatus);

            // The signal is active-low, so it is inverted before use. Raw 155 (0x9B) inverts to
            // 100.
            pmcData.cdata[0] = (byte)~pmcData.cdata[0];

            // An inverted value of 255, which is raw 0, is reported as 0.
            if (pmcData.cdata[0] != byte.MaxValue)
            {
                return pmcData.cdata[0].ToString();
            }
            else if(pmcData.cdata[0] == byte.MaxValue)
            {
                return 0.ToString();
            }

            return 0.ToString();
        }

        /// <summary>
        /// Sets the path to the desired path.
        /// </summary>
        /// <param name="p_pathNumber"></param>
        public void SetPath(Int16 p_pathNumber)
        {
            // Do this just in case.
            if (m_shMaxPath == 0)
            {
                this.SetupPathRange();
            }

            // Check to make sure that the path number that we are attempting to set to exists.
            if (p_pathNumber < m_shMinPath || p_pathNumber > m_shMaxPath)
            {
                string message;
                if (m_shMaxPath > m_shMinPath)
                {
                    message = string.Format("Valid paths are \"{0}\" to \"{1}\"", m_shMinPath, m_shMaxPath);
                }
                else
                {
                    message = string.Format("Valid path is \"{0}\"", m_shMaxPath);
                }

                throw new CConnectionException(string.Format(
                    "cnc_setpath(): Path \"{0}\" is invalid and cannot be set. {1}.", p_pathNumber, message));
            }

            Int16 dummy;
            logVerbose(String.Format("CFocusWrapper.SetPath: calling cnc_setpath for path #{0}...", p_pathNumber));
            dummy = Focas1.cnc_setpath(m_hLibraryHandle, p_pathNumber); 
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC), String.Format("CFocusWrapper.SetPath: cnc_setpath(a={0})", p_pathNumber));
            }
            logVerbose(String.Format("CFocusWrapper.SetPath: cnc_setpath for path #{0} returned.", p_pathNumber));
        }

        /// <summary>
        /// Converts the path string in the interface file to the PMC address offset of that path.
        /// </summary>
        /// <param name="p_path"></param>
        /// <returns></returns>
        public UInt16 GetPathAdjustment(string p_path)
        {
            int path;
            // Maps a 1-based path string to its 1000-address block: "1" gives 0 and "3" gives
            // 2000. "0", any value above 9 or below 0, and text that is not a number all give 0,
            // which is path 1.
            if (Int32.TryParse(p_path, out path))
            {
                if (path < 0 || path > 9)
                {
                    return 0;
                }
                
                path--;
                
                if (path < 0)
                {
                    path = 0;
                }
                
                return (ushort)(path * 1000);
            }
            
            return 0;
        }

        /// <summary>
        /// Gets the spindle override percentage.
        /// </summary>
        /// <returns>The spindle override percent.</returns>
        public string GetSpindleOverride(int p_nPathNumber)
        {
            // Unlike GetPathAdjustment, the number is used without subtracting 1. Path 0 reads
            // G0030, path 1 reads G1030, and numbers outside 0 to 9 fall back to 0.
            if (p_nPathNumber < 0 || p_nPathNumber > 9)
            {
                p_nPathNumber = 0;
            }

            UInt16 pathAdjust = (ushort)((p_nPathNumber * 1000) + 30);
            Focas1.IODBPMC0 pmcData = new Focas1.IODBPMC0();
            short datatype = 0;
            Int16 fromAdd = (Int16)pathAdjust;
            Int16 toAdd = (Int16)pathAdjust;
            Int16 numOfData = 9;
            Int16 addressType = 0; // G Address
            logVerbose("CFocusWrapper.GetSpindleOverride: calling pmc_rdpmcrng...");
            short fstatus = Focas1.pmc_rdpmcrng(m_hLibraryHandle, addressType, datatype, (UInt16)fromAdd, (UInt16)toAdd, (UInt16)numOfData, pmcData);
            logVerbose("CFocusWrapper.GetSpindleOverride: pmc_rdpmcrng returned.");
            check_pmc_rdwrpmcrng_return(fstatus);

            // A raw value of 255 is reported as 0. Any other value is returned unchanged.
            if (pmcData.cdata[0] != byte.MaxValue)
            {
                return pmcData.cdata[0].ToString();
            }
            else if (pmcData.cdata[0] == byte.MaxValue)
            {
                return 0.ToString();
            }

            return 0.ToString();
        }

        /// <summary>
        /// Obtains the program number for the given path and returns as a string.
        /// </summary>
        /// <param name="p_bActive">Info type to return, Active or Main program number.</param>
        /// <param name="p_sFullPath">Full path information.</param>
        /// <param name="p_bStripOutLeadingO">Tells whether to return O-number or just number.</param>
        /// <returns>Program number as a string.</returns>
        public String GetProgramNumber(Boolean p_bActive, out String p_sFullPath, Boolean p_bStripOutLeadingO = true)
        {
            // Default to empty string
            p_sFullPath = null;
            
            // Check methods to use for support.
            if (!FocasSeriesHelper.DoesModelSupportLongFileName(GetCNCType()))
            {
                Focas1.ODBPRO modalG;
                modalG = new Focas1.ODBPRO();

                logVerbose("CFocusWrapper.GetProgramNumber: calling cnc_rdprgnum...");
                short dummy = Focas1.cnc_rdprgnum(m_hLibraryHandle, modalG);
                logVerbose(String.Format("CFocusWrapper.GetProgramNumber: cnc_rdprgnum returned {0}...", modalG.mdata));
                if (dummy != Focas1.EW_OK)
                {
                    SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC),
                        "CFocusWrapper.GetProgramNumber: cnc_rdprgnum()");
                }
                
                // mdata is the main program and data is the running program.
                if (!p_bActive)
                {
                    return modalG.mdata.ToString();
                }
                else
                {
                    return modalG.data.ToString();
                }
            }
            else
            {
                // Grab the program information accordingly.
                p_sFullPath = FocasSeriesHelper.GetProgramFileName(this.m_hLibraryHandle, !p_bActive, this.m_sEquipmentName);

                return SFocasHelper.StripProgramNameAndPath(p_sFullPath, p_bActive, p_bStripOutLeadingO);
            }
        }

        /// <summary>
        /// Obtains the program file name (Main or Sub) for a given path and returns as a string.
        /// </summary>
        /// <param name="p_bActive">Info type to return, Active or Main program number.</param>
        /// <returns>Program file name as a string.</returns>
        public String GetProgramFileName(Boolean p_bActive)
        {
            return FocasSeriesHelper.GetProgramFileName(this.m_hLibraryHandle, !p_bActive, this.m_sEquipmentName);
        }

        /// <summary>
        /// Gets mode selection for a number of paths as specified.
        /// </summary>
        /// <param name="p_minPath">First path to get program names for.</param>
        /// <param name="p_maxPath">Last path to get program names for.</param>
        /// <returns>Dictionary of path->mode.</returns>
        public Dictionary<short, string> GetModeSelectionForPaths(short p_minPath = 1, short p_maxPath = 1)
        {
            var result = new Dictionary<short, string>();

            // We have to loop through all of the paths. - DI_CODE-25
            for (short path = p_minPath; path <= p_maxPath; path++)
            {
                // The current path has to be set.
                SetPath(path);
                
                var mode = String.Empty;

                // Ignore exceptions.  We still want to try what we can.
                try
                {
                    mode = this.GetModeSelection();
                }
                catch
                {
                    // Just ignore any exception to allow us to get as much of the data as possible.
                }

                result.Add(path, mode);
            }

            return result;
        }

        /// <summary>
        /// Gets a dictionary of axis names and identification chars [axId, axisChar].
        /// </summary>
        /// <returns></returns>
        public Dictionary<Int16, char> GetAxisNames()
        {
            var currentPath = Int16.Parse(cnc_getpath(true));

            // Axis names are cached per path for the life of the wrapper, and later changes on the
            // control are not seen. SetupDCI replaces the cache.
            if (m_dictAxisNames != null && m_dictAxisNames.ContainsKey(currentPath))
            {
                return m_dictAxisNames[currentPath];
            }

            if (m_dictAxisNames == null)
            {
                m_dictAxisNames = new Dictionary<short, Dictionary<short, char>>();
            }

            var result = new Dictionary<short, char>();

            Focas1.ODBAXISNAME axisNames = new Focas1.ODBAXISNAME();

            // On multi path machines we need to pass in the path in order to get the axis names for the selected path.
            short max_axis_num = 10;

            logVerbose("CFocusWrapper.GetAxisNames: calling cnc_rdaxisname for "+ max_axis_num.ToString() +"...");
            short fRet = Focas1.cnc_rdaxisname(m_hLibraryHandle, ref max_axis_num, axisNames);
            logVerbose("CFocusWrapper.GetAxisNames: cnc_rdaxisname for " + max_axis_num.ToString() + " returned.");

            // On a failed read an empty dictionary is cached, so that path returns no axes until
            // SetupDCI runs again.
            if (fRet == Focas1.EW_OK)
            {
                if (axisNames.data1.name != '\0')
                {
                    result.Add(1, (char)axisNames.data1.name);
                }

                // Empty names and repeated letters are skipped, so the keys can have gaps. X, X, Z
                // is stored as {1: X, 3: Z}. Only the first 8 entries are looked at.
                if (axisNames.data2.name != '\0' && !result.ContainsValue((char)axisNames.data2.name))
                {
                    result.Add(2, (char)axisNames.data2.name);
                }

                if (axisNames.data3.name != '\0' && !result.ContainsValue((char)axisNames.data3.name))
                {
                    result.Add(3, (char)axisNames.data3.name);
                }

                if (axisNames.data4.name != '\0' && !result.ContainsValue((char)axisNames.data4.name))
                {
                    result.Add(4, (char)axisNames.data4.name);
                }

                if (axisNames.data5.name != '\0' && !result.ContainsValue((char)axisNames.data5.name))
                {
                    result.Add(5, (char)axisNames.data5.name);
                }

                if (axisNames.data6.name != '\0' && !result.ContainsValue((char)axisNames.data6.name))
                {
                    result.Add(6, (char)axisNames.data6.name);
                }

                if (axisNames.data7.name != '\0' && !result.ContainsValue((char)axisNames.data7.name))
                {
                    result.Add(7, (char)axisNames.data7.name);
                }

                if (axisNames.data8.name != '\0' && !result.ContainsValue((char)axisNames.data8.name))
                {
                    result.Add(8, (char)axisNames.data8.name);
                }
            }

            // Add the value in the dictionary.
            m_dictAxisNames.Add(currentPath, result);

            return result;
        }

        /// <summary>
        /// Gets the number of axes for the machine path.
        /// </summary>
        /// <returns>Count of axes, else -1 for failure.</returns>
        public Int16 ReadNumberOfAxes()
        {
            Focas1.ODBAXISNAME axisNames = new Focas1.ODBAXISNAME();

            // On multi path machines we need to pass in the path in order to get the axis names for the selected path.
            short max_axis_num = 10;

            logVerbose("CFocusWrapper.ReadNumberOfAxes: calling cnc_rdaxisname for " + max_axis_num.ToString() + "...");
            short fRet = Focas1.cnc_rdaxisname(m_hLibraryHandle, ref max_axis_num, axisNames);
            logVerbose("CFocusWrapper.ReadNumberOfAxes: cnc_rdaxisname for " + max_axis_num.ToString() + " returned.");

            // Returns the count the control reported through max_axis_num, or -1 if the call
            // failed.
            if (fRet == Focas1.EW_OK)
                return max_axis_num;
            else
                return -1;
        }

        /// <summary>
        /// Starts and ends an NC upload session and returns the program data as a string for the connection.
        /// </summary>
        /// <param name="p_isMainProgram">Whether the main program is uploaded.</param>
        /// <param name="p_type">The type of upload to perform.</param>
        /// <param name="p_programName">The name of the program to upload.</param>
        /// <returns>The program data as a string.</returns>
        public String UploadProgram(bool p_isMainProgram, Int16 p_type, String p_programName)
        {
            // Program number 0 and a seconds value of 0, so the read loop below has no time limit
            // and ends only on '%' or an error.
            return UploadProgram(0, p_isMainProgram, p_type, 0, p_programName);
        }                

        /// <summary>
        /// Starts and ends an NC upload session and returns the program data as a string
        /// for the connection.  If p_seconds is 0, it loops until a '%' character of end
        /// of data is detected.
        /// </summary>        
        /// <param name="p_type">The type of upload to perform.</param>
        /// <param name="p_programName">The name of the program to download for upload</param>
        /// <param name="p_seconds">The number of seconds in total to allow for upload.</param>
        /// <returns>The program data as a string.</returns>
        public String UploadProgram(int p_programNumber, bool p_isMainProgram, Int16 p_type = 0, double p_seconds = 15, String p_programName = "")
        {            
            // 1280 characters per read. The buffer has one extra slot so the terminator written at
            // index length stays in bounds.
            int bytesizet = 1024 + 256; // read size should be less than 81920
            int length;
            char[] readbuf = new char[bytesizet + 1];
            String programFile = "";
            Stopwatch timer = Stopwatch.StartNew();
            TimeSpan ts = TimeSpan.FromSeconds(p_seconds);

            bool isTypeFor4 = FocasSeriesHelper.DoesModelSupportLevel4Functions(GetCNCType());

            // Try upstart and upload
            Focas1.focas_ret focasRetValue;
            string sourceCallProgramName;
            string sourceCall;
            focasRetValue = processCNCUpstartForType(out sourceCallProgramName, out sourceCall, isTypeFor4, p_programNumber, p_isMainProgram, p_type, p_programName);
            // EW_BUSY is let through along with EW_OK. Any other failure retries once, with the
            // program name prefixed by a drive whose name contains "DATA_SV", such as
            // "//<drive>/<name>".
            if (focasRetValue != Focas1.focas_ret.EW_BUSY && ((short)focasRetValue) != Focas1.EW_OK)
            {
                // Look for the data memory drive of the control.
                string foundDataMemory = string.Empty;
                var driveStrings = ReadProgramMemoryDrive();
                if (driveStrings != null)
                {
                    var driveLetter = (from x in driveStrings where x.Contains("DATA_SV") select x).FirstOrDefault();
                    if (driveLetter != null)
                    {
                        foundDataMemory = "//" + driveLetter;
                    }
                }

                // Second attempt using 'found' data memory location.
                if (!string.IsNullOrEmpty(foundDataMemory))
                {
                    string newProgramName = foundDataMemory + "/" + p_programName;
                    focasRetValue = processCNCUpstartForType(out sourceCallProgramName, out sourceCall, isTypeFor4, p_programNumber, p_isMainProgram, p_type, newProgramName);
                }
            }
            // If the retry also fails, or no such drive exists, the error from the last attempt is
            // thrown.
            if (focasRetValue != Focas1.focas_ret.EW_BUSY && ((short)focasRetValue) != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(focasRetValue, sourceCall);
            }

            // Upload until all of the data has been read.
            do
            {
                // length is in/out. It is reset before each read because the previous call may
                // have lowered it.
                length = bytesizet;
                focasRetValue = FocasSeriesHelper.CNCUploadForType(m_hLibraryHandle, isTypeFor4, ref length, readbuf, this.m_sEquipmentName);
                sourceCall = isTypeFor4 ? String.Format("cnc_upload4(a={0})", length) : String.Format("cnc_upload3(a={0})", length);
                // EW_BUFFER means the data is not ready yet. It is not an error, and the loop
                // tries again.
                if (focasRetValue != Focas1.focas_ret.EW_BUFFER && ((short)focasRetValue) != Focas1.EW_OK)
                {
                    SFocasHelper.ThrowExceptionIfNecessary(focasRetValue, sourceCall);
                }
                // Only a successful read adds text, and only length characters of it.
                if (((short)focasRetValue) == Focas1.EW_OK)
                {
                    readbuf[length] = '\0';
                    programFile += (new String(readbuf, 0, length));
                }
                // check if 'will read again'
                if (readbuf[length - 1] == '%' || ((((short)focasRetValue) != Focas1.EW_OK) && (focasRetValue != Focas1.focas_ret.EW_BUFFER)))
                {
                    // if the end of file of fgets has been reached
                    break;
                }
            } while ((p_seconds == 0) || (timer.Elapsed < ts));

            // The upload session is always closed after the loop, and a failed close throws.
            focasRetValue = FocasSeriesHelper.CNCUpendForType(m_hLibraryHandle, isTypeFor4, this.m_sEquipmentName);
            sourceCall = isTypeFor4 ? "cnc_upend4()" : "cnc_upend3()";
            SFocasHelper.ThrowExceptionIfNecessary(focasRetValue, sourceCall);

            // Removes the '%' markers at both ends of the text.
            return programFile.Trim(new char[] { '%' });
        }

        /// <summary>
        /// Process CNC_UPSTART (either as cnc_upstart3 or cnc_upstart4) based on control type.
        /// </summary>
        /// <param name="p_sCallProgramName"></param>
        /// <param name="p_sSourceCall"></param>
        /// <param name="isTypeFor4"></param>
        /// <param name="p_programNumber">O## is 00-99</param>
        /// <param name="p_isMainProgram"></param>
        /// <param name="p_type">0 - Program (O1234)</param>
        /// <param name="p_programName"></param>
        /// <returns></returns>
        private Focas1.focas_ret processCNCUpstartForType(out string p_sCallProgramName, out string p_sSourceCall, bool isTypeFor4, int p_programNumber, bool p_isMainProgram, Int16 p_type = 0, String p_programName = "")
        {
            Focas1.focas_ret result = FocasSeriesHelper.CNCUpstartForType(m_hLibraryHandle, p_type, p_programNumber, isTypeFor4, p_isMainProgram, p_programName, this.m_sEquipmentName);
            // The name is only used in the error message: the full program path for a main program
            // or an empty name, otherwise the name given.
            p_sCallProgramName = ((string.IsNullOrEmpty(p_programName)) || p_isMainProgram) ? FocasSeriesHelper.GetProgramFileFullPath(this.m_hLibraryHandle, p_isMainProgram, this.m_sEquipmentName) : p_programName;
            p_sSourceCall = isTypeFor4 ? String.Format("cnc_upstart4(a={0},b='{1}')", p_type, p_sCallProgramName) : String.Format("cnc_upstart3(a={0},b={1},c={2})", p_type, p_programNumber, p_programNumber);
            return result;
        }

        /// <summary>
        /// Reads the PMC title.
        /// </summary>
        /// <returns>The PMC title structure.</returns>
        public Focas1.ODBPMCTITLE pmc_rdpmctitle()
        {
            Focas1.ODBPMCTITLE pmcTitle = new Focas1.ODBPMCTITLE();
            logVerbose("CFocusWrapper.pmc_rdpmctitle: calling pmc_rdpmctitle...");
            Focas1.focas_ret ret = SFocasHelper.GetReturn(Focas1.pmc_rdpmctitle(m_hLibraryHandle, pmcTitle), FocasFunctionType.PMC);
            logVerbose("CFocusWrapper.pmc_rdpmctitle: pmc_rdpmctitle returned.");
            SFocasHelper.ThrowExceptionIfNecessary(ret, "CFocusWrapper.pmc_rdpmctitle: pmc_rdpmctitle()");
            return pmcTitle;
        }

        public List<String> GetSpindleDirections(Int16 p_path = 1)
        {
            var result = new List<String>();

            // Also sets the control to p_path, so the cnc_rdctrldi read below applies to that
            // path.
            var numberOfSpindles = this.ReadNumberOfSpindles(p_path);
            var spindleInfo = new Focas1.ODBSPDI();
            Focas1.ODBSPDI_data spindleData = null;

            logVerbose("CFocusWrapper.GetSpindleDirections: calling cnc_rdctrldi...");
            var ret = SFocasHelper.GetReturn(Focas1.cnc_rdctrldi(m_hLibraryHandle, spindleInfo), FocasFunctionType.CNC);
            logVerbose("CFocusWrapper.GetSpindleDirections: cnc_rdctrldi returned.");
            SFocasHelper.ThrowExceptionIfNecessary(ret, "CFocusWrapper.GetSpindleDirections: cnc_rdctrldi()");

            // Only spindles 1 to 8 have a matching field.
            for (var i = 1; i <= numberOfSpindles; i++)
            {
                var orientationDirection = String.Empty;
                if (i == 1)
                {
                    spindleData = spindleInfo.di1;
                }

                if (i == 2)
                {
                    spindleData = spindleInfo.di2;
                }

                if (i == 3)
                {
                    spindleData = spindleInfo.di3;
                }

                if (i == 4)
                {
                    spindleData = spindleInfo.di4;
                }

                if (i == 5)
                {
                    spindleData = spindleInfo.di5;
                }

                if (i == 6)
                {
                    spindleData = spindleInfo.di6;
                }

                if (i == 7)
                {
                    spindleData = spindleInfo.di7;
                }

                if (i == 8)
                {
                    spindleData = spindleInfo.di8;
                }

                // BitArray index 0 is the least significant bit. Bit 4 means counter-clockwise and
                // bit 5 means clockwise.
                var bitArray = new BitArray(new byte[] { spindleData.sgnl1 });
                var isCCW = bitArray[4];
                var isCW = bitArray[5];

                // The spindle is rotating counter clockwise.
                if (isCCW && !isCW)
                {
                    orientationDirection = "CCW";
                }
                else if ((!isCCW) && isCW)
                {
                    orientationDirection = "CW";
                }
                else if ((!isCCW) && (!isCW))
                {
                    orientationDirection = "Idle";
                }
                else if (isCCW && isCW)
                {
                    orientationDirection = "Unknown";
                }

                result.Add(orientationDirection);
            }

            return result;
        }

        /// <summary>
        /// Reads the spindle load meter
        /// </summary>
        /// <param name="p_nSpindle">The spindle to read from.</param>
        /// <returns>The spindle load meter as a string.</returns>
        public string GetSpindleLoadMeter(int p_nSpindle)
        {
            // Only spindles 1 to 4 are accepted.
            if (p_nSpindle < 1 || p_nSpindle > 4)
            {
                throw new Exception("Spindle load meter only accepts values 1-4 for the spindle number");
            }
            else
            {
                // Get info...
                Int16 spindleNumber = (Int16)p_nSpindle;
                Focas1.ODBSPN odbspn = new Focas1.ODBSPN();
                logVerbose(String.Format("CFocusWrapper.GetSpindleLoadMeter: calling cnc_rdspload for {0}...", spindleNumber));
                short retVal = Focas1.cnc_rdspload(m_hLibraryHandle, spindleNumber, odbspn);
                logVerbose(String.Format("CFocusWrapper.GetSpindleLoadMeter: cnc_rdspload for {0} returned {1}.", spindleNumber, odbspn.data[0]));
                if (retVal != Focas1.EW_OK)
                {
                    SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(retVal, FocasFunctionType.CNC), String.Format("CFocusWrapper.GetSpindleLoadMeter: cnc_rdspload(a={0})", spindleNumber));
                }
                return odbspn.data[0].ToString();
            }
        }

        /// <summary>
        /// Reads the spindle load meter percentage via cnc_rdspmeter
        /// </summary>
        /// <param name="p_nSpindle">The spindle to read from.</param>
        /// <returns>The spindle load meter as a string.</returns>
        public string GetSpindleLoadMeterPercent(Int16 p_nSpindle)
        {
            if (p_nSpindle < 1 || p_nSpindle > 4)
            {
                throw new Exception("Spindle load meter percent only accepts values 1-4 for the spindle number");
            }
            else
            {
                // Get info...
                string l_SpindleMeterPercent = string.Empty;
                Focas1.ODBSPLOAD odbspnload = new Focas1.ODBSPLOAD();

                logVerbose(String.Format("CFocusWrapper.GetSpindleLoadMeterPercent: calling cnc_rdspmeter for {0}...", p_nSpindle));
                // The spindle number is passed by ref and the control may rewrite it. The switch
                // uses the value that comes back.
                short retVal = Focas1.cnc_rdspmeter(m_hLibraryHandle, 0, ref p_nSpindle, odbspnload);
           
                if (retVal == Focas1.EW_OK)
                {
                    switch (p_nSpindle)
                    {
                        case 1:
                            l_SpindleMeterPercent = (odbspnload.spload1.spload.data).ToString();
                            break;

                        case 2:
                            l_SpindleMeterPercent = (odbspnload.spload2.spload.data).ToString();
                            break;

                        case 3:
                            l_SpindleMeterPercent = (odbspnload.spload3.spload.data).ToString();
                            break;

                        case 4:
                            l_SpindleMeterPercent = (odbspnload.spload4.spload.data).ToString();
                            break;
                    }
                }
                else
                {
                    SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(retVal, FocasFunctionType.CNC), 
                        String.Format("CFocusWrapper.GetSpindleLoadMeterPercent: cnc_rdspmeter(a=0,b={0})", p_nSpindle));
                }

                logVerbose(String.Format("CFocusWrapper.GetSpindleLoadMeterPercent: cnc_rdspmeter for {0} returned {1}.", 
                    p_nSpindle, l_SpindleMeterPercent));

                return l_SpindleMeterPercent;
            }
        }

        /// <summary>
        /// Gets the path feed rate.
        /// </summary>
        /// <returns></returns>
        public string GetPathFeedRate()
        {
            Int16 index = 103;
            Int16 blockNumber = 0;
            return (GetModalValue(index, (Int16)blockNumber)).ToString();
        }

        /// <summary>
        /// Gets the axis positions.
        /// </summary>
        /// <returns>The axis positions.</returns>
        public string GetAxisPositions()
        {
            Int16 type = 1;
            Int16[] axisNumbersArray = new Int16[3] { 0, 1, 2 };
            Int16 length = 8 * 1;

            Focas1.ODBAXDT axisData = new Focas1.ODBAXDT();
            logVerbose("CFocusWrapper.GetAxisPositions: calling cnc_rdaxisdata...");
            short ret = Focas1.cnc_rdaxisdata(m_hLibraryHandle, type, axisNumbersArray, (Int16)axisNumbersArray.Length, ref length, axisData);
            logVerbose("CFocusWrapper.GetAxisPositions: cnc_rdaxisdata returned.");
            if (ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC),
                    String.Format("CFocusWrapper.GetAxisPositions: cnc_rdaxisdata(a={0},b=[0,1,2],c={1},d={2})", type, axisNumbersArray.Length, length));
            }
            return string.Format("{0}:{1}|{2}:{3}|{4}:{5}", axisData.data1.name, axisData.data1.data, axisData.data2.name, axisData.data2.data, axisData.data3.name, axisData.data3.data);
        }

        /// <summary>
        /// Gets the spindle speed.
        /// </summary>
        /// <returns>Spindle speed.</returns>
        private String getSpindleSpeedDeprecated()
        {
            logVerbose("CFocusWrapper.getSpindleSpeedDeprecated: calling cnc_acts...");
            Focas1.ODBACT spindleData = new Focas1.ODBACT();
            Int16 dummy = Focas1.cnc_acts(m_hLibraryHandle, spindleData);
            logVerbose(String.Format("CFocusWrapper.getSpindleSpeedDeprecated: cnc_acts returned {0}.", spindleData.data));
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC), "CFocusWrapper.getSpindleSpeedDeprecated: cnc_acts()");
            }
            return spindleData.data.ToString();
        }

        /// <summary>
        /// Gets the spindle speed for the first spindle.
        /// </summary>
        /// <returns></returns>
        public String GetSpindleSpeed()
        {
            return getSpindleSpeedDeprecated();
        }

        /// <summary>
        /// Gets the desired spindle speed.
        /// </summary>
        /// <param name="p_nSpindleNumber">
        /// The spindle speed to get the information of.
        /// 1 - First spindle speed.
        /// 2 - Second spindle speed.
        /// 3 - Third spindle speed.
        /// 4 - Forth spindle speed.
        /// 5 - Fifth spindle speed.
        /// 6 - Sixth spindle speed.
        /// 7 - Seventh spindle speed.
        /// 8 - Eighth spindle speed.
        /// </param>
        /// <returns></returns>
        public String GetSpindleSpeed(int p_nSpindleNumber)
        {
            if (p_nSpindleNumber < 1 || p_nSpindleNumber > 8)
            {
                throw new Exception("Spindle speed only accepts values 1-8 for the spindle number");
            }
            else
            {
                // Declare variables
                Focas1.ODBACT2 spindleData = new Focas1.ODBACT2();
                logVerbose(String.Format("CFocusWrapper.GetSpindleSpeed: calling cnc_acts2 for {0}...", p_nSpindleNumber));
                Int16 retVal = Focas1.cnc_acts2(m_hLibraryHandle, (Int16)p_nSpindleNumber, spindleData);
                // EW_NUMBER, which means the spindle does not exist, does not throw. The method
                // then returns data[0] of the unfilled structure.
                switch (retVal)
                {
                    // The spindle number is not available on this control.
                    case Focas1.EW_NUMBER:
                        break;
                    case Focas1.EW_OK:
                        // Return value only, no need to store this value.
                        break;
                    default:
                        SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(retVal, FocasFunctionType.CNC),
                            String.Format("CFocusWrapper.GetSpindleSpeed: cnc_acts2(shSpindlenumber={0})", p_nSpindleNumber));
                        break;
                }
                logVerbose(String.Format("CFocusWrapper.GetSpindleSpeed: cnc_acts2 for {0} returned {1}.", p_nSpindleNumber, spindleData.data[0]));
                return spindleData.data[0].ToString();
            }
        }

        /// <summary>
        /// Gets the mode selection value.
        /// </summary>
        /// <returns>The mode selection value.</returns>
        public string GetModeSelection()
        {
            // Returns the raw aut code. GetMappedControllerMode turns the code into text.
            return this.getStatusInformation(StatusInfo.Aut);
        }

        public string GetAutoStatus(string p_parentName)
        {
            return this.getStatusInformation(StatusInfo.Run, p_parentName);
        }

        /// <summary>
        /// Gets the emergency status value.
        /// </summary>
        /// <returns></returns>
        public string GetEmergencyStatus(bool p_allPaths)
        {
            if (p_allPaths)
            {
                string result = Constants.NO_VALUE;

                // Stops at the first path in emergency, so "1" means at least one path is in
                // emergency. The control is left on the last path checked.
                var pathCount = Int16.Parse(cnc_getpath(false));

                for (short p = 1; p <= pathCount; p++)
                {
                    SetPath(p);
                    result = this.getStatusInformation(StatusInfo.Emergency);

                    if (result.Equals("1"))
                    {
                        break;
                    }
                }

                return result;
            }
            else
            {
                return this.getStatusInformation(StatusInfo.Emergency);
            }
        }

        /// <summary>
        /// Base get status info method. Used for getting information from the machine status struct on the control.
        /// </summary>
        /// <param name="p_enumStatusInfo"></param>
        /// <param name="p_parentName">The equipment name of logging is turned on.</param>
        /// <returns></returns>
        private string getStatusInformation(StatusInfo p_enumStatusInfo, string p_parentName = "")
        {
            string result = string.Empty;
            Focas1.ODBST statData = new Focas1.ODBST();

            logVerbose("CFocusWrapper.getStatusInformation: calling cnc_statinfo...");
            short ret = Focas1.cnc_statinfo(m_hLibraryHandle, statData);
            if (ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary((Focas1.focas_ret)ret, "CFocusWrapper.getStatusInformation: cnc_statinfo()");
            }
            logVerbose("CFocusWrapper.getStatusInformation: cnc_statinfo returned.");

            short run = statData.run;
            short aut = statData.aut;
            short motion = statData.motion;
            short edit = statData.edit;
            short mstb = statData.mstb;
            short emergency = statData.emergency;
            short alarm = statData.alarm;
            short tmmode = statData.tmmode;

            switch (p_enumStatusInfo)
            {
                case StatusInfo.Aut:
                    result = aut.ToString();
                    break;
                case StatusInfo.Emergency:
                    result = emergency.ToString();
                    break;
                case StatusInfo.Run:
                    // The run code is logged only when a parent name is given.
                    if (!String.IsNullOrEmpty(p_parentName))
                    {
                        this.logRunCode(run, p_parentName);
                    }
                    result = this.getRunReturn(run);
                    break;
            }

            // An empty result is reported as Constants.NO_VALUE.
            if (!String.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            else
            {
                return Constants.NO_VALUE;
            }
        }

        /// <summary>
        /// Gets the dry run signal status.
        /// </summary>
        /// <returns></returns>
        public string GetSignalDryRun()
        {
            Focas1.IODBSGNL signals = new Focas1.IODBSGNL();
            short mask = (short)Signals.DryRun;
            logVerbose(String.Format("CFocusWrapper.GetSignalDryRun: calling cnc_rdopnlsgnl for {0}...", Signals.DryRun));
            short dummy = Focas1.cnc_rdopnlsgnl(m_hLibraryHandle, mask, signals);
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC), "CFocusWrapper.GetSignalDryRun: cnc_rdopnlsgnl()");
            }
            logVerbose(String.Format("CFocusWrapper.GetSignalDryRun: cnc_rdopnlsgnl for {0} returned {1}.", Signals.DryRun, signals.dry_run));
            return signals.dry_run.ToString();
        }

        /// <summary>
        /// Gets the optional block skip signal status.
        /// </summary>
        /// <returns></returns>
        public string GetSignalOptionalBlockSkip()
        {
            Focas1.IODBSGNL signals = new Focas1.IODBSGNL();
            short mask = (short)Signals.OptionalBlockSkip;
            logVerbose(String.Format("CFocusWrapper.GetSignalOptionalBlockSkip: calling cnc_rdopnlsgnl for {0}...", Signals.OptionalBlockSkip));
            short dummy = Focas1.cnc_rdopnlsgnl(m_hLibraryHandle, mask, signals);
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC), "CFocusWrapper.GetSignalOptionalBlockSkip: cnc_rdopnlsgnl()");
            }
            logVerbose(String.Format("CFocusWrapper.GetSignalOptionalBlockSkip: cnc_rdopnlsgnl for {0} returned {1}.", Signals.OptionalBlockSkip, signals.blck_del));
            return signals.blck_del.ToString();
        }

        /// <summary>
        /// Gets the single block signal status.
        /// </summary>
        /// <returns></returns>
        public string GetSignalSingleBlock()
        {
            Focas1.IODBSGNL signals = new Focas1.IODBSGNL();
            short mask = (short)Signals.SingleBlock;
            logVerbose(String.Format("CFocusWrapper.GetSignalSingleBlock: calling cnc_rdopnlsgnl for {0}...", Signals.SingleBlock));
            short dummy = Focas1.cnc_rdopnlsgnl(m_hLibraryHandle, mask, signals);
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC), "CFocusWrapper.GetSignalSingleBlock: cnc_rdopnlsgnl()");
            }
            logVerbose(String.Format("CFocusWrapper.GetSignalSingleBlock: cnc_rdopnlsgnl for {0} returned {1}.", Signals.SingleBlock, signals.sngl_blck));
            return signals.sngl_blck.ToString();
        }

        /// <summary>
        /// Gets all of the signals.
        /// </summary>
        /// <returns></returns>
        public Dictionary<CFocusWrapper.Signals, String> GetSignals()
        {
            var result = new Dictionary<CFocusWrapper.Signals, String>();
            Focas1.IODBSGNL signals = new Focas1.IODBSGNL();
            // 8191 is the sum of every Signals value from 1 to 4096, so every panel signal is
            // requested.
            short mask = 8191; // 0b1111111111111
            logVerbose("CFocusWrapper.GetSignals: calling cnc_rdopnlsgnl...");
            short dummy = Focas1.cnc_rdopnlsgnl(m_hLibraryHandle, mask, signals);
            if (dummy != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(dummy, FocasFunctionType.CNC), "CFocusWrapper.GetSignals: cnc_rdopnlsgnl()");
            }
            logVerbose("CFocusWrapper.GetSignals: cnc_rdopnlsgnl returned.");
            result.Add(CFocusWrapper.Signals.Mode, signals.mode.ToString());
            result.Add(CFocusWrapper.Signals.ManualHandleFeedAxisSelection, signals.hndl_ax.ToString());
            result.Add(CFocusWrapper.Signals.ManualHandleFeedTravelDistanceSelection, signals.hndl_mv.ToString());
            result.Add(CFocusWrapper.Signals.RapidTraverseOverride, signals.rpd_ovrd.ToString());
            result.Add(CFocusWrapper.Signals.ManualFeedrateOverride, signals.jog_ovrd.ToString());
            result.Add(CFocusWrapper.Signals.FeedrateOverride, signals.feed_ovrd.ToString());
            result.Add(CFocusWrapper.Signals.SpindleOverride, signals.spdl_ovrd.ToString());
            result.Add(CFocusWrapper.Signals.OptionalBlockSkip, signals.blck_del.ToString());
            result.Add(CFocusWrapper.Signals.SingleBlock, signals.sngl_blck.ToString());
            result.Add(CFocusWrapper.Signals.MachineLock, signals.machn_lock.ToString());
            result.Add(CFocusWrapper.Signals.DryRun, signals.dry_run.ToString());
            result.Add(CFocusWrapper.Signals.MemoryProtection, signals.mem_prtct.ToString());
            // AutomaticOperationHalt is filled from the feed_hold field.
            result.Add(CFocusWrapper.Signals.AutomaticOperationHalt, signals.feed_hold.ToString());

            return result;
        }

        /// <summary>
        /// Gets the signals for multiple paths.
        /// </summary>
        /// <param name="p_minPath">First path to get data for.</param>
        /// <param name="p_maxPath">Last path to get data for.</param>
        /// <returns>Key(Path), <Key(Signal), Value(State)></returns>
        public Dictionary<short, Dictionary<Signals, string>> GetSignalsForPaths(short p_minPath = 1, short p_maxPath = 1)
        {
            var result = new Dictionary<short, Dictionary<Signals, string>>();

            // We have to loop through all of the paths. - DI_CODE-25
            for (short path = p_minPath; path <= p_maxPath; path++)
            {
                // The current path has to be set.
                SetPath(path);
                result.Add(path, GetSignals());
            }

            return result;
        }

        /// <summary>
        /// Gets information struct for the status info.
        /// </summary>
        /// <returns></returns>
        public Dictionary<StatusInfoMembers, String> GetStatusInfoValues()
        {
            Focas1.ODBST statData = new Focas1.ODBST();

            logVerbose("CFocusWrapper.GetStatusInfoValues: calling cnc_statinfo...");
            short ret = Focas1.cnc_statinfo(m_hLibraryHandle, statData);
            if (ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC), "CFocusWrapper.GetStatusInfoValues: cnc_statinfo()");
            }
            logVerbose("CFocusWrapper.GetStatusInfoValues: cnc_statinfo returned.");

            string controllerMode = GetMappedControllerMode(statData.aut);
            string estopState = GetMappedEstopState(statData.emergency);
            string runState = GetMappedRunState(statData.run);

            var result = new Dictionary<StatusInfoMembers, string>()
            {
                { StatusInfoMembers.ControllerMode, controllerMode },
                { StatusInfoMembers.EstopState, estopState },
                { StatusInfoMembers.RunState, runState }
            };

            return result;
        }
        
        /// <summary>
        /// Gets status information members for multiple paths.
        /// </summary>
        /// <param name="p_minPath">First path to get data for.</param>
        /// <param name="p_maxPath">Last path to get data for.</param>
        /// <returns>Key(Path), <Key(StatusInfoMember), Value(Status Value)></returns>
        public Dictionary<short, Dictionary<StatusInfoMembers, string>> GetStatusInfoValuesForPaths(short p_minPath = 1, short p_maxPath = 1)
        {
            var result = new Dictionary<short, Dictionary<StatusInfoMembers, string>>();

            // We have to loop through all of the paths. - DI_CODE-25
            for (short path = p_minPath; path <= p_maxPath; path++)
            {
                // The current path has to be set.
                SetPath(path);
                result.Add(path, GetStatusInfoValues());
            }

            return result;
        }

        public string GetMappedControllerMode(Int16 p_shControllerMode)
        {
            // Codes without a listed name, such as 2, are returned as their number.
            switch (p_shControllerMode)
            {
                case 0:
                    return "MDI";
                case 1:
                    return "Automatic";
                case 3:
                    return "Edit";
                case 4:
                    return "Handle";
                case 5:
                    return "Jog";
                case 6:
                    return "Teach in jog";
                case 7:
                    return "Teach in handle";
                case 8:
                    return "Inc feed";
                case 9:
                    return "Reference";
                case 10:
                    return "Remote";
                default:
                    return p_shControllerMode.ToString();
            }
        }

        public string GetMappedEstopState(Int16 p_shEstopState)
        {
            // 0 is reported as "Standby" and any other value as "Engaged".
            if (p_shEstopState == 0)
            {
                return "Standby";
            }
            else
            {
                return "Engaged";
            }
        }

        public string GetMappedRunState(Int16 p_shRunState)
        {
            switch (p_shRunState)
            {
                case 0:
                    return "Reset";
                case 1:
                    return "Stop";
                case 2:
                    return "Hold";
                case 3:
                    return "Start";
                case 4:
                    return "MSTR";
                default:
                    return p_shRunState.ToString();
            }
        }

        /// <summary>
        /// Gets what the value should be in regards to the information received from Fanuc's documentation.
        /// </summary>
        /// <param name="p_run"></param>
        /// <returns></returns>
        private string getRunReturn(Int16 p_run)
        {
            // PAUSED
            // run = 1: STOP or run = 2: HOLD
            if (p_run == 1 || p_run == 2)
            {
                return "PAUSED";
            }
            // SETUP
            // run = 0: **** (RESET) 
            if (p_run == 0)
            {
                return "RESET";
            }
            // RUN
            // run = 3: STaRT or Run=4: MSTR
            return "RUN";
        }

        /// <summary>
        /// Logs the runcode to the parent device name.
        /// </summary>
        /// <param name="p_runCode"></param>
        /// <param name="p_parentName"></param>
        private void logRunCode(Int16 p_runCode, string p_parentName)
        {
            string log;
            switch (p_runCode)
            {
                case 0:
                    log = "run = 0: ****(reset)";
                    break;
                case 1:
                    log = "run = 1: STOP";
                    break;
                case 2:
                    log = "run = 2: HOLD";
                    break;
                case 3:
                    log = "run = 3: STaRT";
                    break;
                case 4:
                    log = "run = 4: MSTR(during retraction and re-positioning of tool retraction and recovery, and operation of JOG MDI)";
                    break;
                default:
                    log = string.Format("run = {0}: not listed in documentation", p_runCode);
                    break;
            }

            DXLogger.Equipment(log, p_parentName, LogHelper.EquipmentAppenderType.Verbose);
        }

        /// <summary>
        /// Gets the rapid overried percentage.
        /// </summary>
        /// <param name="p_path"></param>
        /// <returns></returns>
        public String GetRapidOverride(string p_path)
        {
            // Addresses are built as a letter plus four digits: path 1 gives "G0096" and path 2
            // gives "G1096".
            ushort pathAdjust = GetPathAdjustment(p_path);
            int offsetRapidAB = pathAdjust + 96;
            byte value = ReadPMCSingleAddress("G" + offsetRapidAB.ToString("D4"));
            BitArray bits = new BitArray(new byte[] { value });
            var isBit7On = bits[7];
            // If bit 7 of G96 is clear, G14 supplies the rapid override.
            if (!isBit7On)
            {
                // Legacy, G14 holds the rapid override in its two lowest bits.
                int offsetOldRateTable = pathAdjust + 14;
                byte xx = ReadPMCSingleAddress("G" + offsetOldRateTable.ToString("D4"));
                BitArray bitsXX = new BitArray(new byte[] { xx });

                var strTest = String.Empty;
                // G14 bits 1 and 0: 00 means 100, 01 means 50, 10 means 25 and 11 means 0.
                if (!bitsXX[0] && !bitsXX[1])
                {
                    strTest = "100";
                }
                if (bitsXX[0] && !bitsXX[1])
                {
                    strTest = "50";
                }
                if (!bitsXX[0] && bitsXX[1])
                {
                    strTest = "25";
                }
                if (bitsXX[0] && bitsXX[1])
                {
                    strTest = "0";
                }

                return strTest;
            }
            var jump = pathAdjust + 353;
            var rateByte = ReadPMCSingleAddress("G" + jump.ToString("D4"));
            BitArray rateBits = new BitArray(new byte[] { rateByte });
            // If bit 7 of G353 is clear, the percentage is the inverted G96 byte with bit 7
            // cleared. Raw 0x9B inverts to 0x64, which is 100.
            if (!rateBits[7])
            {
                byte invertedValue = (byte)(~value);
                BitArray fullback = new BitArray(new byte[] { invertedValue });
                byte test = setBit(invertedValue, 7, false);
                BitArray newTest = new BitArray(new byte[] { test });
                return ((decimal)test).ToString();
            }
            var jump2inone = pathAdjust + 352;
            var invertedRate = (byte)(~ReadPMCSingleAddress("G" + jump2inone.ToString("D4")));
            var invertedRateBits = new BitArray(new byte[] { invertedRate });
            // Otherwise the value is 10 bits: the inverted G352 byte followed by the inverted bits
            // 1 and 0 of G353, divided by 10. Inverted G352 = 250 with raw G353 bits 1 and 0 set
            // gives 250 * 4 + 0 = 1000, which is 100.
            StringBuilder result = new StringBuilder();
            result.Append(getBitArayAsBinaryString(invertedRateBits));
            result.Append(!rateBits[1] ? "1" : "0");
            result.Append(!rateBits[0] ? "1" : "0");
            var returnValue = Convert.ToInt32(result.ToString(), 2) / 10d;
            return returnValue.ToString();
        }

        /// <summary>
        /// Gets a BitArray as a binary string.
        /// </summary>
        /// <param name="p_oBitArray"></param>
        /// <returns>Returns the bit array as a readable binary string.</returns>
        private string getBitArayAsBinaryString(BitArray p_oBitArray)
        {
            if (p_oBitArray == null || p_oBitArray.Count < 1)
            {
                return String.Empty;
            }

            StringBuilder stbResult = new StringBuilder();
            // Most significant bit first: byte 0x05 gives "00000101".
            for (int i = p_oBitArray.Count-1; i >= 0; i--)
            {
                stbResult.Append(p_oBitArray[i] ? "1" : "0");
            }
            return stbResult.ToString();
        }

        /// <summary>
        /// Gets the optional stop button engage status from the PMC address via FOCAS.
        /// </summary>
        /// <param name="p_allPaths"></param>
        /// <param name="p_path">The path to use when getting the value. Passed in as a string instead of a number because other control types pass in non-numbers.</param>
        /// <returns>The optional stop button status for the path. Is a string instead of a number because other control types pass in non-numbers.</returns>
        public String GetOptionalStopButtonEngaged(bool p_allPaths, string p_path)
        {
            var useBitPos = (ushort)3;
            int offset;
            string addressType;
            ushort pathAdjust = GetPathAdjustment(p_path);
            addressType = "R";
            // R0005 bit 3 for path 1 and R1005 bit 3 for path 2.
            offset = pathAdjust + 5;
            return ReadPMCSingleAddressBit(addressType + offset.ToString("D4"), useBitPos).ToString();
        }

        /// <summary>
        /// Gets whether the received path is stopped.
        /// </summary>
        /// <param name="p_allPaths"></param>
        /// <param name="p_path">The path to use when getting the value. Passed in as a string instead of a number because other control types pass in non-numbers.</param>
        /// <param name="p_isProgramStopped">Gets the stopped signal if true, if false then it gets the path over temp signal.</param>
        /// <returns>Whether the path is stopped. </returns>
        public string GetStopped(bool p_allPaths, string p_path, bool p_isProgramStopped)
        {
            ushort bitPos;
            if (p_isProgramStopped)
            {
                bitPos = 7; // Program Stopping Over Temp Bit
            }
            else
            {
                bitPos = 6; // SVE Stopped Over Temp Bit
            }

            if (p_allPaths)
            {
                int maxPathNumber = Int32.Parse(cnc_getpath(false));
                // In all-paths mode the answer is "1" if any path has the bit set.
                for (int i = 1; i <= maxPathNumber; i++)
                {
                    if (getStopped(i.ToString(), bitPos).Equals("1"))
                    {
                        return "1";
                    }       
                }

                return "0";
            }

            return getStopped(p_path, bitPos);
        }

        /// <summary>
        /// Gets whether the path is stopped via the PMC.
        /// </summary>
        /// <param name="p_path">The path to get the data from.</param>
        /// <param name="p_ushBit">Bit that has the value we want.</param>
        /// <returns>Whether the path is stopped. </returns>
        private string getStopped(string p_path, ushort p_ushBit)
        {
            string addressType;
            int offset;
            ushort pathAdjust = GetPathAdjustment(p_path);
            // F address of the path:
            //  <7> Program stopping status signal
            //  <6> Program stop status signal
            addressType = "F";
            // F0009 for path 1 and F1009 for path 2.
            offset = pathAdjust + 9;
            
            return ReadPMCSingleAddressBit(addressType + offset.ToString("D4"), p_ushBit).ToString();
        }

        /// <summary>
        /// Gets the value of the macro in question.
        /// </summary>
        /// <param name="p_nMacroNumber"></param>
        /// <returns></returns>
        public String GetMacro(int p_nMacroNumber)
        {
            Focas1.ODBM m_Macrostruct = new Focas1.ODBM();
            short mn = (short)p_nMacroNumber;
            logVerbose(String.Format("CFocusWrapper.GetMacro: calling cnc_rdmacro for {0}...", mn));
            // 10 is the length value passed to cnc_rdmacro.
            short shReturn = Focas1.cnc_rdmacro(m_hLibraryHandle, mn, 10, m_Macrostruct);
            // A return of -1 is logged and allowed through. The value is then built from whatever
            // the structure holds.
            if (shReturn == -1)
                logVerbose("(focas.cnc_rdmacro > shReturn = " + shReturn.ToString());
            if (shReturn != Focas1.EW_OK && shReturn != -1)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(shReturn, FocasFunctionType.CNC), String.Format("CFocusWrapper.GetMacro: cnc_rdmacro(a={0},b=10)", mn));
            }
            int intVal = m_Macrostruct.mcr_val;
            short decType = m_Macrostruct.dec_val;
            // mcr_val 1234 with dec_val 3 gives "1.234".
            string strResult = getDecimalRepresentation(intVal, decType);
            logVerbose(String.Format("CFocusWrapper.GetMacro: cnc_rdmacro for {0} returned {1}...", mn, strResult));
            return strResult;
        }

        /// <summary>
        /// Gets the PMC value for the received variable number.
        /// </summary>
        /// <param name="p_varNum"></param>
        /// <returns>
        /// The return type is int[] being an array of the value of the macro and the string representation. 
        /// For example if the macro yields a return value of 0.006 the array is 6 (int) and 3 (byte).
        /// </returns>
        public int[] cnc_rdpmacro(short p_varNum)
        {
            Focas1.ODBPM pmData = new Focas1.ODBPM();
            logVerbose(String.Format("CFocusWrapper.cnc_rdpmacro: calling cnc_rdpmacro for {0}...", p_varNum));
            short ret = Focas1.cnc_rdpmacro(m_hLibraryHandle, p_varNum, pmData);
            if (ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC), String.Format("CFocusWrapper.cnc_rdpmacro: cnc_rdpmacro(a={0})", p_varNum));
            }
            logVerbose(String.Format("CFocusWrapper.cnc_rdpmacro: cnc_rdpmacro for {0} returned {1},{2}.", p_varNum, pmData.mcr_val, pmData.dec_val));
            // The value and its decimal places, so 0.006 comes back as {6, 3}.
            return new int[2] { pmData.mcr_val, pmData.dec_val };
        }

        public string cnc_getpath(bool p_current)
        {
            // Gets the current path the machine is on.
            short currentPath, maxPath;

            // On 3 path systems this method returns the min and max path only.
            // It does not change the path to the next path.
            // The SetPath method gets called to change the path then the 
            // x, y, z needed to be read one at a time basis.
            short ret = Focas1.cnc_getpath(m_hLibraryHandle, out currentPath, out maxPath);
            if (ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC), String.Format("cnc_getpath([a]={0},[b]={1})", currentPath, maxPath));
            }

            // p_current chooses between the current path and the highest path number.
            return (p_current ? currentPath : maxPath).ToString();
        }

        private string getDecimalRepresentation(int p_nValue, Int16 p_shDecimalPlaces)
        {
            // Firstly, ensure that the decimal places value is valid.
            if (p_shDecimalPlaces < 0)
            {
                // A negative decimal count is treated as 0.
                p_shDecimalPlaces = 0;
            }

            // The sign is dropped here and added back at the end. -1500 with 3 places becomes
            // "1.500", parses to 1.5 and is returned as "-1.5".
            string strValue = Math.Abs(p_nValue).ToString();

            // Fill to the rightthe proper amount of decimal zero's numbers added to work appropriately.
            if (strValue.Length < p_shDecimalPlaces)
            {
                // Pads so the point can be inserted: 6 with 3 places becomes "006", then ".006",
                // which parses to 0.006.
                while (strValue.Length < p_shDecimalPlaces)
                {
                    // Ensure no floating point is entered in due to the data type.
                    strValue = "0" + strValue;
                }
            }

            // Insert the decimal in the appropriate position of the string.
            strValue = strValue.Insert(strValue.Length - p_shDecimalPlaces, ".");

            // Attempt to convert value back to a number to ensure string representation is number like.
            Double testNum = Double.MinValue;
            // The parse result is what gets returned. If the parse fails, testNum is 0.
            Double.TryParse(strValue, out testNum);
            
            // Return value and include negative if negative number.
            if (p_nValue >= 0)
            {
                return testNum.ToString();
            }

            return ("-" + testNum.ToString());
        }

        public bool Disconnect()
        {
            logVerbose(String.Format("CFocusWrapper.Disconnect: calling cnc_freelibhndl for handle #{0}...", m_hLibraryHandle));
            short sFree = Focas1.cnc_freelibhndl(m_hLibraryHandle);
            logVerbose(String.Format("CFocusWrapper.Disconnect: cnc_freelibhndl for handle #{0} returned.", m_hLibraryHandle));
            if (sFree != Focas1.EW_OK)
            {
                Focas1.focas_ret ret = SFocasHelper.GetReturn(sFree, FocasFunctionType.CNC);
                
                // Handle the error cases that are okay
                if ((short)ret != Focas1.EW_OK &&
                    ret != Focas1.focas_ret.EW_HANDLE)
                {
                    // Handle Socket glitch
                    if (ret == Focas1.focas_ret.EW_SOCKET)
                    {
                        // Try one last time
                        logVerbose(String.Format("CFocusWrapper.Disconnect: calling cnc_freelibhndl for handle #{0}...", m_hLibraryHandle));
                        sFree = Focas1.cnc_freelibhndl(m_hLibraryHandle);
                        logVerbose(String.Format("CFocusWrapper.Disconnect: cnc_freelibhndl for handle #{0} returned.", m_hLibraryHandle));
                    }

                    throw new Exception(SFocasHelper.GetReturnMessage(ret));
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the decimal figure the control uses for the given data type.
        /// </summary>
        /// <param name="p_type"></param>
        /// <returns></returns>
        public short GetFigure(short p_type)
        {
            CFocasCNCSystemInfo sysInfo = GetCNCType();

            // One slot per supported axis. Only the figure for the first axis is returned.
            short[] figureIn = new short[sysInfo.MaxAxes];
            short[] figureOut = new short[sysInfo.MaxAxes];

            logVerbose(String.Format("CFocusWrapper.GetFigure: calling cnc_getfigure for type {0}...", p_type));
            short ret, axisCnt;
            ret = Focas1.cnc_getfigure(m_hLibraryHandle, p_type, out axisCnt, figureIn, figureOut);
            if (ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(ret, FocasFunctionType.CNC), 
                    String.Format("CFocusWrapper.GetFigure: cnc_getfigure(a={0},[b]={1},c={2},d={3})", p_type, axisCnt, figureIn, figureOut));
            }
            logVerbose(String.Format("CFocusWrapper.GetFigure: cnc_getfigure for type {0} returned {1}.", p_type, figureIn[0]));
            return figureIn[0];
        }

        /// <summary>
        /// Reads the axis info on the Fanuc controller into a easier structure to work with.
        /// </summary>
        /// <returns></returns>
        public List<FocasAxisPositions> ReadAxisInfo()
        {
            Focas1.ODBPOS pos = new Focas1.ODBPOS();
            Int16 posLength = 8;

            logVerbose("CFocusWrapper.ReadAxisInfo: calling cnc_rdposition...");
            // Axis -1 reads all axes. posLength is in/out and gives the number of entries
            // returned, of which only the first 8 are mapped.
            short ret = Focas1.cnc_rdposition(m_hLibraryHandle, -1, ref posLength, pos); // -1 gets all axes
            logVerbose("CFocusWrapper.ReadAxisInfo: cnc_rdposition returned.");
            SFocasHelper.ThrowExceptionIfNecessary(ret, String.Format("CFocusWrapper.ReadAxisInfo: cnc_rdposition({0},-1,{1},_)", this.m_hLibraryHandle, posLength));

            var result = new List<FocasAxisPositions>();

            for (var i = 1; i <= posLength; i++)
            {
                if (i == 1)
                {
                    result.Add(posHelper(pos.p1));
                }

                if (i == 2)
                {
                    result.Add(posHelper(pos.p2));
                }

                if (i == 3)
                {
                    result.Add(posHelper(pos.p3));
                }

                if (i == 4)
                {
                    result.Add(posHelper(pos.p4));
                }

                if (i == 5)
                {
                    result.Add(posHelper(pos.p5));
                }

                if (i == 6)
                {
                    result.Add(posHelper(pos.p6));
                }

                if (i == 7)
                {
                    result.Add(posHelper(pos.p7));
                }

                if (i == 8)
                {
                    result.Add(posHelper(pos.p8));
                }
            }

            return result;
        }

        /// <summary>
        /// Helper method for FOCAS1 library ReadAxisInfo
        /// </summary>
        /// <param name="p_item"></param>
        /// <returns></returns>
        private FocasAxisPositions posHelper(Focas1.POSELMALL p_item)
        {
            var result = new FocasAxisPositions()
            {
                AbsolutePosition = new FocasPosition(p_item.abs.data, p_item.abs.dec, (FocasPositionUnit)p_item.abs.unit),
                MachinePosition = new FocasPosition(p_item.mach.data, p_item.mach.dec, (FocasPositionUnit)p_item.mach.unit),
                RelativePosition = new FocasPosition(p_item.rel.data, p_item.rel.dec, (FocasPositionUnit)p_item.rel.unit),
                DistanceToGo = new FocasPosition(p_item.dist.data, p_item.dist.dec, (FocasPositionUnit)p_item.dist.unit),
            };

            return result;
        }

        /// <summary>
        /// Reads information and returns it as a struct.
        /// </summary>
        /// <param name="p_axisNum"></param>
        /// <returns></returns>
        public FocasInformation ReadInfo(short p_axisNum)
        {
            Focas1.ODBDY2_1 dyData = new Focas1.ODBDY2_1();
            logVerbose(String.Format("CFocusWrapper.ReadInfo: calling cnc_rddynamic2 for axis #{0}...", p_axisNum));
            // 44 is the length of a one-axis read: the absolute, machine, relative and distance-to-go
            // positions then come back one after another, in the first four elements of pos.absolute.
            short FSt = Focas1.cnc_rddynamic2(m_hLibraryHandle, p_axisNum, 44, dyData);
            logVerbose(String.Format("CFocusWrapper.ReadInfo: cnc_rddynamic2 for axis #{0} returned.", p_axisNum));
            SFocasHelper.ThrowExceptionIfNecessary(FSt, String.Format("CFocusWrapper.ReadInfo: cnc_rddynamic2({0},{1},44,_)", m_hLibraryHandle, p_axisNum));

            var result = new FocasInformation()
            {
                Axis = p_axisNum,
                AlarmStatus = dyData.alarm,
                ProgramNumber = dyData.prgnum,
                MainProgramNumber = dyData.prgmnum,
                SequenceNumber = dyData.seqnum,
                ActualFeedrate = dyData.actf,
                ActualSpindleSpeed = dyData.acts,
                AbsolutePosition = dyData.pos.absolute[0],
                MachinePosition = dyData.pos.absolute[1],
                RelativePosition = dyData.pos.absolute[2],
                DistanceToGo = dyData.pos.absolute[3]
            };

            return result;
        }

        /// <summary>
        /// Retrieves the number of spindles for the control.  
        /// </summary>
        /// <param name="p_pathNum">Path to read number of spindles from.</param>
        /// <returns>Number of spindles as int16.</returns>
        public short ReadNumberOfSpindles(Int16 p_pathNum)
        {
            // Set Path
            SetPath(p_pathNum);

            short numSpindles;
            logVerbose("CFocusWrapper.ReadNumberOfSpindles: calling cnc_rdnspdl...");
            var ret = SFocasHelper.GetReturn(Focas1.cnc_rdnspdl(m_hLibraryHandle, out numSpindles), FocasFunctionType.CNC);
            SFocasHelper.ThrowExceptionIfNecessary(ret, "CFocusWrapper.ReadNumberOfSpindles: cnc_rdnspdl()");
            logVerbose(String.Format("CFocusWrapper.ReadNumberOfSpindles: cnc_rdnspdl returned {0}...", numSpindles));
            return numSpindles;
        }

        /// <summary>
        /// Reads a list of ActiveAxes based on axis names.
        /// </summary>
        /// <returns>List of ActiveAxes.</returns>
        public List<String> ReadActiveAxes(Int16 p_pathNum)
        {
            // Set Path
            SetPath(p_pathNum);
                        
            var dictAxisNames = this.GetAxisNames();

            if (dictAxisNames == null)
            {
                return null;
            }

            var gen = dictAxisNames.Select(x => x.Value.ToString());

            if (gen == null)
            {
                return null;
            }
            else
            {
                return gen.ToList();
            }
        }

        /// <summary>
        /// Reads command value for procedure code or result of F9.1 functions.
        /// See p2967 of Macro M actual: Program's language input.
        /// Used primarily in Level 3 controls because the program instructions are radically different from other levels, use a more "advanced language" type.
        /// </summary>
        /// <param name="p_type">1 - type of address</param>
        /// <param name="p_block">2 - block number</param>
        /// <param name="num_cmd">3 - number of command of which data is to be read</param>
        /// <param name="p_cmdIndex">4 - index within Array of Structures result (cmd0-cmd29)</param>
        /// <returns>5 - Command value</returns>
        public int GetCommandValue(Int16 p_type, Int16 p_block, Int16 num_cmd = 1, Int16 p_cmdIndex = 0)
        {
            Focas1.ODBCMD cmdData = new Focas1.ODBCMD();
            logVerbose(String.Format("CFocusWrapper.GetCommandValue: calling cnc_rdcommand for type {0}, block {1}, command {2}...", 
                p_type, p_block, num_cmd));
            // num_cmd is in/out, and the control may lower it to the number of commands it has.
            SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_rdcommand(m_hLibraryHandle, p_type, p_block, ref num_cmd, cmdData),
                String.Format("CFocusWrapper.GetCommandValue: cnc_rdcommand({0},{1},ref {2})", p_type, p_block, num_cmd));
            Focas1.ODBCMD_data cmdValue;
            switch (p_cmdIndex)
            {
                case 0:
                    cmdValue = cmdData.cmd0;
                    break;
                case 1:
                    cmdValue = cmdData.cmd1;
                    break;
                case 2:
                    cmdValue = cmdData.cmd2;
                    break;
                case 3:
                    cmdValue = cmdData.cmd3;
                    break;
                case 4:
                    cmdValue = cmdData.cmd4;
                    break;
                case 5:
                    cmdValue = cmdData.cmd5;
                    break;
                case 6:
                    cmdValue = cmdData.cmd6;
                    break;
                case 7:
                    cmdValue = cmdData.cmd7;
                    break;
                case 8:
                    cmdValue = cmdData.cmd8;
                    break;
                case 9:
                    cmdValue = cmdData.cmd9;
                    break;
                case 10:
                    cmdValue = cmdData.cmd10;
                    break;
                case 11:
                    cmdValue = cmdData.cmd11;
                    break;
                case 12:
                    cmdValue = cmdData.cmd12;
                    break;
                case 13:
                    cmdValue = cmdData.cmd13;
                    break;
                case 14:
                    cmdValue = cmdData.cmd14;
                    break;
                case 15:
                    cmdValue = cmdData.cmd15;
                    break;
                case 16:
                    cmdValue = cmdData.cmd16;
                    break;
                case 17:
                    cmdValue = cmdData.cmd17;
                    break;
                case 18:
                    cmdValue = cmdData.cmd18;
                    break;
                case 19:
                    cmdValue = cmdData.cmd19;
                    break;
                case 20:
                    cmdValue = cmdData.cmd20;
                    break;
                case 21:
                    cmdValue = cmdData.cmd21;
                    break;
                case 22:
                    cmdValue = cmdData.cmd22;
                    break;
                case 23:
                    cmdValue = cmdData.cmd23;
                    break;
                case 24:
                    cmdValue = cmdData.cmd24;
                    break;
                case 25:
                    cmdValue = cmdData.cmd25;
                    break;
                case 26:
                    cmdValue = cmdData.cmd26;
                    break;
                case 27:
                    cmdValue = cmdData.cmd27;
                    break;
                case 28:
                    cmdValue = cmdData.cmd28;
                    break;
                case 29:
                    cmdValue = cmdData.cmd29;
                    break;
                // Indexes outside 0 to 29 fall back to cmd0.
                default:
                    cmdValue = cmdData.cmd0;
                    break;
            }
            logVerbose(String.Format("CFocusWrapper.GetCommandValue: cnc_rdcommand for type {0}, block {1}, command {2} returned {3}.", 
                p_type, p_block, num_cmd, cmdValue.cmd_val));
            return cmdValue.cmd_val;
        }

        /// <summary>
        /// Gets Modal values for procedure code or result of F9.1 functions.
        /// See p2961 of Macro M actual: Program's language input.
        /// Used primarily in Level 4 controls because the program instructions are radically different from other levels.
        /// </summary>
        /// <param name="p_index"></param>
        /// <param name="p_block"></param>
        /// <returns></returns>
        public int GetModalValue(Int16 p_index, Int16 p_block = 0)
        {
            Focas1.ODBMDL_3 modData = new Focas1.ODBMDL_3();
            logVerbose(String.Format("CFocusWrapper.GetModalValue: calling cnc_modal for index {0}, block {1}...", p_index, p_block));
            Focas1.focas_ret ret = SFocasHelper.GetReturn(Focas1.cnc_modal(m_hLibraryHandle, p_index, p_block, modData), FocasFunctionType.CNC);
            logVerbose(String.Format("CFocusWrapper.GetModalValue: cnc_modal for index {0}, block {1} returned {2}.",
                p_index, p_block, modData.aux.aux_data));
            if ((short)ret != Focas1.EW_OK)
            {
                SFocasHelper.ThrowExceptionIfNecessary(ret, String.Format("CFocusWrapper.GetModalValue: cnc_modal(a='{0}',b={1})", p_index, p_block));
            }
            return modData.aux.aux_data;
        }

        /// <summary>
        /// Gets the axis/feed type (Rapid, Feed, CW Circular, CCW Circular).
        /// </summary>
        /// <returns></returns>
        public string GetAxisFeedType()
        {
            // Type "15" controls use block 1 and all others use block 0.
            var activeBlock = GetActiveBlock();

            // Get axis/feed type
            int typeValue = GetModalValue(0, activeBlock);
            // Keeps the low 7 bits, with bit 6 copied into the sign: 0x81 gives 1 and 0x03 gives
            // 3.
            switch (typeValue << 25 >> 25)
            {
                case 0: // Rapid
                    return "Rapid";
                case 1: // Linear
                    return "Feed";
                case 2: //Circular CW
                    return "CW Circular";
                case 3: // Circular CCW
                    return "CCW Circular";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the active work offset.
        /// </summary>
        /// <returns></returns>
        public Int32 GetActiveWorkOffsetNumber()
        {
            // 13 retrieves the G code that controls the workpiece coordinate offset
            return GetModalValue(13, 0);
        }

        /// <summary>
        /// Gets the active extended offset number.
        /// </summary>
        /// <returns></returns>
        public String GetActiveExtendedWorkOffsetNumber()
        {
            return GetMacro(4130);
        }

        /// <summary>
        /// Gets the active work offset name.
        /// </summary>
        /// <returns></returns>
        public String GetActiveWorkOffsetName()
        {
            // First the WP variables have to be checked.  If the value is > 0 then that offset is used instead.
            String sWorkOffsetExt;
            // Any failure reading macro 4130 gives Constants.UNKNOWN_VALUE.
            try
            {
                sWorkOffsetExt = GetActiveExtendedWorkOffsetNumber();
            }
            catch
            {
                return Constants.UNKNOWN_VALUE;
            }

            // A positive macro 4130 means an extended offset is active: 5 gives "G54.1P5".
            if (!String.IsNullOrEmpty(sWorkOffsetExt) && Int32.Parse(sWorkOffsetExt) > 0)
            {
                return "G54.1P" + sWorkOffsetExt;
            }
            
            Int32 nWorkOffset;
            try
            {
                nWorkOffset = GetActiveWorkOffsetNumber();
            }
            catch
            {
                return Constants.UNKNOWN_VALUE;
            }

            // If wp value is 0 then use standard values.
            if (nWorkOffset >= 0 && nWorkOffset <= 5)
            {
                return String.Format("G{0}", (nWorkOffset + 54));
            }
            else
            {
                return String.Format("G54.{0}", (6 - nWorkOffset));
            }
        }

        /// <summary>
        /// Reads all work offsets.
        /// </summary>
        /// <param name="p_lstWorkOffsetList">If specified we're getting specific offsets.  Defaults to retrving all work offsets available.</param>
        /// <returns></returns>
        public List<FocasWorkOffset> ReadWorkOffsets(IEnumerable<String> p_lstWorkOffsetList = null, Int16 p_path = 1, Int16 p_decimalPlaces = 0, List<WorkOffsetOverride> p_workOffsetOverrides = null)
        {
            // length must be 8 because FANUC requires this length to retrieve work offset data.
            Int16 length = 8;
            var result = new List<FocasWorkOffset>();
            short numWorkOffsets = 0;
            short workOffsetCount = m_shWorkOffsetCount;
            Focas1.IODBZOFS pDBZOFS = new Focas1.IODBZOFS();
            Focas1.ODBM macroData = new Focas1.ODBM();

            // Returns an empty list if the axis names of p_path were never cached. m_dictAxisNames
            // must already exist, which SetupDCI or GetAxisNames ensures.
            if (this.m_dictAxisNames.ContainsKey(p_path))
            {
                // Axes are numbered 1 to the cached axis count of p_path. Offsets run from 0 to
                // the count read in SetupDCI, minus 1.
                for (short axis = 1; axis <= m_dictAxisNames[p_path].Count; axis++)
                {
                    for (short workOffsetNum = numWorkOffsets; workOffsetNum < workOffsetCount; workOffsetNum++)
                    {
                        var oWO = new FocasWorkOffset(workOffsetNum, axis, DCIDataType.WorkOffsetUnknown, p_decimalPlaces);

                        // If the list has items or doesn't have items or the list has an item with the same name as the work offset in question then process the information.
                        if (p_lstWorkOffsetList == null || !p_lstWorkOffsetList.Any() || p_lstWorkOffsetList.Any(x => x == oWO.OffsetName))
                        {
                            var workOffsetOverride = p_workOffsetOverrides != null ? p_workOffsetOverrides.FirstOrDefault(x => x.Offset == workOffsetNum.ToString() && x.Axis == axis.ToString()) : null;

                            // A work offset override reads the value of the work offset from the configured macro variable instead.
                            if (workOffsetOverride != null && Int16.TryParse(workOffsetOverride.Address, out Int16 pmcAddress))
                            {
                                logVerbose(String.Format("CFocusWrapper.ReadWorkOffsets: calling cnc_rdmacro for address {0}...", pmcAddress));
                                // An override reads a macro variable instead of the offset table.
                                // The override's Address is parsed as the macro number.
                                var ret = SFocasHelper.GetReturn(Focas1.cnc_rdmacro(m_hLibraryHandle, pmcAddress, 10, macroData), FocasFunctionType.CNC);

                                // A failed macro read stores 0 with 0 decimal places and does not
                                // throw.
                                int value = (short)ret == Focas1.EW_OK ? macroData.mcr_val : 0;
                                short dpValue = (short)ret == Focas1.EW_OK ? macroData.dec_val : (short)0;
                                logVerbose(String.Format("CFocusWrapper.ReadWorkOffsets: cnc_rdmacro for address {0} returned {1}.", pmcAddress, value));

                                oWO.Data = value;
                                oWO.DecimalPlaces = dpValue;

                                result.Add(oWO);
                            }
                            else
                            {
                                logVerbose(String.Format("CFocusWrapper.ReadWorkOffsets: calling cnc_rdzofs for work offset #{0}, axis #{1}, length {2}...", workOffsetNum, axis, length));
                                // A failed read throws, rather than store what data[0] still holds
                                // from the previous offset in the reused structure.
                                SFocasHelper.ThrowExceptionIfNecessary(SFocasHelper.GetReturn(Focas1.cnc_rdzofs(m_hLibraryHandle, workOffsetNum, axis, length, pDBZOFS), FocasFunctionType.CNC),
                                    String.Format("CFocusWrapper.ReadWorkOffsets: cnc_rdzofs({0},{1},{2},_)", workOffsetNum, axis, length));
                                logVerbose(String.Format("CFocusWrapper.ReadWorkOffsets: cnc_rdzofs for work offset #{0}, axis #{1}, length {2} returned {3}...",
                                    workOffsetNum, axis, length, pDBZOFS.data[0]));
                                oWO.Data = pDBZOFS.data[0];

                                result.Add(oWO);
                            }
                        }
                    }
                }
            }

            // Order by offsetnum, offsetaxis values.
            return result.OrderBy(x => x.OffsetNum)
                .ThenBy(x => x.Axis)
                .ToList();
        }

        /// <summary>
        /// Gets the active tool length offset number.
        /// </summary>
        /// <returns></returns>
        public Int32 GetActiveToolLengthOffsetNumber()
        {
            return GetModalValue(104, 0);
        }

        public Int32 GetActiveToolDiameterOffsetNumber()
        {
            return GetModalValue(101, 0);
        }

        public Dictionary<short, List<FocasToolOffset>> ReadToolOffsets(IEnumerable<string> p_lstToolOffsetList = null, string p_sToolingOption = null)
        {
            var result = new Dictionary<short, List<FocasToolOffset>>();
            var sysInfo = GetCNCType();

            Focas1.focas_ret ret;

            // Figure type 1 gives the decimal places used to scale the tool offset values below.
            var decimalPlaces = this.GetFigure(1); // Added to find the specified number of decimals places this control type shows.
            FocasPositionUnit isTypeMetric;
            // Bit 2 (value 4) of parameter 0000 selects the unit: clear means mm and set means
            // inch.
            if ((short.Parse(GetParameter("0000")) & 4) == 0) // Parameter 0000#2 return.
            {
                isTypeMetric = FocasPositionUnit.mm;
            }
            else
            {
                isTypeMetric = FocasPositionUnit.inch;
            }
            // Read on every call, whatever the tooling option is. Only the DMG Mori NT branch uses
            // it.
            var toolManagement = DMGMoriToolManagementFunction();

            // The comparison ignores case. A null tooling option matches none of the options and
            // falls to the normal path.
            var dmgMoriNTMachineTooling = DMG_MORI_NT_MACHINE_TOOLING.Equals(p_sToolingOption, StringComparison.CurrentCultureIgnoreCase);
            var dmgMoriNMVMachineTooling = DMG_MORI_NMV_MACHINE_TOOLING.Equals(p_sToolingOption, StringComparison.CurrentCultureIgnoreCase);
            var nakamuraTomeSuperNTY3MachineTooling = NAKAMURA_TOME_SUPER_NTY3_MACHINE_TOOLING.Equals(p_sToolingOption, StringComparison.CurrentCultureIgnoreCase);
            var isMachToolingProcessingMode = dmgMoriNTMachineTooling || nakamuraTomeSuperNTY3MachineTooling;

            double[] arrPCodeToolOffsetsValues = null;
            int intMaxToolNumber;
            
            short toolOffsetTypeLeft = 0;

            if (isMachToolingProcessingMode)
            {
                if (dmgMoriNTMachineTooling)
                {
                    this.logVerbose("CFocusWrapper.ReadToolOffsets: Is DMG Mori NT Machine Tooling.");

                    uint startOffsetForToolNumberEntries = DMG_MORI_NT_PCODE_TOOL_OFFSETS_START;
                    // 10 values per tool for 80 tools gives 800 values read from 29600. Tool 3
                    // uses array indexes 20 to 29, which are variables 29620 to 29629.
                    uint intPCodeCountToolOffsets = DMG_MORI_NT_PCODE_TOOL_OFFSETS_PER_OFFSET_NUMBER * DMG_MORI_NT_PCODE_TOOL_OFFSETS_COUNT;
                    intMaxToolNumber = (int)DMG_MORI_NT_PCODE_TOOL_OFFSETS_COUNT;
                    arrPCodeToolOffsetsValues = new double[intPCodeCountToolOffsets];

                    this.logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: Calling cnc_rdpmacror2({0}, {1}, {2}, 0,...) to fill array arrPCodes...", this.m_hLibraryHandle, startOffsetForToolNumberEntries, intPCodeCountToolOffsets));

                    ret = SFocasHelper.GetReturn(Focas1.cnc_rdpmacror2(this.m_hLibraryHandle, startOffsetForToolNumberEntries, ref intPCodeCountToolOffsets, (short)toolOffsetTypeLeft, arrPCodeToolOffsetsValues), FocasFunctionType.CNC);

                    this.logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: cnc_rdpmacror2({0}, {1}, {2}, 0,...) returned {3}.", this.m_hLibraryHandle, startOffsetForToolNumberEntries, intPCodeCountToolOffsets, ret));

                    SFocasHelper.ThrowExceptionIfNecessary(ret, "CFocusWrapper.ReadToolOffsets: cnc_rdpmacror2()");
                }
                else
                {
                    this.logVerbose("CFocusWrapper.ReadToolOffsets: Is Nakamura-Tome Super NTY3 Machine Tooling.");

                    uint intPCodeCountToolOffsets = NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_COUNT;
                    int rangeToolOffsetsAxisType = (int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_AXIS_RANGE;
                    // The Y ranges hold 50 tools instead of 100.
                    int rangeToolOffsetsAxisType2 = rangeToolOffsetsAxisType / 2;
                    intMaxToolNumber = (int)intPCodeCountToolOffsets;
                    arrPCodeToolOffsetsValues = new double[intPCodeCountToolOffsets];

                    // For each of the tooling offset macro ranges, starting with ...START,
                    // insert the values in the arrPCode array.  Do a range for our test for
                    // the i'th value in the array but use Fanuc's indexing as the PMAC variable
                    // number.
                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_X, rangeToolOffsetsAxisType, arrPCodeToolOffsetsValues);
                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_Y, rangeToolOffsetsAxisType2, arrPCodeToolOffsetsValues);
                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_Z, rangeToolOffsetsAxisType, arrPCodeToolOffsetsValues);
                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_R, rangeToolOffsetsAxisType, arrPCodeToolOffsetsValues);

                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_WEAR_T, rangeToolOffsetsAxisType, arrPCodeToolOffsetsValues);

                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_X, rangeToolOffsetsAxisType, arrPCodeToolOffsetsValues);
                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_Y, rangeToolOffsetsAxisType2, arrPCodeToolOffsetsValues);
                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_Z, rangeToolOffsetsAxisType, arrPCodeToolOffsetsValues);
                    InsertNakamuraTomeToolOffsetData((int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START_GEOMETRY_R, rangeToolOffsetsAxisType, arrPCodeToolOffsetsValues);
                }
            }
            else
            {
                this.logVerbose("CFocusWrapper.ReadToolOffsets: Is normal machine tooling.");

                Focas1.ODBTLINF2 structToolOffsetInfo2 = new Focas1.ODBTLINF2();

                this.logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: Calling cnc_rdtofsinfo2({0}, ...) to fill structure tofsinfo2...", this.m_hLibraryHandle));

                ret = SFocasHelper.GetReturn(Focas1.cnc_rdtofsinfo2(this.m_hLibraryHandle, structToolOffsetInfo2), FocasFunctionType.CNC);

                this.logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: cnc_rdtofsinfo2({0}, ...) returned {1}.", this.m_hLibraryHandle, ret));

                SFocasHelper.ThrowExceptionIfNecessary(ret, "CFocusWrapper.ReadToolOffsets: cnc_rdtofsinfo2()");

                // Tools are numbered 1 to use_no.
                intMaxToolNumber = structToolOffsetInfo2.use_no;

                this.logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: Got tool number max {0}.", intMaxToolNumber));

                // Bit 0 and bit 1 of this value decide the mill layout in readToolOffsetsForMill.
                toolOffsetTypeLeft = structToolOffsetInfo2.ofs_enable;

                this.logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: Got offsets enabled byte {0}.", toolOffsetTypeLeft));
            }

            // Get a list of all of the available tools if the request doesn't supply what specific tools are being requested by the control.
            // The machine doesn't return tool offsets for tools that aren't loaded when it is asked for them individually or 
            // all at once.  This contributes heavily to erroneous data readings.  Specific queries per tool along with post processing
            // of the select tool values will fix these situations.  There is no point in ready or sending back those values
            // becuase they don't exist.
            var availableTools = new List<short>(Enumerable.Range(1, intMaxToolNumber).Select(x => (short)x));

            // Apply filtering if it is being requested by the control.
            if (p_lstToolOffsetList != null && p_lstToolOffsetList.Any())
            {
                // Tool numbers are compared as text, so "05" does not match tool 5.
                availableTools = availableTools.Where(x => p_lstToolOffsetList.Contains(x.ToString())).ToList();
            }

            foreach (var toolNum in availableTools)
            {
                this.logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: Processing tool #{0}...", toolNum));

                if (dmgMoriNMVMachineTooling)
                {
                    // The shared sysInfo's MTType is overwritten for each tool, so mill and lathe
                    // tools can be mixed in one call.
                    sysInfo.MTType = GetMTTypeForDMGMoriNMVTool(toolNum);
                }

                List<FocasToolOffset> listToolOffsets;

                if (dmgMoriNTMachineTooling)
                {
                    // When the tool management bit is set, every tool gets an empty list and the
                    // values read earlier are not used.
                    listToolOffsets = toolManagement == 0 ? ReadToolOffsets_DMGMoriNT(toolNum, arrPCodeToolOffsetsValues, decimalPlaces, isTypeMetric) : new List<FocasToolOffset>();
                }
                else if (nakamuraTomeSuperNTY3MachineTooling)
                {
                    listToolOffsets = ReadToolOffsets_NakamuraTomeSuperNTY3(toolNum, arrPCodeToolOffsetsValues, decimalPlaces, isTypeMetric);
                }
                else
                {
                    listToolOffsets = ReadToolOffsets(toolNum, sysInfo, decimalPlaces, isTypeMetric, toolOffsetTypeLeft);
                }

                result.Add(toolNum, listToolOffsets);
            }

            return result;
        }

        public string GetMTTypeForDMGMoriNMVTool(int p_iToolNum)
        {
            // Bit 6 of the tool's D address tells whether the tool is a lathe (T) or mill (M) tool.
            var strAddress = "D" + (8000+(p_iToolNum*2)).ToString();

            this.logVerbose("CFocusWrapper.GetMTTypeForDMGMoriNMVTool: Processing tool #" + p_iToolNum + ": DMG Mori NMV: Getting Address ID code for \"" + strAddress + "\"...");

            var shAddressIDCode = CFanucAddressingUtil.GetAddressIDCode(strAddress);

            this.logVerbose("CFocusWrapper.GetMTTypeForDMGMoriNMVTool: Processing tool #" + p_iToolNum + ": DMG Mori NMV: Reading first byte from \"" + strAddress + "\", code \"" + shAddressIDCode + "\"...");
            
            var byteValue = this.ReadFirstByteFromPMC(new List<String> { strAddress }, FanucAddressDataType.Byte, shAddressIDCode);

            this.logVerbose("CFocusWrapper.GetMTTypeForDMGMoriNMVTool: Processing tool #" + p_iToolNum + ": DMG Mori NMV: Getting bit 6 from byte value \"" + byteValue + "\"...");
            
            var bit6 = this.getBitValue(byteValue, 6);

            this.logVerbose("CFocusWrapper.GetMTTypeForDMGMoriNMVTool: Processing tool #" + p_iToolNum + ": DMG Mori NMV: Got bit 6 value \"" + bit6 + "\".");

            // Bit 6 set means a lathe tool ("T"), clear means a mill tool ("M").
            var MTTYPE = bit6 == 1 ? "T" : "M";

            this.logVerbose("CFocusWrapper.GetMTTypeForDMGMoriNMVTool: Processing tool #" + p_iToolNum + ": DMG Mori NMV: Returned MTType \"" + MTTYPE + "\" for tool offset processing.");

            return MTTYPE;
        }

        public void InsertNakamuraTomeToolOffsetData(int iStart, int iRange, double[] arrVals)
        {
            var iEnd = iStart + iRange;
            for (var i = iStart; i < iEnd; i++)
            {
                // The array index is the variable number minus 2001, so variable 2101 goes to
                // index 100.
                var iIndex = i - (int)NAKAMURA_TOME_SUPER_NTY3_PCODE_TOOL_OFFSETS_START;
                try
                {
                    double dTest;
                    // A value that does not parse as a number is stored as 0.
                    arrVals[iIndex] = Double.TryParse(GetMacro(i), out dTest) ? dTest : 0;
                }
                catch (Exception ex)
                {
                    // A failed read stores 0 and the loop goes on to the next variable.
                    arrVals[iIndex] = 0;
                    // Mostly likely a connection glitch.  Add the ability to recover...
                    DXLogger.Error(String.Format("InsertNakamuraTomeToolOffsetData: Error occurred for macro variable {0}: {1}.", i, ex.Message));
                    if (DCIMessageErrorHandler.IsConnectionError(ex))
                    {
                        // After a connection error, waits one second before the next variable.
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
        }

        public List<FocasToolOffset> ReadToolOffsets(short p_toolNum, CFocasCNCSystemInfo p_sysInfo, Int16 p_decimalPlaces, FocasPositionUnit p_unit, short p_toolOffsetTypes)
        {
            logVerbose(String.Format("CFocusWrapper.ReadToolOffsets: Processing tool #{0}...", p_toolNum));
            
            List<FocasToolOffset> result = null;
            // Only "M", "MM", "T" and "TT" are handled. Any other type returns null, not an empty
            // list.
            switch (p_sysInfo.MTType)
            {
                case "M":
                case "MM":
                    result = readToolOffsetsForMill(p_toolNum, p_sysInfo, p_decimalPlaces, p_unit, p_toolOffsetTypes);                    
                    break;
                case "T":
                case "TT":
                    result = readToolOffsetsForLathe(p_toolNum, p_sysInfo, p_decimalPlaces, p_unit, p_toolOffsetTypes);                    
                    break;
            }
            
            return result;
        }

        public List<FocasToolOffset> ReadToolOffsets_DMGMoriNT(short p_toolNum, double[] p_data, Int16 p_decimalPlaces, FocasPositionUnit p_unit)
        {
            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0}...", p_toolNum));

            // The values are in units, and scaling by 10^places turns them into integer counts.
            // 1.234 with 3 places gives 1234.
            var pDivisor = Math.Pow(10, p_decimalPlaces);

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Got decimal shift factor #{0}.", pDivisor));

            var lstToolOffsets = new List<FocasToolOffset>();

            //
            // Processing because we need to process the tool measurements and offsets for
            // both Wear and Geometry measurements.
            //

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.AxisX.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.AxisX,
                Measurement = FocasToolOffsetMeasurement.Wear,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 0] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.AxisZ.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.AxisZ,
                Measurement = FocasToolOffsetMeasurement.Wear,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 1] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.AxisY.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.AxisY,
                Measurement = FocasToolOffsetMeasurement.Wear,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 2] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.NoseRadius.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.NoseRadius,
                Measurement = FocasToolOffsetMeasurement.Wear,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 3] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.AxisX.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.AxisX,
                Measurement = FocasToolOffsetMeasurement.Geometry,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 4] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.AxisZ.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.AxisZ,
                Measurement = FocasToolOffsetMeasurement.Geometry,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 5] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.AxisY.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.AxisY,
                Measurement = FocasToolOffsetMeasurement.Geometry,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 6] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.NoseRadius.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.NoseRadius,
                Measurement = FocasToolOffsetMeasurement.Geometry,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 7] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.ToolTip.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.ToolTip,
                Measurement = FocasToolOffsetMeasurement.Geometry,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 8] * pDivisor), p_decimalPlaces, p_unit),
            });

            logVerbose(String.Format("ReadToolOffsets_DMGMoriNT: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.ToolKind.GetDescription()));
            lstToolOffsets.Add(
            new FocasToolOffset()
            {
                Type = FocasToolOffsetType.ToolKind,
                Measurement = FocasToolOffsetMeasurement.Geometry,
                Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) * 10) + 9] * pDivisor), p_decimalPlaces, p_unit),
            });

            return lstToolOffsets;
        }

        public List<FocasToolOffset> ReadToolOffsets_NakamuraTomeSuperNTY3(short p_toolNum, double[] p_data, Int16 p_decimalPlaces, FocasPositionUnit p_unit)
        {
            logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0}...", p_toolNum));

            var pDivisor = Math.Pow(10, p_decimalPlaces);

            logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Got decimal shift factor #{0}.", pDivisor));

            var lstToolOffsets = new List<FocasToolOffset>();

            //
            // Processing because we need to process the tool measurements and offsets for
            // both Wear and Geometry measurements.
            //

            // Tools 1-100.
            if (p_toolNum <= 100)
            {
                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.AxisX.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.AxisX,
                    Measurement = FocasToolOffsetMeasurement.Wear,
                    Position = new FocasPosition(Convert.ToInt64(p_data[(p_toolNum - 1) + 0] * pDivisor), p_decimalPlaces, p_unit),
                });

                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.AxisZ.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.AxisZ,
                    Measurement = FocasToolOffsetMeasurement.Wear,
                    Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 100)] * pDivisor), p_decimalPlaces, p_unit),
                });

                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.NoseRadius.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.NoseRadius,
                    Measurement = FocasToolOffsetMeasurement.Wear,
                    Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 200)] * pDivisor), p_decimalPlaces, p_unit),
                });

                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.ToolKind.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.ToolKind,
                    Measurement = FocasToolOffsetMeasurement.Wear,
                    Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 300)] * pDivisor), p_decimalPlaces, p_unit),
                });

                // Tools 1-50.
                if (p_toolNum <= 50)
                {
                    logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Wear.GetDescription(), FocasToolOffsetType.AxisY.GetDescription()));
                    lstToolOffsets.Add(
                    new FocasToolOffset()
                    {
                        Type = FocasToolOffsetType.AxisY,
                        Measurement = FocasToolOffsetMeasurement.Wear,
                        Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 400)] * pDivisor), p_decimalPlaces, p_unit),
                    });
                }

                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.AxisX.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.AxisX,
                    Measurement = FocasToolOffsetMeasurement.Geometry,
                    Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 700)] * pDivisor), p_decimalPlaces, p_unit),
                });

                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.AxisZ.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.AxisZ,
                    Measurement = FocasToolOffsetMeasurement.Geometry,
                    Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 800)] * pDivisor), p_decimalPlaces, p_unit),
                });

                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.NoseRadius.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.NoseRadius,
                    Measurement = FocasToolOffsetMeasurement.Geometry,
                    Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 900)] * pDivisor), p_decimalPlaces, p_unit),
                });

                logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.ToolKind.GetDescription()));
                lstToolOffsets.Add(
                new FocasToolOffset()
                {
                    Type = FocasToolOffsetType.ToolKind,
                    Measurement = FocasToolOffsetMeasurement.Geometry,
                    Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 300)] * pDivisor), p_decimalPlaces, p_unit),
                });

                // Tools 1-50.
                if (p_toolNum <= 50)
                {
                    logVerbose(String.Format("ReadToolOffsets_NakamuraTomeSuperNTY3: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_toolNum, FocasToolOffsetMeasurement.Geometry.GetDescription(), FocasToolOffsetType.AxisY.GetDescription()));
                    lstToolOffsets.Add(
                    new FocasToolOffset()
                    {
                        Type = FocasToolOffsetType.AxisY,
                        Measurement = FocasToolOffsetMeasurement.Geometry,
                        Position = new FocasPosition(Convert.ToInt64(p_data[((p_toolNum - 1) + 450)] * pDivisor), p_decimalPlaces, p_unit),
                    });
                }
            }

            return lstToolOffsets;
        }

        public FocasToolOffset GetToolOffsetData(FocasToolOffsetMeasurement p_type, FocasToolOffsetType p_facet, Int16 p_offsetNum, Int16 p_typeNum, Int16 p_decimalPlaces, FocasPositionUnit p_unit)
        {
            logVerbose(String.Format("CFocusWrapper.GetToolOffsetData: Processing tool #{0} for type \"{1}\" and axis/component \"{2}\"...", p_offsetNum, p_type.GetDescription(), p_facet.GetDescription()));

            Int16 lengthType = 8;
            Focas1.ODBTOFS offsetData = new Focas1.ODBTOFS();
            logVerbose(String.Format("CFocusWrapper.GetToolOffsetData: calling cnc_rdtofs for offset #{0}, type {1}, length {2}...", p_offsetNum, p_typeNum, lengthType));
            // A failed read returns null, and AddIfNotNull then skips that entry.
            if ((short)SFocasHelper.GetReturn(Focas1.cnc_rdtofs(m_hLibraryHandle, p_offsetNum, p_typeNum, lengthType, offsetData), FocasFunctionType.CNC) != Focas1.EW_OK)
            {
                logVerbose(String.Format("CFocusWrapper.GetToolOffsetData: Unable to get tool offset data: cnc_rdtofs(a={0},b={1},c={2})", p_offsetNum, p_typeNum, lengthType));
                return null;
            }
            logVerbose(String.Format("CFocusWrapper.GetToolOffsetData: cnc_rdtofs for offset #{0}, type {1}, length {2} returned {3}.", 
                p_offsetNum, p_typeNum, lengthType, offsetData.data));

            return new FocasToolOffset()
            {
                Measurement = p_type,
                Type = p_facet,
                Position = new FocasPosition()
                {
                    Data = offsetData.data,
                    Decimal = p_decimalPlaces,
                    Unit = p_unit,
                }
            };
        }

        /// <summary>
        /// Gets the active block number.
        /// </summary>
        /// <returns></returns>
        public Int16 GetActiveBlock()
        {
            if (m_oCNCSysInfo == null)
            {
                m_oCNCSysInfo = GetCNCType();
            }
            
            // Type "15" controls use block 1 and all others use block 0.
            if (m_oCNCSysInfo.CNCTypeCode == "15")
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Gets the parameter name for the system parameter where axis multiplication is listed
        /// since this relies heavily on the control type and model.
        /// </summary>
        /// <returns></returns>
        public String GetSystemParameterNameForAxisMultiplier()
        {
            var machineInfo = GetCNCType();
            var result = String.Empty;

            // Series 15, 16, 18 and 21 read parameter 1004. Series 30, 31, 32, PD and PH read
            // 5042. Series 0 depends on the model letter, and any other type returns an empty
            // name.
            switch (machineInfo.CNCTypeCode)
            {
                case "15":
                case "16":
                case "18":
                case "21":
                    result = "1004";
                    break;
                case "31":
                case "PD":
                case "PH":
                case "30":
                case "32":
                    result = "5042";
                    break;
                case "0":
                    switch (machineInfo.Model)
                    {
                        case "A":
                        case "B":
                        case "C":
                            result = "1004";
                            break;
                        case "D":
                        case "F":
                            result = "5042";
                            break;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reads the program memory drive available in the control.
        /// </summary>
        /// <returns>Drive string as list.</returns>
        public List<String> ReadProgramMemoryDrive()
        {
            var result = new List<String>();
            var programMemoryDrive = new Focas1.ODBPDFDRV();

            logVerbose("CFocusWrapper.ReadProgramMemoryDrive: calling cnc_rdpdf_drive...");
            // Only drives with a non-empty name are kept, in the order drive1 to drive16. A failed
            // call gives an empty list.
            if (Focas1.cnc_rdpdf_drive(m_hLibraryHandle, programMemoryDrive) == Focas1.EW_OK)
            {
                if (!String.IsNullOrEmpty(programMemoryDrive.drive1))
                {
                    result.Add(programMemoryDrive.drive1);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive2))
                {
                    result.Add(programMemoryDrive.drive2);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive3))
                {
                    result.Add(programMemoryDrive.drive3);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive4))
                {
                    result.Add(programMemoryDrive.drive4);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive5))
                {
                    result.Add(programMemoryDrive.drive5);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive6))
                {
                    result.Add(programMemoryDrive.drive6);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive7))
                {
                    result.Add(programMemoryDrive.drive7);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive8))
                {
                    result.Add(programMemoryDrive.drive8);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive9))
                {
                    result.Add(programMemoryDrive.drive9);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive10))
                {
                    result.Add(programMemoryDrive.drive10);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive11))
                {
                    result.Add(programMemoryDrive.drive11);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive12))
                {
                    result.Add(programMemoryDrive.drive12);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive13))
                {
                    result.Add(programMemoryDrive.drive13);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive14))
                {
                    result.Add(programMemoryDrive.drive14);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive15))
                {
                    result.Add(programMemoryDrive.drive15);
                }

                if (!String.IsNullOrEmpty(programMemoryDrive.drive16))
                {
                    result.Add(programMemoryDrive.drive16);
                }
            }

            logVerbose("CFocusWrapper.ReadProgramMemoryDrive: cnc_rdpdf_drive returned " + String.Join(",", result) + ".");

            return result;
        }

        /// <summary>
        /// Parses the decimal places for the output value based on rules of FANUC.
        /// </summary>
        /// <param name="p_sParamValue"></param>
        /// <param name="p_eUnit"></param>
        /// <returns></returns>
        public Int16 GetDecimalPlace(String p_sParamValue, FocasPositionUnit p_eUnit)
        {
            Int16 result = 0;

            // Try parse param value
            Int16 paramValue;
            if (Int16.TryParse(p_sParamValue, out paramValue))
            {
                Int16 mmValueForHighPrecision = 0;
                Int16 mmValueForNormalPrecision = 0;
                Int16 inchValueForNormalPrecision = 0;

                // Parameter values 0 to 8 map to decimal places. Value 1 gives mm 2 and inch 3.
                // Value 4 gives mm 4 and inch 5. Values outside the table give 0.
                switch (paramValue)
                {
                    case 0:
                        mmValueForHighPrecision = 3;
                        inchValueForNormalPrecision = 4;
                        mmValueForNormalPrecision = 3;
                        break;
                    case 1:
                        mmValueForHighPrecision = 2;
                        inchValueForNormalPrecision = 3;
                        mmValueForNormalPrecision = 2;
                        break;
                    case 2:
                        mmValueForHighPrecision = 3;
                        inchValueForNormalPrecision = 4;
                        mmValueForNormalPrecision = 3;
                        break;
                    case 4:
                        mmValueForHighPrecision = 4;
                        inchValueForNormalPrecision = 5;
                        mmValueForNormalPrecision = 4;
                        break;
                    case 8:
                        mmValueForHighPrecision = 5;
                        inchValueForNormalPrecision = 6;
                        mmValueForNormalPrecision = 5;
                        break;
                    default:
                        break;
                }

                // Get the decimal places based on the position unit.
                switch (p_eUnit)
                {
                    // Degrees use the same count as mm.
                    case FocasPositionUnit.degree:
                        result = mmValueForNormalPrecision;
                        break;

                    case FocasPositionUnit.inch:
                        result = inchValueForNormalPrecision;
                        break;

                    case FocasPositionUnit.mm:
                        result = mmValueForHighPrecision;
                        break;
                }
            }

            return result;
        }

        public Int16 GetSystemDecimalPlaceForUnit(FocasPositionUnit p_eUnit)
        {
            // Get parameter name again...
            var strSysParamNameToSubtract = GetSystemParameterNameForAxisMultiplier();
            // GetParameter returns a non-axis value. An empty parameter name fails to parse, and
            // the result is then 0 places.
            var strParamValue = GetParameter(strSysParamNameToSubtract);
            return GetDecimalPlace(strParamValue, p_eUnit);
        }

        private void addToolOffsetDataWearAndGeometry(List<FocasToolOffset> p_toolOffsets, Int16 p_toolNum, FocasToolOffsetType p_offsetType, Int16 p_typeNumWear, Int16 p_typeNumGeom, Int16 p_decimalPlaces, FocasPositionUnit p_unit)
        {
            logVerbose(String.Format("CFocusWrapper.AddToolOffsetDataWearAndGeometry: Processing tool #{0}: Adding {1} Wear...", p_toolNum, p_offsetType.GetDescription()));
            // Wear is read first and geometry second. An entry whose read fails is left out.
            p_toolOffsets.AddIfNotNull(GetToolOffsetData(FocasToolOffsetMeasurement.Wear, p_offsetType, p_toolNum, p_typeNumWear, p_decimalPlaces, p_unit));
            
            logVerbose(String.Format("CFocusWrapper.AddToolOffsetDataWearAndGeometry: Processing tool #{0}: Adding {1} Geometry...", p_toolNum, p_offsetType.GetDescription()));
            p_toolOffsets.AddIfNotNull(GetToolOffsetData(FocasToolOffsetMeasurement.Geometry, p_offsetType, p_toolNum, p_typeNumGeom, p_decimalPlaces, p_unit));
        }

        private List<FocasToolOffset> readToolOffsetsForMill(short p_toolNum, CFocasCNCSystemInfo p_sysInfo, Int16 p_decimalPlaces, FocasPositionUnit p_unit, short p_toolOffsetTypes)
        {
            var result = new List<FocasToolOffset>();

            // With bit 0 of ofs_enable set, types 0 and 1 are X and cutter radius moves to types 4
            // and 5. Otherwise types 0 and 1 are the cutter radius.
            if ((p_toolOffsetTypes & 1) != 0)
            {
                addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.AxisX, 0, 1, p_decimalPlaces, p_unit);
                addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.CutterRadius, 4, 5, p_decimalPlaces, p_unit);
            }
            else
            {
                addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.CutterRadius, 0, 1, p_decimalPlaces, p_unit);
            }

            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.ToolLength, 2, 3, p_decimalPlaces, p_unit);

            // Bit 1 of ofs_enable adds the Y offsets.
            if ((p_toolOffsetTypes >> 1 & 1) != 0)
            {
                addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.AxisY, 8, 9, p_decimalPlaces, p_unit);
            }

            // Only series 30, 31 and 32 add the imaginary tool nose and corner radius.
            if (p_sysInfo.CNCTypeCode == "30" ||
                p_sysInfo.CNCTypeCode == "31" ||
                p_sysInfo.CNCTypeCode == "32")
            {
                addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.ImaginaryToolNose, 6, 7, p_decimalPlaces, p_unit);
                addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.CornerRadius, 10, 11, p_decimalPlaces, p_unit);
            }

            return result;
        }

        private List<FocasToolOffset> readToolOffsetsForLathe(short p_toolNum, CFocasCNCSystemInfo p_sysInfo, Int16 p_decimalPlaces, FocasPositionUnit p_unit, short p_toolOffsetTypes)
        {
            var result = new List<FocasToolOffset>();

            // Exactly same for both LATHE/LATHE2LATERAL
            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.AxisX, 0, 1, p_decimalPlaces, p_unit); //X Offset Retrieval
            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.AxisY, 8, 9, p_decimalPlaces, p_unit); //Y Offset Retrieval
            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.AxisZ, 2, 3, p_decimalPlaces, p_unit); //Z Offset Retrieval
            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.Axis4, 30, 31, p_decimalPlaces, p_unit); //4th Axis Offset Retrieval
            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.Axis5, 32, 33, p_decimalPlaces, p_unit); //5th Axis Offset Retrieval
            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.NoseRadius, 4, 5, p_decimalPlaces, p_unit); // R offset retrieval
            addToolOffsetDataWearAndGeometry(result, p_toolNum, FocasToolOffsetType.ImaginaryToolNose, 6, 7, p_decimalPlaces, p_unit);

            return result;
        }
        #endregion IFocusWrapper Methods
    }
}
