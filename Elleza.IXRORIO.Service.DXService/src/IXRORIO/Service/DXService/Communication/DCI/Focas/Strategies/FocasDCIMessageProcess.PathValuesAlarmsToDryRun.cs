/*
 * Reads per-path state of a FOCAS-connected CNC: alarms, axis feed rates, path feed rate, axis
 * feed type, axis positions, block number, block skip, controller mode, coolant, cycle status and
 * dry run. Each result is a dictionary keyed by path. Most methods find the IFocusWrapper among
 * the caller's tool objects and, for each path string, parse it to a short and call SetPath
 * immediately before the read. A failure for one path gives that path a placeholder built from
 * UNKNOWN_VALUE and an equipment log entry. A failure outside the per-path loop replaces the whole
 * result with placeholders for every requested path. All log entries carry m_sParentName and
 * m_sParentGuid.
 */
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using static Elleza.DX.Common.Focas.CFocusWrapper;
using static Elleza.IXRORIO.Service.DXCommon.Constants;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        /// <summary>
        /// Returns the parsed active alarms for each requested path. The key is the path string
        /// exactly as the caller passed it. Path strings must be distinct, because Add rejects a
        /// repeated key.
        /// </summary>
        public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<String> p_lstPaths, string p_version)
        {
            Dictionary<string, List<Alarm>> lstReturn;
            try
            {
                // Takes the first tool that implements IFocusWrapper. If the list has none,
                // focusWrapper is null and the first SetPath inside the inner try throws, so each
                // path gets the per-path placeholder rather than the outer fallback.
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, List<Alarm>>();
                foreach (String sPath in p_lstPaths)
                {
                    List<Alarm> lstRetrieved;
                    try
                    {
                        // short.Parse turns "3" into 3. A string such as "abc" or "40000" throws a
                        // format or overflow exception, which the inner catch turns into a
                        // placeholder for that path only.
                        focusWrapper.SetPath(short.Parse(sPath));
                        string sActiveAlarmRecords = focusWrapper.GetAllActiveAlarms(false);
                        // An empty reply or NO_VALUE means no alarms and gives an empty list, not
                        // a placeholder. Any other text is split into Alarm objects by AlarmHelper
                        // for the requested protocol version.
                        lstRetrieved = !String.IsNullOrEmpty(sActiveAlarmRecords) && sActiveAlarmRecords != NO_VALUE ?
                            AlarmHelper.GetAlarmsFromRecords(sActiveAlarmRecords, p_version).ToList() :
                            new List<Alarm>();
                    }
                    catch (Exception ex)
                    {
                        // A per-path failure gives a single alarm built from UNKNOWN_VALUE twice.
                        // The outer fallback uses "UNAVAILABLE" instead, so a reader can tell one
                        // failed path apart from a failure of the whole call.
                        Alarm lstEmpty = new AlarmFactory(p_version).Create(UNKNOWN_VALUE, UNKNOWN_VALUE);
                        lstRetrieved = new List<Alarm>() { lstEmpty };
                        DXLogger.Equipment($"Error returning active alarm for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, lstRetrieved);
                }
            }
            catch (Exception ex)
            {
                // The factory is created inside this catch, so an exception thrown by its
                // constructor here leaves the method.
                AlarmFactory alarmFactory = new AlarmFactory(p_version);
                lstReturn = new Dictionary<string, List<Alarm>>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, new List<Alarm>() { alarmFactory.Create("UNAVAILABLE", UNKNOWN_VALUE) });
                }
                DXLogger.Equipment($"Error returning active alarms: {ex.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }

        /// <summary>
        /// Returns an axis feed-rate list for each requested path, keyed by the caller's path
        /// string.
        /// </summary>
        public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<AxisFeedrate>> lstReturn;
            AxisFeedrateFactory afFactory = new AxisFeedrateFactory(p_version);
            // The placeholder is built before the try so that both catch blocks can use it. A
            // factory exception at this point is not caught and leaves the method.
            AxisFeedrate afUnknown = afFactory.Create(UNKNOWN_VALUE, UNKNOWN_VALUE);
            // This single list instance is stored for every path that falls back. Any change made
            // to one entry's list shows up under all of those paths.
            List<AxisFeedrate> lstUnknownAf = new List<AxisFeedrate>() { afUnknown };
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, List<AxisFeedrate>>();
                foreach (String sPath in p_lstPaths)
                {
                    
                    List<AxisFeedrate> lstRetrieved;
                    try
                    {
                        // Each path receives a new empty list. No wrapper read or SetPath happens
                        // in this loop.
                        lstRetrieved = new List<AxisFeedrate>();
                    }
                    catch (Exception ex)
                    {
                        lstRetrieved = lstUnknownAf;
                        DXLogger.Equipment($"Error returning axis feed rates for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, lstRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, List<AxisFeedrate>>();
                foreach (String sPath in p_lstPaths)
                {                    
                    lstReturn.Add(sPath, lstUnknownAf);
                }
                DXLogger.Equipment($"Error returning axis feed rates: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }
        /// <summary>
        /// Returns the wrapper's path feed-rate text for each requested path. A path that fails
        /// parsing or reading maps to UNKNOWN_VALUE.
        /// </summary>
        public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    string sRetrieved;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        // The read follows SetPath, so the value belongs to the path that was just
                        // selected on the wrapper.
                        sRetrieved = focusWrapper.GetPathFeedRate();
                    }
                    catch (Exception ex)
                    {
                        sRetrieved = UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning path feed rate for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, sRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning path feed rate: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }
        /// <summary>
        /// Returns the axis feed type text per path. It follows the same set-then-read pattern and
        /// the same two fallback levels as the path feed rate.
        /// </summary>
        public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    string sRetrieved;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        sRetrieved = focusWrapper.GetAxisFeedType();
                    }
                    catch (Exception ex)
                    {
                        sRetrieved = UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning axis feed type for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, sRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning axis feed type: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }
        /// <summary>
        /// Unlike the other reads, this one sends every path in a single positions request and maps
        /// the response back by path. Indexer assignment is used instead of Add, so repeated keys
        /// overwrite each other rather than throw.
        /// </summary>
        public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<AxisPositions>> dictReturn = new Dictionary<string, List<AxisPositions>>();
            AxisPositionsFactory apFactory = new AxisPositionsFactory(p_version);
            PositionsRequestFactory prFactory = new PositionsRequestFactory(p_version);
            // The placeholder is an empty AxisPositions whose Axis is UNKNOWN_VALUE. It is built
            // outside the try, and this one list is shared by every path that falls back.
            AxisPositions apUnknown = apFactory.Create();
            apUnknown.Axis = UNKNOWN_VALUE;
            List<AxisPositions> lstAPs = new List<AxisPositions>() { apUnknown };
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                // The machine subscription supplies the ID and name for the request. If it is
                // missing, sub is null and sub.MachineID throws inside the inner try, so every
                // requested path gets the placeholder.
                DCIClientMachineSubscription sub = p_lstTools.FirstOrDefault(x => x is DCIClientMachineSubscription) as DCIClientMachineSubscription;
                try
                {
                    // The request carries the caller's full path list and empty strings for the
                    // last two arguments.
                    PositionsRequest request = prFactory.Create(sub.MachineID, sub.MachineName, p_lstPaths, "", "");
                    // The result is cast with as. A response of another type becomes null, and
                    // reading Paths then throws into the inner catch.
                    foreach (var posPath in (processPositionsForWrapper(request, focusWrapper, p_version) as PositionsResponse).Paths)
                    {
                        // Keys come from the response's Path values, not from p_lstPaths. A
                        // requested path that is missing from the response gets no entry, and an
                        // extra path in the response is kept.
                        dictReturn[posPath.Path] = posPath.AxisPositions.ToList();
                    }
                }
                catch (Exception ex)
                {
                    // Entries already filled from the response are overwritten for the requested
                    // paths. Entries under keys that were not requested stay as they are. One log
                    // line is written per requested path.
                    foreach (String sPath in p_lstPaths)
                    {
                        dictReturn[sPath] = lstAPs;
                        DXLogger.Equipment($"Error returning axis positions for path: \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                // The dictionary is rebuilt here, so any partial content from the inner block is
                // dropped before the placeholders are added.
                dictReturn = new Dictionary<string, List<AxisPositions>>();
                foreach (String sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, lstAPs);
                }
                DXLogger.Equipment($"Error returning axis feed type: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return dictReturn;
        }

        /// <summary>
        /// Returns the wrapper's block number text per path, with UNKNOWN_VALUE for any path that
        /// fails.
        /// </summary>
        public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    string sRetrieved;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        sRetrieved = focusWrapper.GetBlockNumber();
                    }
                    catch (Exception ex)
                    {
                        sRetrieved = UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning block number for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, sRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning block number: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }

        /// <summary>
        /// Returns the block skip text per path. Unlike most reads here, GetBlockSkip also receives
        /// the path number as an argument.
        /// </summary>
        public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    string sRetrieved;
                    // nPath is declared outside the try but is only used inside it, where it is
                    // set before both calls.
                    short nPath = 0;
                    try
                    {
                        nPath = short.Parse(sPath);
                        focusWrapper.SetPath(nPath);
                        sRetrieved = focusWrapper.GetBlockSkip(nPath);
                    }
                    catch (Exception ex)
                    {
                        sRetrieved = UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning block skip for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, sRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning block skip: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }

        /// <summary>
        /// Returns the controller mode per path, either from a status dictionary supplied among the
        /// tools or by reading the full status info for each path.
        /// </summary>
        public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<String> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;

                // The match is on the exact generic type Dictionary<Int16,
                // Dictionary<StatusInfoMembers, string>>. A dictionary with different type
                // arguments is not picked up, and the status is then read per path.
                Dictionary<Int16, Dictionary<StatusInfoMembers, string>> dicStatusInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<Int16, Dictionary<StatusInfoMembers, string>>) as Dictionary<Int16, Dictionary<StatusInfoMembers, string>>;
                if (dicStatusInfo == null)
                {
                    dicStatusInfo = new Dictionary<short, Dictionary<StatusInfoMembers, string>>();
                    foreach (String sPath in p_lstPaths)
                    {
                        Int16 nPath = 0;
                        Dictionary<StatusInfoMembers, string> statusInfo;
                        try
                        {
                            nPath = Int16.Parse(sPath);
                            focusWrapper.SetPath(nPath);
                            statusInfo = focusWrapper.GetStatusInfoValues();
                        }
                        catch (Exception ex)
                        {
                            // The fallback holds ControllerMode, because the projection below reads
                            // that key. Without it the lookup would throw and the outer catch
                            // would mark every path unknown.
                            statusInfo = new Dictionary<StatusInfoMembers, string>()
                            {
                                {StatusInfoMembers.ControllerMode, UNKNOWN_VALUE },
                                {StatusInfoMembers.EstopState, UNKNOWN_VALUE },
                                {StatusInfoMembers.RunState, UNKNOWN_VALUE },
                            };
                            DXLogger.Equipment($"Error returning controller mode for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        }
                        // If Int16.Parse fails, nPath is still 0, so that path's fallback is
                        // stored and reported under key "0". A second such path, or "1" together
                        // with "01", repeats a key, and Add then throws into the outer catch,
                        // which marks every path unknown.
                        dicStatusInfo.Add(nPath, statusInfo);
                    }
                }
                // Keys are rebuilt from the short path number, so a requested path "01" comes back
                // as key "1". When the caller supplies the status dictionary, its keys are used
                // and p_lstPaths is ignored. Only the ControllerMode entry is reported as the
                // controller mode.
                lstReturn = dicStatusInfo.ToDictionary(x => x.Key.ToString(), y => y.Value[StatusInfoMembers.ControllerMode]);
                
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning controller mode: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }
        /// <summary>
        /// Returns one value per path for coolant on/off, keyed by the caller's path string.
        /// </summary>
        public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<String> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    string sRetrieved;
                    try
                    {
                        focusWrapper.SetPath(Int16.Parse(sPath));
                        // The path is parsed and set but nothing is read. A valid path therefore
                        // maps to an empty string, and an unparsable one maps to UNKNOWN_VALUE.
                        sRetrieved = "";
                    }
                    catch (Exception ex)
                    {
                        sRetrieved = UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning coolant on/offs for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, sRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning coolant on/off: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }

        /// <summary>
        /// Returns the cycle status per path, reported as "0" whenever an optional stop or a stop
        /// is active.
        /// </summary>
        public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<String> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    string sRetrieved;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        string sCycle = focusWrapper.GetCycling(false, sPath);
                        // getOptionalStopForPath is passed null as its second argument together
                        // with the wrapper. Any reply other than "0" counts as an active optional
                        // stop.
                        bool bOptional = getOptionalStopForPath(short.Parse(sPath), null, focusWrapper) != "0";
                        bool bStop = focusWrapper.GetStopped(false, sPath, true) != "0";
                        // Both flags are already computed, so all three reads run on every call,
                        // and a throw from any of them sends the path to UNKNOWN_VALUE. For
                        // example, cycling "1" with optional stop "1" and stopped "0" gives "0",
                        // while cycling "1" with both flags "0" gives "1".
                        sRetrieved = (bOptional | bStop) ? "0" : sCycle;
                    }
                    catch (Exception ex)
                    {
                        sRetrieved = UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning cycle status for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, sRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning cycle status: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }

        /// <summary>
        /// Returns the dry-run text per path. As with block skip, the path number is passed both to
        /// SetPath and to the read.
        /// </summary>
        public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> lstReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    string sRetrieved;
                    short nPath = 0;
                    try
                    {
                        nPath = short.Parse(sPath);
                        focusWrapper.SetPath(nPath);
                        sRetrieved = focusWrapper.GetDryRun(nPath);
                    }
                    catch (Exception ex)
                    {
                        sRetrieved = UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning dry run for path \"{sPath}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    lstReturn.Add(sPath, sRetrieved);
                }
            }
            catch (Exception ex)
            {
                lstReturn = new Dictionary<string, string>();
                foreach (String sPath in p_lstPaths)
                {
                    lstReturn.Add(sPath, UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning dry run: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return lstReturn;
        }
    }
}
