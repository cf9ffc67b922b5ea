/*
 * Declares the calls a CNC connection wrapper offers: connecting over Ethernet, reading status
 * flags, alarms, program, spindle, axis, macro and offset data, reading and writing PMC addresses,
 * writing macro variables, and disconnecting. Most reads return text, while the per-path variants
 * return dictionaries keyed by a short path number, covering p_minPath to p_maxPath with both
 * bounds defaulting to 1. How a path is chosen varies by member: some take a short path defaulting
 * to 0 or 1, some a string path, some a p_allPaths flag, and SetPath takes one on its own. The PMC
 * members share one addressing shape: a list of address strings, a data type and an ID code.
 */
using Elleza.IXRORIO.Service.DXCommon.Focas;
using System;
using System.Collections.Generic;

namespace Elleza.DX.Common.Focas
{
    public interface IFocusWrapper
    {
        /// <summary>
        /// Takes two timeouts: p_nTimeoutMilliseconds must be given, while p_nConnectTimeout
        /// defaults to 0. The outcome comes back as a bool.
        /// </summary>
        bool ConnectEthernet(string p_sIP, ushort p_ushPort, int p_nTimeoutMilliseconds, int p_nConnectTimeout = 0);

        bool SetupDCI();

        /// <summary>
        /// Returns the bit as a string. p_shPath defaults to 0, as it does for GetBlockSkip,
        /// GetDryRun and GetSingleBlock.
        /// </summary>
        string GetBitFromPMCAddress(short p_shAddressType, ushort p_ushAddress, ushort p_ushBitNum, short p_shPath = 0);

        string GetBlockNumber();

        string GetPartCount();

        /// <summary>
        /// Only the parameter name is required; the axis defaults to an empty string and the length
        /// to 8.
        /// </summary>
        string GetParameter(string p_paramName, string p_axis = "", short p_length = 8);

        string GetCycling(bool p_allPaths, string p_path);

        string GetBlockSkip(short p_shPath = 0);

        string GetDryRun(short p_shPath = 0);

        string GetFeedHold();

        int DMGMoriToolManagementFunction();

        /// <summary>
        /// Takes the same range, type and ID code as ReadFromPMC, but returns one byte instead of a
        /// string.
        /// </summary>
        byte ReadFirstByteFromPMC(List<string> p_lstRange, FanucAddressDataType p_enumDataType, short p_shIDCode);

        string ReadLinesFromNC();

        Dictionary<short, string> ReadLinesFromNCForPaths(short p_minPath = 1, short p_maxPath = 1);

        short ReadNumberOfSpindles(short p_pathNum);

        List<string> ReadActiveAxes(short p_pathNum);

        byte ReadPMCSingleAddress(string p_sAddress);

        string ReadPMCAddressRange(List<string> p_lstRange, FanucAddressDataType p_enumDataType = FanucAddressDataType.Byte);

        int ReadPMCSingleAddressBit(string p_sAddress, ushort p_ushBit);

        string ReadFromPMC(List<string> p_lstRange, FanucAddressDataType p_enumDataType, short p_shIDCode);

        long ConvertByteArrayToLong(byte[] p_buf);

        string IsFocasErrorUknown(short p_shReturnValue, Focas1.IODBPMC0 p_oIODBPMC);

        /// <summary>
        /// The two WriteToPMC overloads differ in payload: this one writes one byte and names a
        /// bit, while the string overload names no bit.
        /// </summary>
        void WriteToPMC(byte p_buf, List<string> p_lstRange, FanucAddressDataType p_enumDataType, short p_shIDCode, short p_shBit);

        string WriteMacroVariable(short p_macroNumber, int p_value, short p_numPlaces);

        /// <summary>
        /// These two helpers return their results through out parameters: a short type code from
        /// the data type enum, and start and end shorts from the range list. These are the same
        /// inputs the PMC reads and writes take.
        /// </summary>
        void setPMCAddressDataType(FanucAddressDataType p_enumDataType, out short p_shType);

        void setStartAndEndAddress(List<string> p_lstRange, out short p_shStartAddress, out short p_shEndAddress);

        void WriteToPMC(string p_sWriteString, List<string> p_lstRange, FanucAddressDataType p_enumDataType, short p_shIDCode);

        string GetSingleBlock(short p_shPath = 0);

        string GetSingleBlockStatus(bool p_allPaths, string p_path);

        int getBitValue(byte p_byteToSearch, ushort p_ushBitToCheck);

        string GetAlarmStatus();

        string GetActiveAlarmCode();

        string GetActiveAlarmDetail();

        string GetAllActiveAlarms(bool p_allPaths);

        string GetAxisFeedrate();

        Dictionary<string, string> GetAxisFeedrates();

        string GetAxisFeedType();

        string GetActiveTool();

        int GetActiveToolDiameterOffsetNumber();

        int GetActiveToolLengthOffsetNumber();

        string GetActiveWorkOffsetName();

        CFocasCNCSystemInfo GetCNCType();

        string GetFeedrateOverride(string p_path);

        void SetPath(short p_pathNumber);

        ushort GetPathAdjustment(string p_path);

        List<string> GetSpindleDirections(short p_path = 1);

        string GetSpindleOverride(int p_nPathNumber);

        /// <summary>
        /// Returns the program number and passes the full path out through p_sFullPath.
        /// p_bStripOutLeadingO defaults to true.
        /// </summary>
        string GetProgramNumber(bool p_bActive, out string p_sFullPath, bool p_bStripOutLeadingO = true);

        string GetProgramFileName(bool p_bActive);

        Dictionary<short, char> GetAxisNames();

        short ReadNumberOfAxes();

        string UploadProgram(bool p_isMainProgram, short p_type, string p_programName);

        /// <summary>
        /// Unlike the overload above, this one takes a program number, with defaults of type 0, 15
        /// seconds and an empty name.
        /// </summary>
        string UploadProgram(int p_programNumber, bool p_isMainProgram, short p_type = 0, double p_seconds = 15, string p_programName = "");

        Focas1.ODBPMCTITLE pmc_rdpmctitle();

        string GetSpindleLoadMeter(int p_nSpindle);

        string GetSpindleLoadMeterPercent(short p_nSpindle);

        string GetPathFeedRate();

        string GetAxisPositions();

        string GetSpindleSpeed();

        string GetSpindleSpeed(int p_nSpindleNumber);

        string GetModeSelection();

        string GetAutoStatus(string p_parentName);

        string GetEmergencyStatus(bool p_allPaths);

        string GetRapidOverride(string p_path);

        string GetSignalDryRun();

        string GetSignalOptionalBlockSkip();

        string GetSignalSingleBlock();

        Dictionary<CFocusWrapper.Signals, string> GetSignals();

        Dictionary<short, Dictionary<CFocusWrapper.Signals, string>> GetSignalsForPaths(short p_minPath = 1, short p_maxPath = 1);

        Dictionary<CFocusWrapper.StatusInfoMembers, string> GetStatusInfoValues();

        Dictionary<short, Dictionary<CFocusWrapper.StatusInfoMembers, string>> GetStatusInfoValuesForPaths(short p_minPath = 1, short p_maxPath = 1);

        string GetOptionalStopButtonEngaged(bool p_allPaths, string p_path);

        string GetStopped(bool p_allPaths, string p_path, bool p_isProgramStopped);

        string GetMacro(int p_nMacroNumber);

        int[] cnc_rdpmacro(short p_varNum);

        string cnc_getpath(bool p_current);

        bool Disconnect();

        short GetFigure(short p_type);

        List<FocasAxisPositions> ReadAxisInfo();

        FocasInformation ReadInfo(short p_axisNum);

        /// <summary>
        /// Every parameter is optional: the list and the overrides default to null, the path to 1
        /// and the decimal places to 0.
        /// </summary>
        List<FocasWorkOffset> ReadWorkOffsets(IEnumerable<string> p_lstWorkOffsetList = null, short p_path = 1, short p_decimalPlaces = 0, List<Elleza.IXRORIO.Service.DXCommon.Configuration.WorkOffsetOverride> p_workOffsetOverrides = null);

        /// <summary>
        /// This overload returns offsets grouped under a short key, from an optional list and
        /// tooling option. The overload below reads one tool number with explicit system info,
        /// decimals, unit and offset types.
        /// </summary>
        Dictionary<short, List<FocasToolOffset>> ReadToolOffsets(IEnumerable<string> p_lstToolOffsetList = null, string p_sToolingOption = null);

        List<FocasToolOffset> ReadToolOffsets(short p_toolNum, CFocasCNCSystemInfo p_sysInfo, short p_decimalPlaces, FocasPositionUnit p_unit, short p_toolOffsetTypes);

        List<FocasToolOffset> ReadToolOffsets_DMGMoriNT(short p_toolNum, double[] p_data, short p_decimalPlaces, FocasPositionUnit p_unit);

        FocasToolOffset GetToolOffsetData(FocasToolOffsetMeasurement p_type, FocasToolOffsetType p_facet, short p_offsetNum, short p_typeNum, short p_decimalPlaces, FocasPositionUnit p_unit);

        string GetSystemParameterNameForAxisMultiplier();

        List<string> ReadProgramMemoryDrive();

        short GetDecimalPlace(string p_sParamValue, FocasPositionUnit p_eUnit);

        short GetSystemDecimalPlaceForUnit(FocasPositionUnit p_eUnit);

        void InsertNakamuraTomeToolOffsetData(int iStart, int iRange, double[] arrVals);
    }
}
