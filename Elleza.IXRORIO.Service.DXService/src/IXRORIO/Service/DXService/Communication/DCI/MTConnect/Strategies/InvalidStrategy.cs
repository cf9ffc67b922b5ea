/*
 * Answers every per-path query with placeholder values and never contacts the device at the given
 * host and port. Each override hands unknownForPaths a builder, which runs once per requested
 * path, so every path gets its own list or object. The tool list is never read, and the version
 * string is used only to pick the message factory for alarms, feed rates and axis positions.
 * Requested paths must be distinct and non-null, because ToDictionary throws on a duplicate or
 * null key.
 */
using System.Collections.Generic;
using System.Linq;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    /// <summary>
    /// Instances come from MTConnectDCIStrategyFactory when the version cannot be parsed or a
    /// strategy cannot be built, so callers get a usable result instead of an exception.
    /// </summary>
    public class InvalidStrategy: AMTConnectDCIStrategy
    {
        /// <summary>
        /// All settings go unchanged to the base class; this type keeps no state of its own.
        /// </summary>
        public InvalidStrategy(IEnumerable<DX.Common.WCF.DataContracts.CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_sParentName, string p_sParentGuid) : base(p_maps, p_host, p_port, p_deviceName, p_sParentName, p_sParentGuid)
        {
        }

        /// <summary>
        /// Every placeholder below uses this one value, including the alarm fields and the axis
        /// name, so callers can test every field against the same constant.
        /// </summary>
        private const string UNKNOWN = Elleza.IXRORIO.Service.DXCommon.Constants.UNKNOWN_VALUE;

        /// <summary>
        /// No version could be read, so each requested path gets the unknown value, as the other
        /// strategies give when the document cannot be read.
        /// </summary>
        private static Dictionary<string, T> unknownForPaths<T>(List<string> p_lstPaths, System.Func<T> p_value) =>
            p_lstPaths.ToDictionary(x => x, x => p_value());

        /// <summary>
        /// Each path gets a one-element alarm list; a new AlarmFactory is built for each path from
        /// p_version, and both arguments to Create are UNKNOWN.
        /// </summary>
        public override Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => new List<Alarm>() { new AlarmFactory(p_version).Create(UNKNOWN, UNKNOWN) });

        /// <summary>
        /// Works like the alarm case: one feed rate per path, built by the factory for p_version
        /// with both arguments set to UNKNOWN.
        /// </summary>
        public override Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => new List<AxisFeedrate>() { new AxisFeedrateFactory(p_version).Create(UNKNOWN, UNKNOWN) });

        /// <summary>
        /// The single-value queries from here on map each path straight to the UNKNOWN string, with
        /// no factory involved.
        /// </summary>
        public override Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        /// <summary>
        /// Create takes no arguments here, so only Axis is set to UNKNOWN and every other field
        /// keeps the factory's default; each path gets its own AxisPositions instance inside a
        /// one-element list.
        /// </summary>
        public override Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => { AxisPositions positions = new AxisPositionsFactory(p_version).Create(); positions.Axis = UNKNOWN; return new List<AxisPositions>() { positions }; });

        public override Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        /// <summary>
        /// Lines and line numbers are separate queries, but both give the same placeholder.
        /// </summary>
        public override Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        /// <summary>
        /// The spindle queries return a list per path; each list is new and holds the single entry
        /// UNKNOWN, so adding to one path's list leaves the others unchanged.
        /// </summary>
        public override Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => new List<string>() { UNKNOWN });

        public override Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => new List<string>() { UNKNOWN });

        public override Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => new List<string>() { UNKNOWN });

        public override Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => new List<string>() { UNKNOWN });

        public override Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => new List<string>() { UNKNOWN });

        /// <summary>
        /// From here to the end, the queries go back to one plain string per path.
        /// </summary>
        public override Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        public override Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);

        /// <summary>
        /// As in every override here, p_lstTools is not touched, so a null or empty tool list gives
        /// the same result.
        /// </summary>
        public override Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version) =>
            unknownForPaths(p_lstPaths, () => UNKNOWN);
    }
}
