using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static Elleza.DX.Common.Focas.CFocusWrapper;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        #region GetSubscribedDiscreteData
        /// <summary>
        /// Gets the subscribed discrete (non-streamed) data from the endpoint
        /// </summary>
        /// <returns>Dictionary of data for the subscribed machines</returns>
        public Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            /*NOTE: ALWAYS RETURN THE NUMBER OF RECORDS THAT'S EXPECTED; WITH DEFAULT VALUES IF NEEDBE; IN THE CORRECT ORDER*/

            var results = new Dictionary<string, DiscreteData>();
            var dataFactory = new DiscreteDataFactory(p_version);

            try
            { 
                IFocusWrapper focasWrapper = GetFocasWrapperForThread(); // all commands to the CNC must have their own communication path ("DCI path"), i.e. the client id, handle/instance must be unique per command/machine

                // With no wrapper for this thread the dictionary comes back empty, not with one
                // record per path; nothing is read or logged.
                if (focasWrapper == null)
                    return results;

                // In this version of FocasDCIMessageProcess, all Discrete Data requests use the handle returned after call to cnc_allclibhndl3().

                var discreteData = p_subscription.StreamedDataSubscriptions?.Where(x => m_maps.Any(y => y.Key.Equals(x.GetDescription())));
                // discreteData is a deferred query filtered to items that have an entry in m_maps.
                // Count(), Contains() and the foreach below each run it again against
                // StreamedDataSubscriptions.
                if (discreteData != null && discreteData.Count() > 0)
                {
                    List<string> requestedPaths = null;
                    Dictionary<short, string> lineInfo = null;
                    Dictionary<string, string> toolIds = null;

                    if (p_paths == null || !p_paths.Any())
                    {
                        // With no paths supplied, they are taken from the subscription and the
                        // controller. p_paths then refers to that list, including in the outer
                        // catch.
                        p_paths = GetPathNames(new List<object> {p_subscription, focasWrapper});
                    }

                    // Unknown value - if format of path is unknown/does not exist, unable to access data - skip processing it to avoid error which stops further data processing
                    requestedPaths = new List<string>();
                    // requestedPaths ends up holding only paths that parse as short and that the
                    // controller accepts. Most items below are read for these paths only.
                    foreach (var path in p_paths)
                    {
                        try
                        {
                            // A path that is not a short-number string, or that SetPath rejects,
                            // throws here. It is logged and left out of requestedPaths.
                            focasWrapper.SetPath(short.Parse(path));
                            requestedPaths.Add(path);
                        }
                        catch
                        {
                            DXLogger.Equipment($"Attempted to get subscribed discrete data for path \"{path}\". Could not set path to \"{path}\"", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        }

                        // Added whether or not SetPath succeeded, so every entry of p_paths gets a
                        // factory default record and the record count follows p_paths, not
                        // requestedPaths. A repeated path makes Add throw, and the outer catch
                        // then rebuilds all records as empty ones.
                        results.Add(path, dataFactory.Create());
                    }

                    // Only request for paths which have been validated to accessed
                    var minPath = requestedPaths.Min(x => short.Parse(x));
                    var maxPath = requestedPaths.Max(x => short.Parse(x));

                    // Shared by the items that read by p_paths. It carries the subscription as
                    // well as the wrapper.
                    var parameters = new List<object> { focasWrapper, p_subscription };

                    // Properties which rely on data from the "current subprogram" (i.e. Line, LineNumber, MainProgram) must read that data during the same handle as reading the current path's subprogram.
                    if (p_subscription != null && p_subscription.StreamedDataSubscriptions != null)
                    {
                        // The same membership test gates the Line and LineNumber cases, so
                        // lineInfo has been read whenever either case runs. Otherwise it stays
                        // null.
                        if (discreteData.Contains(DCIStreamedDataSubscription.Line) || discreteData.Contains(DCIStreamedDataSubscription.LineNumber))
                        {
                            // The read covers the range minPath..maxPath taken from the validated
                            // paths, all through the handle already set up.
                            lineInfo = m_broker.ReadProgramFirstLineFromPaths(minPath, maxPath, focasWrapper); // Line & LineNumber are hence defunct, since this functionality is only available in 2.1.100+
                            var lineInfoFormatted = lineInfo.Select(x => new KeyValuePair<short, string>(x.Key, m_broker.GetLineNumberFromCurrentBlock(x.Value)))
                                                        .ToDictionary(x => x.Key, x => x.Value);
                        }
                    }

                    // Compute values in the correct order which is expected by the DCI Protocol Spec.
                    if (p_subscription?.StreamedDataSubscriptions?.Count > 0)
                    {
                        Dictionary<short, Dictionary<StatusInfoMembers, string>> statusInfo = null;
                        Dictionary<short, Dictionary<Signals, string>> signals = null;

                        // Each shared read below is done once and reused by several items. A
                        // failure is swallowed and leaves the variable null, and that null is what
                        // the dependent items receive. The other items are unaffected.
                        try { statusInfo = getStatusInfoValues(p_subscription, requestedPaths, focasWrapper); /* "RunningState" & "EStopState" & "ControllerMode" */ } catch { }
                        try { signals = getSignalValues(p_subscription, requestedPaths, focasWrapper); /* "BlockNumber" & "SingleBlock" & "BlockSkip" & "DryRun" */ } catch { }
                        try { toolIds = GetToolIdsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version); /* "ToolId" & "ToolOffsets" */ } catch { }

                        // Items are handled in the order of StreamedDataSubscriptions. Anything
                        // without a case below is skipped by default.
                        foreach (var subscription in discreteData)
                        {
                            // Taken before the try so the handler can name the failing item.
                            var subString = subscription.ToString();

                            try
                            {
                                switch (subscription)
                                {
                                    case DCIStreamedDataSubscription.ActiveAlarms:
                                        var ac = GetActiveAlarmsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        // Indexing results assumes each key returned is one of the
                                        // paths added above. An unknown key throws
                                        // KeyNotFoundException and aborts the remaining items.
                                        ac.ForEach(x => { results[x.Key].ActiveAlarms = x.Value; }); // default set in GetActiveAlarmsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.AxisFeedRates:
                                        var axfr = GetAxisFeedRatesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        axfr.ForEach(x => { results[x.Key].AxisFeedRates = x.Value; }); // default set in GetAxisFeedRatesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.AxisFeedType:
                                        var axft = GetAxisFeedTypesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        axft.ForEach(x => { results[x.Key].AxisFeedType = x.Value; }); // default set in GetAxisFeedTypesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.AxisPositions:
                                        var axp = GetAxisPositionsForPaths(new List<object> { focasWrapper, p_subscription }, requestedPaths, p_version).ToList();
                                        axp.ForEach(x => { results[x.Key].AxisPositions = x.Value; }); // default set in GetAxisPositionsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.BlockNumber:
                                        // signals comes from the single read above. If that read
                                        // failed, null is passed here, as it is for BlockSkip,
                                        // DryRun and SingleBlock.
                                        var bn = GetBlockNumbersForPaths(new List<object> { focasWrapper, signals }, requestedPaths, p_version).ToList();
                                        // Requires the factory for p_version to build the v1_2_0_0
                                        // record type. For any other type the as-cast gives null,
                                        // the assignment throws, and everything falls back to
                                        // empty records.
                                        bn.ForEach(x => { (results[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).BlockNumber = x.Value; }); // default set in GetBlockNumbersForPaths
                                        break;

                                    case DCIStreamedDataSubscription.BlockSkip:
                                        var bs = GetBlockSkipsForPaths(new List<object> { focasWrapper, signals }, requestedPaths, p_version).ToList();
                                        bs.ForEach(x => { results[x.Key].BlockSkip = x.Value; }); // default set in GetBlockSkipsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.ControllerMode:
                                        // statusInfo is shared with EStopState and RunningState.
                                        // It is null if the status read failed.
                                        var cm = GetControllerModesForPaths(new List<object> { focasWrapper, statusInfo }, requestedPaths, p_version).ToList();
                                        cm.ForEach(x => { results[x.Key].ControllerMode = x.Value; }); // default set in GetControllerModesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.CoolantOnOff:
                                        // p_paths includes paths that failed SetPath, so these
                                        // values may cover more paths than the
                                        // requestedPaths-based items do.
                                        var cools = GetCoolantOnOffsForPaths(parameters, p_paths, p_version).ToList(); // Use paths which are passed in the "subscribed" payload directly; no need for current cnc path
                                        cools.ForEach(x => { results[x.Key].CoolantOnOff = x.Value; }); // default set in GetCoolantOnOffsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.CycleStatus:
                                        var cs = GetCycleStatusesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        cs.ForEach(x => { results[x.Key].CycleStatus = x.Value; }); // default set in GetCycleStatusesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.DryRun:
                                        var dr = GetDryRunsForPaths(new List<object> { focasWrapper, signals }, requestedPaths, p_version).ToList();
                                        dr.ForEach(x => { results[x.Key].DryRun = x.Value; }); // default set in GetDryRunsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.EstopState:
                                        var eList = GetEstopStatesForPaths(new List<object> { focasWrapper, statusInfo }, requestedPaths, p_version).ToList();
                                        eList.ForEach(x => { results[x.Key].EstopState = x.Value; }); // default set in GetEstopStatesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.FeedRateOverrides:
                                        var ftm = GetFeedrateOverridesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        ftm.ForEach(x => { results[x.Key].FeedRateOverride = x.Value; }); // default set in GetFeedrateOverridesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.Line:
                                        var lines = GetLinesForPaths(new List<object> { focasWrapper, lineInfo }, requestedPaths, p_version).ToList();
                                        lines.ForEach(x => { results[x.Key].Line = x.Value; }); // default set in GetLinesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.LineNumber:
                                        var lines2 = GetLineNumbersForPaths(new List<object> { focasWrapper, lineInfo }, requestedPaths, p_version).ToList();
                                        lines2.ForEach(x => { results[x.Key].LineNumber = x.Value; }); // default set in GetLineNumbersForPaths
                                        break;

                                    case DCIStreamedDataSubscription.MainProgram:
                                        var mains = GetMainProgramsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        mains.ForEach(x => { results[x.Key].MainProgram = x.Value; }); // default set in GetMainProgramsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.OptionalStop:
                                        var optSt = GetOptionalStopsForPaths(parameters, p_paths, p_version).ToList(); // Use paths which are passed in the "subscribed" payload directly; no need for current cnc path
                                        optSt.ForEach(x => { results[x.Key].OptionalStop = x.Value; }); // default set in GetOptionalStopsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.OptionalStopButtonEngaged:
                                        var optEBSt = GetOptionalStopButtonEngagedsForPaths(parameters, p_paths, p_version).ToList(); // Use paths which are passed in the "subscribed" payload directly; no need for current cnc path
                                        // Same precondition as BlockNumber, but the factory must
                                        // build the v1_3_0_0 record type.
                                        optEBSt.ForEach(x => { (results[x.Key] as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData).OptionalStopButtonEngaged = x.Value; }); // default set in GetOptionalStopButtonEngagedsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.OptionalStopState:
                                        var optESt = GetOptionalStopStatesForPaths(parameters, p_paths, p_version).ToList(); // Use paths which are passed in the "subscribed" payload directly; no need for current cnc path
                                        // Needs the v1_3_0_0 record type, as
                                        // OptionalStopButtonEngaged does.
                                        optESt.ForEach(x => { (results[x.Key] as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData).OptionalStopState = x.Value; }); // default set in GetOptionalStopStatesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.PathFeedRates:
                                        var pfs = GetPathFeedRatesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        pfs.ForEach(x => { results[x.Key].PathFeedRate = x.Value; }); // default set in GetPathFeedRatesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.ProgramName:
                                        var pns = GetProgramNamesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        pns.ForEach(x => { results[x.Key].ProgramName = x.Value; }); // default set in GetProgramNamesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.ProgramStop:
                                        var pgmSt = GetProgramStopsForPaths(parameters, p_paths, p_version).ToList(); // Use paths which are passed in the "subscribed" payload directly; no need for current cnc path
                                        pgmSt.ForEach(x => { results[x.Key].ProgramStop = x.Value; }); // default set in GetProgramStopsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.RapidOverride:
                                        var rto = GetRapidOverridesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        rto.ForEach(x => { results[x.Key].RapidOverride = x.Value; }); // default set in GetRapidOverridesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.RunningState:
                                        var rsc = GetRunningStatesForPaths(new List<object> { focasWrapper, statusInfo }, requestedPaths, p_version).ToList();
                                        rsc.ForEach(x => { results[x.Key].RunningState = x.Value; }); // default set in GetRunningStatesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.SingleBlock:
                                        var sbcks = GetSingleBlocksForPaths(new List<object> { focasWrapper, signals }, requestedPaths, p_version).ToList();
                                        sbcks.ForEach(x => { results[x.Key].SingleBlock = x.Value; }); // default set in GetSingleBlocksForPaths
                                        break;

                                    case DCIStreamedDataSubscription.SpindleDirections:
                                        var sdOvs = GetSpindleDirectionsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        sdOvs.ForEach(x => { results[x.Key].SpindleDirections = x.Value; }); // default set in GetSpindleDirectionsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.SpindleLoads:
                                        var slds = GetSpindleLoadsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        slds.ForEach(x => { results[x.Key].SpindleLoads = x.Value; }); // default set in GetSpindleLoadsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.SpindleLoadPercents:
                                        var slps = GetSpindleLoadPercentsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        // Needs the v1_2_0_0 record type, as BlockNumber does.
                                        slps.ForEach(x => { (results[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).SpindleLoadPercents = x.Value; }); // default set in GetSpindleLoadPercentsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.SpindleOverrides:
                                        var sOvs = GetSpindleOverridesForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        sOvs.ForEach(x => { results[x.Key].SpindleOverrides = x.Value; }); // default set in GetSpindleOverridesForPaths
                                        break;

                                    case DCIStreamedDataSubscription.SpindleSpeeds:
                                        var sss = GetSpindleSpeedsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        sss.ForEach(x => { results[x.Key].SpindleSpeeds = x.Value; }); // default set in GetSpindleSpeedsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.SubProgram:
                                        var sps = GetSubProgramsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        sps.ForEach(x => { results[x.Key].SubProgram = x.Value; }); // default set in GetSubProgramsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.ToolId:
                                        toolIds?.ToList().ForEach(x => { results[x.Key].ToolId = x.Value; }); // toolIds is already in the correct order (as the others are by the nature of the Linq query used to retrieve it).
                                        break;

                                    case DCIStreamedDataSubscription.ToolOffsets:
                                        // Both offsets use the toolIds from the single read above,
                                        // not a new read per offset.
                                        var tofs = GetToolDiameterOffsetsForPaths(new List<object> { focasWrapper, toolIds }, requestedPaths, p_version).ToList();
                                        tofs.ForEach(x => { results[x.Key].ToolDiameterOffset = x.Value; }); // default set in GetToolDiameterOffsetsForPaths

                                        var tofl = GetToolLengthOffsetsForPaths(new List<object> { focasWrapper, toolIds }, requestedPaths, p_version).ToList();
                                        tofl.ForEach(x => { results[x.Key].ToolLengthOffset = x.Value; }); // default set in GetToolLengthOffsetsForPaths
                                        break;

                                    case DCIStreamedDataSubscription.WorkOffsets:
                                        var wofs = GetWorkOffsetsForPaths(new List<object> { focasWrapper }, requestedPaths, p_version).ToList();
                                        wofs.ForEach(x => { results[x.Key].WorkOffset = x.Value; }); // default set in GetWorkOffsetsForPaths
                                        break;

                                    default: break;
                                }

                            }
                            catch (Exception ex)
                            {
                                DXLogger.Equipment(new Exception($"ERROR: Discrete \"{subString}\": " + ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                // Rethrowing ends the loop, so one failing item drops every value
                                // already gathered. The outer catch overwrites each path's record
                                // with an empty one.
                                throw ex;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception above ends up here, including one rethrown from a single item.
                // Values already gathered are replaced.
                if (p_paths == null)
                {
                    p_paths = new List<string>();
                }
                // An empty path list still yields one record, keyed by Constants.UNKNOWN_VALUE. If
                // the caller passed an empty list, Add puts that key into the caller's list.
                if (p_paths.Count == 0)
                {
                    p_paths.Add(Constants.UNKNOWN_VALUE);
                }
                foreach (var p in p_paths)
                {
                    // Assigning through the indexer overwrites records made earlier for the same
                    // path instead of throwing on duplicates.
                    results[p] = getEmptyDiscrete(p_subscription, p_version);
                }

                DXLogger.Equipment($"Error occurred getting subscribed discrete data: {ex.Message}{Environment.NewLine}{ex.StackTrace}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return results;
        }
        #endregion
    }
}
