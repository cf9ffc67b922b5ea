/*
 * Reads a CNC controller's subscribed macro variables and axis positions through wrapper
 * connections kept one per thread, and builds placeholder results when reads fail.
 * GetFocasWrapperForThread is the shared way into a connection. Under m_openWrapperLock it drops
 * wrappers of dead threads, opens one for the calling thread with OpenNew, probes it with
 * GetCycling, and reopens it after a connection failure. CloseWrapper, CloseWrappers and CloseNew
 * disconnect wrappers. The readers select each path on the wrapper before reading from it,
 * substituting Constants.UNKNOWN_VALUE per value, per path or for the whole call, and
 * getEmptyDiscrete and getEmptyVars build such unknown-valued placeholders directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading;

using Elleza.DX;
using Elleza.IXRORIO.Core;
using Elleza.DX.Common;
using System.Collections;

using Elleza.DX.Common.Focas;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXCommon.Focas;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        /// <summary>
        /// Returns path name mapped to (system variable name mapped to value), reading each
        /// subscribed system variable once per path with GetMacro after selecting that path on the
        /// calling thread's wrapper.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> dictResult = new Dictionary<string, Dictionary<string, string>>();
            // With no subscription or no system variable list the result is an empty dictionary
            // with no path keys, not an unknown-valued placeholder.
            if (p_subscription?.SystemVariables == null) { return dictResult; }
            try
            {
                // Throws CConnectionException when no working wrapper can be opened; the outer
                // catch then fills every path with unknown values.
                IFocusWrapper oFocusWrapper = GetFocasWrapperForThread();
                if ((p_paths == null) || (!p_paths.Any()))
                {
                    // A null or empty path list is replaced by the names GetPathNames derives from
                    // the subscription and the wrapper.
                    p_paths = GetPathNames(new List<object> { p_subscription, oFocusWrapper });
                }
                foreach (var pathStr in p_paths)
                {
                    bool pathOk = false;
                    try
                    {
                        // short.Parse throws for text such as "abc" or "40000", as does a failing
                        // SetPath; such a path is logged and gets no entry in the result at all.
                        oFocusWrapper.SetPath(short.Parse(pathStr));
                        pathOk = true;
                    }
                    catch
                    {
                        DXLogger.Equipment($"Attempted to get subscribed system variables for path \"{pathStr}\". Could not set path to \"{pathStr}\"", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    if (pathOk)
                    {
                        Dictionary<string, string> dictSysVars = new Dictionary<string, string>();
                        if (p_subscription.SystemVariables != null)
                        {
                            foreach (var sv in p_subscription.SystemVariables)
                            {
                                string value;
                                try
                                {
                                    int svInt;
                                    // A name must parse as an integer and pass
                                    // isValidMacroSystemVariable; both failures are thrown so they
                                    // land in the per-variable catch below.
                                    if (!int.TryParse(sv, out svInt)) { throw new FormatException($"Invalid System Variable name \"{sv}\"! Must be a number."); }
                                    if (!isValidMacroSystemVariable(svInt))
                                    {
                                        throw new ArgumentOutOfRangeException(sv, $"Invalid System Variable name \"{sv}\"! Valid range {MACRO_SYSTEM_MIN}-{MACRO_SYSTEM_MAX}.");
                                    }
                                    value = oFocusWrapper.GetMacro(svInt);
                                }
                                catch (Exception svEx)
                                {
                                    // A failed variable gets the unknown value and the loop goes
                                    // on, so one bad name does not cost the other variables of the
                                    // same path.
                                    value = Constants.UNKNOWN_VALUE;
                                    DXLogger.Equipment(new Exception($"ERROR: System Variable \"{sv}\": {svEx.Message}"), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                }
                                // A name listed twice in the subscription makes Add throw
                                // ArgumentException outside the per-variable catch, which ends in
                                // the outer catch.
                                dictSysVars.Add(sv, value);
                            }
                        }
                        // A path string that appears twice makes this Add throw as well, which
                        // also ends in the outer catch.
                        dictResult.Add(pathStr, dictSysVars);
                    }
                }
            }
            catch (Exception ex)
            {
                // If the failure came before any paths were known, one UNKNOWN_VALUE path key is
                // used. For example, with null paths and a wrapper that cannot be opened, the
                // result is {UNKNOWN: {each variable: UNKNOWN}}.
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }
                foreach (var pathStr in p_paths)
                {
                    dictResult.Add(pathStr, getEmptyVars(p_subscription?.SystemVariables));
                }
                DXLogger.Equipment($"Error returning subscribed system variables: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid); 
            }
            return dictResult;
        }

        /// <summary>
        /// Same flow as GetSubscribedSystemVariables, but over the subscription's Variables and
        /// without the system-variable range check.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> dictResult = new Dictionary<string, Dictionary<string, string>>();
            // A null subscription or a null Variables list returns an empty dictionary.
            if (p_subscription?.Variables == null) { return dictResult; }
            try
            {
                IFocusWrapper oFocusWrapper = GetFocasWrapperForThread();
                if ((p_paths == null) || (!p_paths.Any()))
                {
                    p_paths = GetPathNames(new List<object> { p_subscription, oFocusWrapper });
                }
                foreach (var pathStr in p_paths)
                {
                    bool pathOk = false;
                    try
                    {
                        // An unparsable or rejected path is logged and skipped, so it has no key
                        // in the result.
                        oFocusWrapper.SetPath(short.Parse(pathStr));
                        pathOk = true;
                    }
                    catch
                    {
                        DXLogger.Equipment($"Attempted to get subscribed variables for path \"{pathStr}\". Could not set path to \"{pathStr}\"", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    if (pathOk)
                    {
                        Dictionary<string, string> dictVars = new Dictionary<string, string>();
                        if (p_subscription.Variables != null)
                        {
                            foreach (var v in p_subscription.Variables)
                            {
                                string value;
                                try
                                {
                                    int vInt;
                                    // Only numeric form is checked here; any integer is passed on
                                    // to GetMacro, and a failing read there also yields the
                                    // unknown value.
                                    if (!int.TryParse(v, out vInt)) { throw new FormatException($"Invalid Variable name \"{v}\"! Must be a number."); }
                                    value = oFocusWrapper.GetMacro(vInt);
                                }
                                catch (Exception vEx)
                                {
                                    value = Constants.UNKNOWN_VALUE;
                                    DXLogger.Equipment(new Exception($"ERROR: Variable \"{v}\": {vEx.Message}"), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                }
                                dictVars.Add(v, value);
                            }
                        }
                        dictResult.Add(pathStr, dictVars);
                    }
                }
            }
            catch (Exception ex)
            {
                // Fallback as in the system-variable reader: every known path, or a single
                // UNKNOWN_VALUE path, is mapped to all subscribed variables with unknown values.
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }
                foreach (var pathStr in p_paths)
                {
                    dictResult.Add(pathStr, getEmptyVars(p_subscription?.Variables));
                }
                DXLogger.Equipment($"Error returning subscribed variables: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return dictResult;
        }

        /// <summary>
        /// Disconnects the calling thread's wrapper without taking the lock and without removing it
        /// from m_dictWrappers. A later GetFocasWrapperForThread on this thread therefore finds the
        /// same entry and depends on the GetCycling probe to replace it.
        /// </summary>
        public void CloseWrapper()
        {
            var wrapper = (m_dictWrappers.ContainsKey(Thread.CurrentThread)) ? m_dictWrappers[Thread.CurrentThread] : null;
            if (wrapper != null)
            {
                CloseNew(wrapper);
                wrapper = null;
            }
        }

        /// <summary>
        /// Holds the same lock as GetFocasWrapperForThread, so no wrapper is opened or probed while
        /// the map is disconnected and cleared. Afterwards every thread gets a fresh wrapper on its
        /// next request.
        /// </summary>
        public void CloseWrappers()
        {
            lock (m_openWrapperLock)
            {
                foreach (var wrapper in m_dictWrappers.Values)
                {
                    CloseNew(wrapper);
                }
                m_dictWrappers.Clear();
            }
        }

        /// <summary>
        /// Disconnects one wrapper and ignores null. A Disconnect error is logged and swallowed;
        /// anything escaping the outer try is rethrown only when CExceptionHandler.HandleException
        /// returns true.
        /// </summary>
        public void CloseNew(IFocusWrapper p_wrapper)
        {
            try
            {
                if (p_wrapper != null)
                {
                    try
                    {
                        p_wrapper.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a connected wrapper dedicated to the calling thread, opening or replacing it as
        /// needed. Throws CConnectionException when even a fresh connection fails.
        /// </summary>
        public IFocusWrapper GetFocasWrapperForThread()
        {
            IFocusWrapper res = null;

            lock (m_openWrapperLock)
            {
                // first remove the ones not alive
                m_dictWrappers.Where(x => !x.Key.IsAlive).ToList().ForEach(x =>
                {
                    if (m_dictWrappers.TryRemove(x.Key, out IFocusWrapper w))
                        CloseNew(w);
                });

                // new thread opening a wrapper
                if (!m_dictWrappers.ContainsKey(Thread.CurrentThread))
                {
                    try
                    {
                        // A failure here is swallowed. The caller then reaches the res == null
                        // branch, which calls OpenNew a second time within the same call before
                        // giving up.
                        m_dictWrappers[Thread.CurrentThread] = OpenNew();
                    }
                    catch (Exception)
                    {
                        // Remove so we at least try again to open a wrapper on next request
                        if (m_dictWrappers.TryRemove(Thread.CurrentThread, out IFocusWrapper w))
                            CloseNew(w);
                    }
                }

                // fetch the current wrapper if there is one attached for the thread
                if (m_dictWrappers.ContainsKey(Thread.CurrentThread))
                {
                    res = m_dictWrappers[Thread.CurrentThread];
                }

                // Check if the wrapper still works
                if (res != null)
                {
                    try
                    {
                        // GetCycling serves as a liveness probe. Only a CConnectionException or a
                        // message beginning "ERROR - Allocation" discards the wrapper; any other
                        // error keeps the cached wrapper in use.
                        res.GetCycling(true, null);
                    }
                    catch (Exception ex2)
                    {
                        // Response error
                        if (ex2 is CConnectionException || ex2.Message.StartsWith("ERROR - Allocation"))
                        {
                            CloseNew(res);
                            res = null;
                        }
                    }
                }

                // open new wrapper if the current cached wrapper is not working
                if (res == null)
                {
                    try
                    {
                        res = OpenNew();
                        // The replacement overwrites the thread's entry, so a discarded wrapper
                        // does not stay in the map.
                        m_dictWrappers[Thread.CurrentThread] = res;
                    }
                    catch (Exception ex)
                    {
                        // The connection failure from OpenNew is wrapped here with the original
                        // exception as inner exception.
                        throw new CConnectionException("Error connecting to the Fanuc control!", ex);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Creates a wrapper and connects it over Ethernet with the configured host, port and both
        /// timeouts. If ConnectEthernet returns false, the wrapper is returned without SetupDCI and
        /// without the warm-up read.
        /// </summary>
        public IFocusWrapper OpenNew()
        {
            try
            {
                CFocusWrapper oWrapper = new CFocusWrapper(m_sParentName);
                bool bConnectionResult = oWrapper.ConnectEthernet(m_sHost, m_ushPort, m_iTimeoutMilliseconds, m_iConnectionTimeout);
                if (bConnectionResult)
                {
                    oWrapper.SetupDCI();

                    // to sort out a problem where the first read returns wrong values.
                    CVPLCVariable tmp = new CVPLCVariable() { VariableName = FocasVariable.sys_info.ToString() };
                    // The value read into tmp is discarded; only the read itself matters here.
                    m_broker.GetValue(FocasVariable.sys_info, tmp, tmp.Parameters, oWrapper);
                }
                return oWrapper;
            }
            catch (Exception ex)
            {
                // The return value of HandleException is ignored; the method still throws a
                // CConnectionException whose message carries ex.Message.
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException("Could not connect to DCI socket: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a positions response holding, for each selectable path, the absolute and machine
        /// position of every axis. Failures are replaced by unknown-valued entries instead of being
        /// thrown.
        /// </summary>
        private ADCIMessage processPositionsForWrapper(PositionsRequest p_request, IFocusWrapper p_wrapper, string p_version)
        {
            List<PositionsPath> paths = new List<PositionsPath>();
            AxisPositionsFactory axisPositionsFactory = new AxisPositionsFactory(p_version);
            PositionDataFactory positionDataFactory = new PositionDataFactory(p_version);
            PositionsResponseFactory positionsResponseFactory = new PositionsResponseFactory(p_version);
            var positionsPathFactory = new PositionsPathFactory(p_version);

            var req = (p_request as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties);
            var response = positionsResponseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, req?.AssociatedId, req?.ClientId);
            // response.Paths refers to the same list object as paths, so the entries added further
            // down appear in the response.
            response.Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;

            // These placeholder objects are single instances that are reused for every failed axis
            // and path in this response.
            PositionData unknownPathData = positionDataFactory.Create();
            unknownPathData.Name = Constants.UNKNOWN_VALUE;
            unknownPathData.Unit = Constants.UNKNOWN_VALUE;
            unknownPathData.Value = Constants.UNKNOWN_VALUE;
            AxisPositions unknownAxisData = axisPositionsFactory.Create(Constants.UNKNOWN_VALUE, new List<PositionData> { unknownPathData });
            List<AxisPositions> unknownPath = new List<AxisPositions> { unknownAxisData };

            try
            {
                // GetPathNames gets a null subscription here, plus the wrapper and the request.
                foreach (var pathStr in GetPathNames(new List<object> { null, p_wrapper, p_request }))
                {
                    short pathShort = 0;
                    bool pathOk = false;
                    try
                    {
                        // A parse failure is thrown so it shares the catch with a failing SetPath;
                        // the log then shows pathShort, which is 0 if parsing failed.
                        if (!short.TryParse(pathStr, out pathShort)) { throw new ArgumentOutOfRangeException("path"); }
                        p_wrapper.SetPath(pathShort);
                        pathOk = true;
                    }
                    catch
                    {
                        DXLogger.Equipment(string.Format("Attempted to get positions for path \"{0}\". Could not set path to \"{1}\"", pathShort, pathShort), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    if (pathOk)
                    {
                        List<AxisPositions> axisdata = new List<AxisPositions>();
                        try
                        {
                            var axisNames = p_wrapper.GetAxisNames();
                            var focasAxisInfos = p_wrapper.ReadAxisInfo();
                            for (short axisIndex = 0; axisIndex < axisNames.Count; axisIndex++)
                            {
                                AxisPositions axisData;
                                try
                                {
                                    // Axis infos are indexed with the same index as the axis
                                    // names, so both reads must list the axes in the same order.
                                    FocasPosition focasAbsPos = focasAxisInfos[axisIndex].AbsolutePosition;
                                    FocasPosition focasMachPos = focasAxisInfos[axisIndex].MachinePosition;
                                    // Raw data is scaled by 10^Decimal: Data 123456 with Decimal 3
                                    // gives 123.456.
                                    decimal abs = focasAbsPos.Data / (decimal)Math.Pow(10.0, focasAbsPos.Decimal);
                                    decimal machine = focasMachPos.Data / (decimal)Math.Pow(10.0, focasMachPos.Decimal);
                                    axisData = axisPositionsFactory.Create();
                                    // The axis label is the Value of the axisIndex-th element of
                                    // axisNames; ToList is rebuilt on each pass through the loop.
                                    axisData.Axis = axisNames.ToList()[axisIndex].Value.ToString();
                                    axisData.PositionsData = new List<PositionData> {
                                        positionDataFactory.Create("Absolute" ,abs.ToString(), focasAbsPos.Unit.ToString()) ,
                                        positionDataFactory.Create("Machine", machine.ToString(), focasMachPos.Unit.ToString())
                                    };
                                }
                                catch (Exception ex)
                                {
                                    // A single failing axis, such as an index past the end of
                                    // focasAxisInfos, becomes the shared unknown axis while the
                                    // other axes are kept.
                                    axisData = unknownAxisData;
                                    DXLogger.Equipment(string.Format("Error returning axis positions for axis {0} for path \"{1}\": {2}.", axisIndex, pathShort, ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                }
                                axisdata.Add(axisData);
                            }
                        }
                        catch (Exception ex)
                        {
                            // If the axis names or infos cannot be read, the path holds only the
                            // single unknown axis.
                            axisdata = unknownPath;
                            DXLogger.Equipment(string.Format("Error returning axis positions for path \"{0}\": {1}.", pathShort, ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        }
                        paths.Add(positionsPathFactory.Create(axisdata, pathShort.ToString()));
                    }
                }
            }
            catch (Exception e)
            {
                // A failure outside the per-path handling adds one UNKNOWN_VALUE path; paths
                // already collected stay in the response.
                paths.Add(positionsPathFactory.Create(unknownPath, Constants.UNKNOWN_VALUE));
                DXLogger.Equipment("Error returning axis positions: " + e.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid); 
            }

            return response;
        }

        /// <summary>
        /// Builds a discrete-data placeholder. Every field whose stream is subscribed gets an empty
        /// or unknown value, and every other field gets null. p_subscription must not be null; a
        /// null StreamedDataSubscriptions leaves all fields null.
        /// </summary>
        private DiscreteData getEmptyDiscrete(DCIClientMachineSubscription p_subscription, string p_version)
        {
            DiscreteData res = new DiscreteDataFactory(p_version).Create();
            // List-shaped fields get the Empty* collections for the version, while scalar fields
            // get Constants.UNKNOWN_VALUE.
            res.ActiveAlarms = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ActiveAlarms) ? EmptyActiveAlarms(p_version) : null;
            res.AxisFeedRates = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedRates) ? EmptyAxisFeedrates(p_version) : null;
            res.AxisFeedType = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedType) ? Constants.UNKNOWN_VALUE : null;
            res.AxisPositions = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisPositions) ? EmptyAxisPositions(p_version) : null;
            res.BlockSkip = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.BlockSkip) ? Constants.UNKNOWN_VALUE : null;
            res.ControllerMode = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ControllerMode) ? Constants.UNKNOWN_VALUE : null;
            res.CoolantOnOff = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CoolantOnOff) ? Constants.UNKNOWN_VALUE : null;
            res.CycleStatus = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CycleStatus) ? Constants.UNKNOWN_VALUE : null;
            res.DryRun = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.DryRun) ? Constants.UNKNOWN_VALUE : null;
            res.EstopState = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.EstopState) ? Constants.UNKNOWN_VALUE : null;
            // FeedRateOverride is controlled by the FeedRateOverrides subscription.
            res.FeedRateOverride = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.FeedRateOverrides) ? Constants.UNKNOWN_VALUE : null;
            res.Line = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.Line) ? Constants.UNKNOWN_VALUE : null;
            res.LineNumber = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.LineNumber) ? Constants.UNKNOWN_VALUE : null;
            res.MainProgram = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.MainProgram) ? Constants.UNKNOWN_VALUE : null;
            res.OptionalStop = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.OptionalStop) ? Constants.UNKNOWN_VALUE : null;
            res.PathFeedRate = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.PathFeedRates) ? Constants.UNKNOWN_VALUE : null;
            res.ProgramName = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramName) ? Constants.UNKNOWN_VALUE : null;
            res.ProgramStop = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramStop) ? Constants.UNKNOWN_VALUE : null;
            res.RapidOverride = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RapidOverride) ? Constants.UNKNOWN_VALUE : null;
            res.RunningState = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RunningState) ? Constants.UNKNOWN_VALUE : null;
            res.SingleBlock = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SingleBlock) ? Constants.UNKNOWN_VALUE : null;
            // All four spindle fields are filled from EmptyList when their own stream is
            // subscribed.
            res.SpindleDirections = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleDirections) ? EmptyList : null;
            res.SpindleLoads = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleLoads) ? EmptyList : null;
            res.SpindleOverrides = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleOverrides) ? EmptyList : null;
            res.SpindleSpeeds = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleSpeeds) ? EmptyList : null;
            res.SubProgram = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SubProgram) ? Constants.UNKNOWN_VALUE : null;
            // ToolDiameterOffset and ToolLengthOffset (below) both depend on the single
            // ToolOffsets subscription.
            res.ToolDiameterOffset = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
            res.ToolId = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolId) ? Constants.UNKNOWN_VALUE : null;
            res.ToolLengthOffset = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
            res.WorkOffset = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.WorkOffsets) ? Constants.UNKNOWN_VALUE : null;
            return res;
        }

        /// <summary>
        /// Maps each name to Constants.UNKNOWN_VALUE. Null or empty input gives an empty
        /// dictionary, and a repeated name makes Add throw.
        /// </summary>
        private Dictionary<string, string> getEmptyVars(IEnumerable<string> p_vars)
        {
            Dictionary<string, string> dictResult = new Dictionary<string, string>();
            if ((p_vars != null) && (p_vars.Count() > 0))
            {
                foreach (var v in p_vars) { dictResult.Add(v, Constants.UNKNOWN_VALUE); }
            }
            return dictResult;
        }

        /// <summary>
        /// Returns "1" when the path's current program line is an optional stop and "0" otherwise.
        /// The lines are read from the broker for this one path when p_lines is null.
        /// </summary>
        private string getOptionalStopForPath(short p_shPath, Dictionary<short, string> p_lines, IFocusWrapper p_oWrapper)
        {
            if (p_lines == null) { p_lines = m_broker.ReadProgramFirstLineFromPaths(p_shPath, p_shPath, p_oWrapper); }
            // The line number of each line is extracted first so it can be removed from the text
            // in the next step.
            var lineNumbers = p_lines.ToDictionary(x => x.Key, x => m_broker.GetLineNumberFromCurrentBlock(x.Value));
            // After the line number is removed and the text trimmed, only exactly "M1" or "M01"
            // count. If the extracted number of "N120 M01" is "N120", the rest is "M01" and the
            // result is "1"; "M01 X5" gives "0".
            p_lines = p_lines.ToDictionary(x => x.Key, x => x.Value.Replace(lineNumbers[x.Key], "").Trim()).ToDictionary(x => x.Key, x => ((x.Value == "M1") || (x.Value == "M01")) ? "1" : "0");
            // Throws KeyNotFoundException when a supplied p_lines has no entry for p_shPath.
            return p_lines[p_shPath];

        }
    }
}
