/*
 * Declares the contract of the Siemens OPC UA broker: connection lifecycle, a certificate event,
 * counts, and a large set of getters. Most getters are paired by name with a member that adds
 * "Query" to the name. Getters take a path and, where several items exist, an axis, spindle, tool
 * or alarm number. The GetMapped members take a raw value instead of a path. OPCUASiemensBroker, a
 * partial class, declares that it implements this interface and IOPCDiscoverable.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Opc.Ua;
using Opc.Ua.Client;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.OPC.UA.Siemens {
    /// <summary>
    /// Through IOPCDiscoverable this contract also requires Discover, which IOPCBroker requires
    /// too.
    /// </summary>
    public interface IOPCUASiemensBroker : OPC.IOPCDiscoverable {

        /// <summary>
        /// Same event name and argument type as on IOPCBroker, so one handler can be attached to
        /// either.
        /// </summary>
        event EventHandler<InvalidCertificateArgs> InvalidCertificate;

        /// <summary>
        /// These counts and the GetXxxCount methods below return short (Int16), unlike the
        /// string-returning getters.
        /// </summary>
        short ChannelCount { get; }
        string GlobalUnit { get; }
        /// <summary>
        /// IsConnected is a property here but a method on IOPCBroker.
        /// </summary>
        bool IsConnected { get; }
        short ToolCount { get; }
        void Close();
        /// <summary>
        /// Takes the same object-valued settings dictionary shape as IOPCBroker.Connect. Here the
        /// certificate flag has no default, and there is no subscription flag.
        /// </summary>
        void Open(Dictionary<string, object> p_dictConnectionSettings, bool p_bAutoAcceptCerts);
        /// <summary>
        /// IsOpcUaServerConnectionError and IsSubscriptionReady have the same signatures on
        /// IOPCBroker.
        /// </summary>
        bool IsOpcUaServerConnectionError(Exception ex);
        bool IsSubscriptionReady();

        /// <summary>
        /// onVariablesChange passes this a notification value that may be null. It stores nothing
        /// when the result is null or empty, and otherwise writes each element under its own
        /// indexed variable name.
        /// </summary>
        string[] GetArray(string p_sValue);

        string ReadStringValue(string p_sPath);
        /// <summary>
        /// Batch form that takes a list of paths and returns a list of strings.
        /// </summary>
        List<string> ReadStringValues(List<string> p_lstPaths);
        string GetActiveToolDiameter(string p_sPath);
        string GetActiveToolLength(string p_sPath);
        string GetActiveToolNumber(string p_sPath);
        string GetActiveWorkOffset(string p_sPath);
        string GetAlarmCode(Int16 p_shAlarmNum);
        List<string> GetAlarms();
        string GetAlarmStatus(Int16 p_shAlarmNum);
        string GetAxisFeedrate(string p_sPath, int p_iAxisNum);
        string GetBlockNumber(string p_sPath);
        string GetBlockSkip(string p_sPath);
        string GetControllerMode(string p_sPath);
        string GetCoolantOnOff(string p_sPath);
        string GetCycleStatus(string p_sPath);
        string GetDryRun(string p_sPath);
        string GetEmergencyStop(string p_sPath);
        string GetFeedHold(string p_sPath);
        string GetFeedrateOverride(string p_sPath);
        /// <summary>
        /// Returns a dictionary keyed by int rather than a single string.
        /// </summary>
        Dictionary<int, string> GetGeoAxes(string p_sPath);
        short GetGeoAxisCount(string p_sPath);
        string GetLine(string p_sPath);
        string GetLineNumber(string p_sPath);
        /// <summary>
        /// Unlike most getters, these two take already-read values rather than a path.
        /// </summary>
        string GetLineNumberFromCurrentBlock(string p_value);
        string GetLineWithoutLineNumber(string p_sLine, string p_sLineNumber);
        short GetMachineAxisCount(string p_sPath);
        string GetMainProgram(string p_sPath);
        string GetMainProgramPath(string p_sPath);
        /// <summary>
        /// The GetMapped members take a raw value rather than a path. All of them take strings
        /// except GetMappedSpindleStopState and GetMappedUnit, which take int.
        /// </summary>
        string GetMappedControllerMode(string p_sControllerMode);
        string GetMappedCoolantMode(string p_sDBB195);
        string GetMappedCycleStatus(string p_sCycleStatus);
        string GetMappedCycleStatusOnOff(string p_sCycleStatus);
        string GetMappedEstopState(string p_sEstopState);
        string GetMappedRunState(string p_sRunState);
        string GetMappedSpindleDirection(string p_sSpindleDirection);
        string GetMappedSpindleStopState(int p_sSpindleStates);
        string GetMappedUnit(int p_iUnit);
        string GetMappedWorkOffsetName(string p_sWorkOffsetIndex);
        string GetOptionalStop(string p_sPath);
        string GetOptionalStopButtonEngaged(string p_sPath);
        string GetOptionalStopState(string p_sPath);
        IEnumerable<string> GetParameters(string p_sPath);
        string GetPartCount(string p_sPath);
        string GetPathFeedrate(string p_sPath);
        /// <summary>
        /// Returns a string and reports extra messages through an out list, as IOPCBroker.Find
        /// does.
        /// </summary>
        string GetProgram(string p_sPath, string p_sProgramId, out List<string> p_sVerboseMessages);
        string GetProgramStop(string p_sPath);
        /// <summary>
        /// Both counts default to 0, so callers can pass only the template.
        /// </summary>
        List<string> GetQueryPaths(string p_sQueryPathTemplate, Int16 p_shIndexCount = 0, Int16 p_shChannelCount = 0);
        /// <summary>
        /// The only getter here that returns bool; its query counterpart still returns string.
        /// </summary>
        bool GetRapidFeedrateOverride(string p_sPath);
        string GetRapidOverride(string p_sPath);
        string GetRunningState(string p_sPath);
        string GetSingleBlock(string p_sPath);
        short GetSpindleCount(string p_sPath);
        string GetSpindleDirection(string p_sPath, int p_iSpindleNum);
        string GetSpindleLoad(string p_sPath, int p_iSpindleNum);
        string GetSpindleOverride(string p_sPath, int p_iSpindleNum);
        string GetSpindleSpeed(string p_sPath, int p_iSpindleNum);
        string GetSubProgram(string p_sPath);
        string GetToolBaseAbsolutePositionUnit(string p_sPath, int p_iAxisNum);
        string GetToolBaseAbsolutePositionValue(string p_sPath, int p_iAxisNum);
        string GetToolBaseMachinePositionUnit(string p_sPath, int p_iAxisNum);
        string GetToolBaseMachinePositionValue(string p_sPath, int p_iAxisNum);
        /// <summary>
        /// Takes the tool number as Int16, while spindle and axis numbers elsewhere are int.
        /// </summary>
        IEnumerable<string> GetToolEdgeItems(string p_sPath, Int16 p_shToolNum);
        Int16 GetUserFrameCount(string p_sPath);
        /// <summary>
        /// Three overloads add zero, one or two index arguments after the type and name, and every
        /// index is passed as a string.
        /// </summary>
        string GetVariable(string p_sPath, string p_sType, string p_sName);
        string GetVariable(string p_sPath,string p_sType, string p_sName,string p_sIndex);
        string GetVariable(string p_sPath,string p_sType,string p_sName,string p_sIndex1,string p_sIndex2);
        /// <summary>
        /// Returns name-value pairs for a list of variable names on one path.
        /// </summary>
        Dictionary<string, string> GetVariables(string p_sPath, List<string> p_lstVars);
        Int16 GetWorkOffsetCount(string p_sPath);
        IEnumerable<string> GetWorkOffsetItems(string p_sPath);

        /// <summary>
        /// Several query members take no path even though their getters do, for example
        /// GetActiveToolLengthQuery, GetBlockSkipQuery, GetCoolantOnOffQuery,
        /// GetEmergencyStopQuery, GetLineQuery and GetProgramStopQuery.
        /// </summary>
        string GetActiveToolLengthQuery();
        string GetActiveToolNumberQuery(string p_sPath);
        string GetActiveToolRadiusQuery();
        string GetActiveWorkOffsetQuery(string p_sPath);
        /// <summary>
        /// GetAlarmCodeQuery has a parameterless overload beside the one taking an alarm number.
        /// GetAlarmCountQuery has no getter counterpart in this interface.
        /// </summary>
        string GetAlarmCodeQuery();
        string GetAlarmCodeQuery(Int16 p_shAlarmNum);
        string GetAlarmCountQuery();
        string GetAlarmStatusQuery(Int16 p_shAlarmNum);
        string GetAxisFeedrateQuery(string p_sPath, int p_iAxisNum);
        string GetBlockNumberQuery(string p_sPath);
        string GetBlockSkipQuery();
        string GetChannelCountQuery();
        string GetControllerModeQuery(string p_sPath);
        string GetCoolantOnOffQuery();
        string GetCycleStatusQuery(string p_sPath);
        string GetDryRunQuery(string p_sPath);
        string GetEmergencyStopQuery();
        string GetFeedHoldQuery(string p_sPath);
        string GetFeedrateOverrideQuery(string p_sPath);
        /// <summary>
        /// Unlike GetGeoAxes, this takes the axis count as an extra Int16 argument;
        /// GetMachineAxesQuery below does the same and has no getter counterpart.
        /// </summary>
        string GetGeoAxesQuery(string p_sPath,Int16 p_shNumAxes);
        string GetGeoAxisCountQuery(string p_sPath);
        /// <summary>
        /// The GetGlobalUserVariables members all take only a path and have no getter counterparts;
        /// the getters that take variable names are GetVariable and GetVariables.
        /// </summary>
        string GetGlobalUserVariablesDigitQuery(string p_sPath);
        string GetGlobalUserVariablesFNckChanInfoQuery(string p_sPath);
        string GetGlobalUserVariablesFNckClAngQuery(string p_sPath);
        string GetGlobalUserVariablesFNckClStateQuery(string p_sPath);
        string GetGlobalUserVariablesFNckTailstockQuery(string p_sPath);
        string GetGlobalUserVariablesHeadlineQuery(string p_sPath);
        string GetGlobalUserVariablesMzMaskQuery(string p_sPath);
        string GetGlobalUserVariablesPmiQuery(string p_sPath);
        string GetGlobalUserVariablesProtformQuery(string p_sPath);
        string GetGlobalUserVariablesProtnameQuery(string p_sPath);
        string GetGlobalUserVariablesProtsymQuery(string p_sPath);
        string GetGlobalUserVariablesProtvalQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandArgIntQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandArgRealQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandArgStringQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandRetIntQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandRetRealQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandRetStringQuery(string p_sPath);
        string GetGlobalUserVariablesSCasCommandTrgQuery(string p_sPath);
        string GetGlobalUserVariablesSCasHandshakeQuery(string p_sPath);
        string GetGlobalUserVariablesSCasHandshakeTrgQuery(string p_sPath);
        string GetGlobalUserVariablesSCasLogTriggerQuery(string p_sPath);
        string GetGlobalUserVariablesSCasModeQuery(string p_sPath);
        string GetGlobalUserVariablesSChannoResultDisplayQuery(string p_sPath);
        string GetGlobalUserVariablesScNckNpvQuery(string p_sPath);
        string GetGlobalUserVariablesScNckRouRQuery(string p_sPath);
        string GetGlobalUserVariablesScNckRouSQuery(string p_sPath);
        string GetGlobalUserVariablesSpBQuery(string p_sPath);
        string GetGlobalUserVariablesSProttxtQuery(string p_sPath);
        string GetGlobalUserVariablesSTxtQuery(string p_sPath);
        string GetGlobalUserVariablesTxtQuery(string p_sPath);
        /// <summary>
        /// Matches the GlobalUnit property. GetGlobalUserFrameCountQuery takes no path, while
        /// GetUserFrameCountQuery below does.
        /// </summary>
        string GetGlobalUnitQuery();
        string GetGlobalUserFrameCountQuery();
        string GetLineQuery();
        string GetLineNumberQuery();
        string GetLineNumberPointerQuery();
        string GetMachineAxesQuery(string p_sPath, Int16 p_shNumAxes);
        string GetMachineAxisCountQuery(string p_sPath);
        string GetMainProgramQuery(string p_sPath);
        string GetMainProgramPathQuery(string p_sPath);
        string GetOptionalStopQuery(string p_sPath);
        /// <summary>
        /// Three numbered query members exist for the single GetParameters getter.
        /// </summary>
        string GetParameters1Query(string p_sPath);
        string GetParameters2Query(string p_sPath);
        string GetParameters3Query(string p_sPath);
        string GetPartCountQuery(string p_sPath);
        string GetPathFeedrateQuery(string p_sPath);
        string GetProgramStopQuery();
        string GetRapidFeedrateOverrideQuery(string p_sPath);
        string GetRapidOverrideQuery(string p_sPath);
        string GetRunningStateQuery(string p_sPath);
        string GetSingleBlockQuery(string p_sPath);
        string GetSpindleCountQuery(string p_sPath);
        string GetSpindleDirectionQuery(string p_sPath, int p_iSpindleNum);
        string GetSpindleLoadQuery(string p_sPath, int p_iSpindleNum);
        string GetSpindleOverrideQuery(string p_sPath, int p_iSpindleNum);
        string GetSpindleSpeedQuery(string p_sPath, int p_iSpindleNum);
        string GetSubProgramQuery(string p_sPath);
        string GetToolBaseAbsolutePositionUnitQuery(string p_sPath, int p_iAxisNum);
        string GetToolBaseAbsolutePositionValueQuery(string p_sPath, int p_iAxisNum);
        string GetToolBaseMachinePositionUnitQuery(string p_sPath, int p_iAxisNum);
        string GetToolBaseMachinePositionValueQuery(string p_sPath, int p_iAxisNum);
        /// <summary>
        /// Matches the ToolCount property and takes no arguments, as GetChannelCountQuery does for
        /// ChannelCount.
        /// </summary>
        string GetToolCountQuery();
        string GetToolEdgeItemsQuery(string p_sPath,Int16 p_shToolNum);
        /// <summary>
        /// The tool number defaults to -1 when omitted.
        /// </summary>
        string GetToolOffsetsQuery(string p_sPath, int p_iToolNum = -1);
        string GetUserFrameCountQuery(string p_sPath);
        /// <summary>
        /// Takes a second path string besides the path, unlike the GetVariable overloads, which
        /// take a type and a name.
        /// </summary>
        string GetVariableQuery(string p_sPath,string p_sPlcPath);
        /// <summary>
        /// The only query member that returns a list; it pairs with GetWorkOffsetItems, which
        /// returns IEnumerable&lt;string&gt;.
        /// </summary>
        List<string> GetWorkOffsetItemsQueries(string p_sPath);

        /// <summary>
        /// No other member here takes a file name.
        /// </summary>
        string ToNckNotation(string p_sFilename);
    }
}
