/*
 * Answers per-path controller queries, each returning a map from path to a string value. Every
 * public method takes the first IFocusWrapper in p_lstTools and, for each path string, parses it
 * to a short, selects that path with SetPath and then reads one value. Because the wrapper holds
 * the selected path between calls, each read must follow its own SetPath. A dictionary already
 * placed in p_lstTools (status info, or short-keyed line text) is used in place of controller
 * reads, so several methods can share one batch of data. A failure on one path gives
 * Constants.UNKNOWN_VALUE for that path only, while a failure of the whole call gives
 * UNKNOWN_VALUE for every requested path; both cases are logged through DXLogger.Equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXCommon;
using static Elleza.DX.Common.Focas.CFocusWrapper;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        /// <summary>
        /// Returns each path's EstopState member from a per-path status info dictionary. That
        /// dictionary is either taken from p_lstTools or built here by reading each path, and only
        /// the final projection picks EstopState out of it.
        /// </summary>
        public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                // When a status info dictionary is supplied, the wrapper is never used, so a null
                // wrapper does no harm in that case.
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                // With a supplied dictionary, p_lstPaths is not consulted at all in the try block.
                // The result then holds exactly that dictionary's keys, whichever paths were
                // requested.
                if (!(p_lstTools.FirstOrDefault(x => x is Dictionary<short, Dictionary<StatusInfoMembers, string>>) is Dictionary<short, Dictionary<StatusInfoMembers, string>> dicStatusInfo))
                {
                    dicStatusInfo = new Dictionary<short, Dictionary<StatusInfoMembers, string>>();
                    foreach (string sPath in p_lstPaths)
                    {
                        // Starting at 0 means a path that fails to parse is stored under key 0. A
                        // second failing path, or a repeated path string, makes the Add below
                        // throw ArgumentException, which sends the whole call to the outer catch.
                        short key = 0;
                        Dictionary<StatusInfoMembers, string> value;
                        try
                        {
                            key = short.Parse(sPath);
                            // SetPath comes first so that the status read targets this path rather
                            // than whichever path was selected last.
                            focusWrapper.SetPath(short.Parse(sPath));
                            value = focusWrapper.GetStatusInfoValues();
                        }
                        catch (Exception ex)
                        {
                            // All three members are filled, not only EstopState. The projection
                            // after the loop can then index EstopState without throwing, and the
                            // entry has the same shape as the one built in
                            // GetRunningStatesForPaths.
                            value = new Dictionary<StatusInfoMembers, string>
                            {
                                {
                                    StatusInfoMembers.ControllerMode,
                                    Constants.UNKNOWN_VALUE
                                },
                                {
                                    StatusInfoMembers.EstopState,
                                    Constants.UNKNOWN_VALUE
                                },
                                {
                                    StatusInfoMembers.RunState,
                                    Constants.UNKNOWN_VALUE
                                }
                            };
                            DXLogger.Equipment("Error returning estop state for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                        }
                        // The Add sits after the try/catch, so every path gets an entry, holding
                        // either real status values or the unknown set.
                        dicStatusInfo.Add(key, value);
                    }
                }
                // Keys come from short.ToString, so a path given as "01" comes back as "1" and may
                // not match the caller's key. If any entry has no EstopState, the indexer
                // throws and the whole result becomes unknown.
                dictReturn = dicStatusInfo.ToDictionary(x => x.Key.ToString(), y => y.Value[StatusInfoMembers.EstopState]);
            }
            catch (Exception ex)
            {
                // Here the keys are the caller's path strings exactly as given, unlike the try
                // block, whose keys come from parsed shorts.
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    // A repeated path string makes this Add throw as well, and that exception
                    // leaves the method, because nothing catches it here.
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning estop state: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Reads the feedrate override for each requested path. The result keys are the caller's
        /// own strings, so "01" stays "01", unlike the keys built from shorts in the status-based
        /// methods.
        /// </summary>
        public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                // If no wrapper is present, focusWrapper is null. Each per-path call then throws
                // NullReferenceException inside the inner try, so every path is logged and
                // reported as unknown one by one, rather than through the outer catch.
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    string value;
                    try
                    {
                        // The path is passed twice: once parsed, for SetPath, and once as the raw
                        // string to GetFeedrateOverride.
                        focusWrapper.SetPath(short.Parse(sPath));
                        value = focusWrapper.GetFeedrateOverride(sPath);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning feedrate override for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    // A repeated path string throws here, outside the inner try. The outer catch
                    // then rebuilds the result, and the same duplicate throws again from there.
                    dictReturn.Add(sPath, value);
                }
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning feedrate override: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Returns the first program line for a contiguous range of path numbers rather than per
        /// requested path. For paths "2" and "5", the broker is asked for paths 2 through 5. A
        /// Dictionary&lt;short, string&gt; in p_lstTools replaces the broker read entirely.
        /// </summary>
        public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            // Min and Max run inside the try and compare the path numbers, not the text. An empty
            // or non-numeric path list leaves the range empty and is handled by the catch below.
            short minPath = 0;
            short maxPath = -1;
            try
            {
                // short.Parse throws on an empty or non-numeric entry, and Min throws on an empty
                // list. Either way, control jumps to the catch before minPath or maxPath changes.
                minPath = p_lstPaths.Min(x => short.Parse(x));
                maxPath = p_lstPaths.Max(x => short.Parse(x));
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                // The same Dictionary<short, string> type is also looked up by
                // GetLineNumbersForPaths and GetOptionalStopsForPaths, so one supplied dictionary
                // feeds all three methods.
                Dictionary<short, string> lineInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<short, string>) as Dictionary<short, string>;
                if (lineInfo == null)
                {
                    // focusWrapper may be null here if p_lstTools held no wrapper. It is passed to
                    // the broker as it stands.
                    lineInfo = m_broker.ReadProgramFirstLineFromPaths(minPath, maxPath, focusWrapper);
                }
                // The keys are the broker's (or supplied dictionary's) path numbers as text, so
                // the result can contain paths the caller did not list.
                dictReturn = lineInfo.ToDictionary(x => x.Key.ToString(), y => y.Value);
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                // This fallback fills every number from minPath to maxPath, not only the requested paths.
                // For paths "1" and "3" it also adds path 2, and if minPath is greater than maxPath it
                // adds nothing.
                for (short nPath = minPath; nPath <= maxPath; nPath++)
                {
                    dictReturn.Add(nPath.ToString(), Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning lines: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Returns a line number for each path. The raw current block text comes either from a
        /// supplied Dictionary&lt;short, string&gt; or from ReadLinesFromNC per path. Each text
        /// value is then turned into a line number by m_broker.GetLineNumberFromCurrentBlock.
        /// </summary>
        public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                if (!(p_lstTools.FirstOrDefault(x => x is Dictionary<short, string>) is Dictionary<short, string> lineInfo))
                {
                    lineInfo = new Dictionary<short, string>();
                    foreach (string sPath in p_lstPaths)
                    {
                        string value;
                        // As in GetEstopStatesForPaths, an unparsable path lands on key 0, and a
                        // second one makes the Add throw into the outer catch.
                        short key = 0;
                        try
                        {
                            key = short.Parse(sPath);
                            focusWrapper.SetPath(short.Parse(sPath));
                            // This stores the block text itself, not a number. The conversion to a
                            // line number happens only in the projection after the loop.
                            value = focusWrapper.ReadLinesFromNC();
                        }
                        catch (Exception ex)
                        {
                            // This UNKNOWN_VALUE is later passed through
                            // GetLineNumberFromCurrentBlock like any other text, so its final form
                            // depends on that method.
                            value = Constants.UNKNOWN_VALUE;
                            DXLogger.Equipment("Error returning line number for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                        }
                        lineInfo.Add(key, value);
                    }
                }
                // If GetLineNumberFromCurrentBlock throws for any single entry, the projection
                // fails as a whole, and every requested path is reported as unknown by the catch.
                dictReturn = (from x in lineInfo
                              select new KeyValuePair<short, string>(x.Key, m_broker.GetLineNumberFromCurrentBlock(x.Value))).ToDictionary(x => x.Key.ToString(), x => x.Value);
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning line number: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Reads each path's main program through GetProgramNumber and keeps the caller's path
        /// strings as keys.
        /// </summary>
        public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    string value;
                    try
                    {
                        // Selecting the path first makes GetProgramNumber read this path's
                        // program.
                        focusWrapper.SetPath(short.Parse(sPath));
                        // p_bActive is false even though this returns the main programs for the
                        // paths; only the returned string is kept.
                        value = focusWrapper.GetProgramNumber(false, out var _, true);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning main program for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    dictReturn.Add(sPath, value);
                }
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning main program: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Reads each path's optional stop value through getOptionalStopForPath. Unlike the other
        /// per-path methods, this one makes no SetPath call itself and passes the path number to
        /// the helper instead.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    string value;
                    try
                    {
                        // The lookup is repeated on every pass, but p_lstTools does not change
                        // inside the loop, so each path sees the same dictionary or the same null.
                        // A null is handed on to the helper as it stands.
                        Dictionary<short, string> lineInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<short, string>) as Dictionary<short, string>;
                        // short.Parse failures and helper failures are both caught below, so a bad
                        // path costs only its own entry.
                        value = getOptionalStopForPath(short.Parse(sPath), lineInfo, focusWrapper);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning optional stops for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    dictReturn.Add(sPath, value);
                }
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning optional stop: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Reads, for each path, whether the optional stop button is engaged. The caller's path
        /// string goes to the wrapper along with false.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    string value;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        value = focusWrapper.GetOptionalStopButtonEngaged(false, sPath);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning optional stop button engaged for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    dictReturn.Add(sPath, value);
                }
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning optional stop button engaged: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Maps the raw optional stop values to text: only the exact string "1" becomes "Stopped",
        /// and anything else, UNKNOWN_VALUE included, becomes "Not Stopped". For example, {"1":
        /// "1", "2": UNKNOWN_VALUE} gives {"1": "Stopped", "2": "Not Stopped"}. Errors are already
        /// caught inside GetOptionalStopsForPaths, so this projection receives one entry per
        /// requested path or, if the fallback there throws, none at all.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return GetOptionalStopsForPaths(p_lstTools, p_lstPaths, p_version).ToDictionary(x => x.Key, x => (x.Value == "1") ? "Stopped" : "Not Stopped");
        }

        /// <summary>
        /// Reads the rapid override for each path, with the same per-path and whole-call fallbacks
        /// as GetFeedrateOverridesForPaths.
        /// </summary>
        public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    string value;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        value = focusWrapper.GetRapidOverride(sPath);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning rapid override for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    dictReturn.Add(sPath, value);
                }
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning rapid override: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Returns a display name for each path: the program file name when there is one, otherwise
        /// the program number.
        /// </summary>
        public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    string value;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        // A null or empty name is not treated as an error. It leads to the program
                        // number fallback below, and only an exception produces UNKNOWN_VALUE.
                        value = focusWrapper.GetProgramFileName(true);
                        // If there is no file name, the program number is used instead, and that
                        // is read again with the leading O stripped.
                        if (string.IsNullOrEmpty(value))
                        {
                            // p_bActive is false here, the same as in GetMainProgramsForPaths,
                            // and the out value is discarded.
                            value = focusWrapper.GetProgramNumber(false, out var _, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning program names for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    dictReturn.Add(sPath, value);
                }
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning program name: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Reads each path's program stop value through GetStopped, passing the caller's path
        /// string together with false and true.
        /// </summary>
        public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    string value;
                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        // Whatever string GetStopped returns is stored unchanged. Only an
                        // exception turns it into UNKNOWN_VALUE.
                        value = focusWrapper.GetStopped(false, sPath, true);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning program stops for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    dictReturn.Add(sPath, value);
                }
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning program stop: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }

        /// <summary>
        /// Mirrors GetEstopStatesForPaths but projects the RunState member. A supplied status info
        /// dictionary is shared between the two methods, so one status read per path can serve
        /// both.
        /// </summary>
        public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> dictReturn;
            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                Dictionary<short, Dictionary<StatusInfoMembers, string>> dicStatusInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<short, Dictionary<StatusInfoMembers, string>>) as Dictionary<short, Dictionary<StatusInfoMembers, string>>;
                dictReturn = new Dictionary<string, string>();
                if (dicStatusInfo == null)
                {
                    dicStatusInfo = new Dictionary<short, Dictionary<StatusInfoMembers, string>>();
                    foreach (string sPath in p_lstPaths)
                    {
                        short key = 0;
                        Dictionary<StatusInfoMembers, string> value;
                        try
                        {
                            // key stays 0 when the parse throws, so an unparsable path is stored
                            // under key 0. A second one, or a repeated path, makes the Add throw
                            // into the outer catch.
                            key = short.Parse(sPath);
                            focusWrapper.SetPath(short.Parse(sPath));
                            value = focusWrapper.GetStatusInfoValues();
                        }
                        catch (Exception ex)
                        {
                            // The fallback sets RunState along with the other two members, so the
                            // projection below still finds a value for a path whose read failed.
                            value = new Dictionary<StatusInfoMembers, string>
                            {
                                {
                                    StatusInfoMembers.ControllerMode,
                                    Constants.UNKNOWN_VALUE
                                },
                                {
                                    StatusInfoMembers.EstopState,
                                    Constants.UNKNOWN_VALUE
                                },
                                {
                                    StatusInfoMembers.RunState,
                                    Constants.UNKNOWN_VALUE
                                }
                            };
                            DXLogger.Equipment("Error returning running state for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                        }
                        dicStatusInfo.Add(key, value);
                    }
                }
                // A supplied status info dictionary whose entries lack RunState makes this indexer
                // throw. Every requested path is then reported as unknown by the catch.
                dictReturn = dicStatusInfo.ToDictionary(x => x.Key.ToString(), y => y.Value[StatusInfoMembers.RunState]);
            }
            catch (Exception ex)
            {
                dictReturn = new Dictionary<string, string>();
                foreach (string sPath in p_lstPaths)
                {
                    dictReturn.Add(sPath, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning running state: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return dictReturn;
        }
    }
}
