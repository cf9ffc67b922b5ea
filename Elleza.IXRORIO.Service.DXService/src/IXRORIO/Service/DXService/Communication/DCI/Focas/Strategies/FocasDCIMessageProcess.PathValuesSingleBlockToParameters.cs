/*
 * Reads values for each path from a machine controller through an IFocusWrapper and returns them
 * as dictionaries keyed by path. Each list-based method takes the wrapper from the supplied object
 * list. For every path it parses the path string to a short, selects that path with SetPath and
 * only then reads, because most reads take no path argument and depend on the path last selected
 * on the shared wrapper. A failure on one path stores DXCommon.Constants.UNKNOWN_VALUE for that
 * path and logs it, while a failure outside the loop rebuilds the whole result with that value for
 * every requested path. The two subscription methods instead get the wrapper for the current
 * thread, fall back to GetPathNames when no paths are given, and return a nested dictionary of
 * path to name to value.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        /// <summary>
        /// Returns the single block value for each path, keyed by the path string exactly as given.
        /// For paths "1" and "2" where path 2 fails to parse or read, the result is {"1":
        /// GetSingleBlock(1), "2": UNKNOWN_VALUE}, with one log entry naming path 2. An empty path
        /// list yields an empty dictionary.
        /// </summary>
        public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> retValue;

            try
            {
                // The first element that implements IFocusWrapper is used. If there is none, the
                // cast yields null, every SetPath call below throws, and each path ends up as
                // UNKNOWN_VALUE through the inner catch. A null p_lstTools makes FirstOrDefault
                // throw, which lands in the outer catch instead.
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, string>();

                # region "single blocks for paths"

                foreach (string sPath in p_lstPaths)
                {
                    short shPath = 0;
                    string sSingleBlock;

                    try
                    {
                        // short.Parse throws FormatException for text such as "A" and
                        // OverflowException for "40000". Both are caught below and only affect
                        // this path.
                        shPath = short.Parse(sPath);
                        // The path is selected before the read so that the wrapper is switched to
                        // this path when GetSingleBlock runs.
                        focusWrapper.SetPath(shPath);
                        sSingleBlock = focusWrapper.GetSingleBlock(shPath);
                    }
                    catch (Exception ex)
                    {
                        // This per-path catch keeps the loop going, so one bad path never empties
                        // the answer for the others.
                        sSingleBlock = DXCommon.Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning single block for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    // Dictionary.Add throws on a repeated key, so a path listed twice leaves this
                    // try block for the outer catch.
                    retValue.Add(sPath, sSingleBlock);
                }

                # endregion
            }
            catch (Exception ex)
            {
                // A new dictionary is built rather than patching the partial one. Values already
                // read are discarded, and every requested path reports UNKNOWN_VALUE.
                retValue = new Dictionary<string, string>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, DXCommon.Constants.UNKNOWN_VALUE);
                // This log entry covers the whole request once, whereas the inner catch logs per
                // path with the path named in the message.
                DXLogger.Equipment("Error returning single block: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Returns the list of spindle direction strings that GetSpindleDirections gives for each
        /// path. Unlike the single-block result, keys are the parsed path number turned back into
        /// text, so "01" is stored as "1". When parsing fails, shPath keeps its initial 0 and the
        /// key becomes "0".
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, List<string>>();

                # region "spindle directions for paths"

                foreach (string sPath in p_lstPaths)
                {
                    short shPath = 0;
                    List<string> lstSpindleDirections;

                    try
                    {
                        shPath = short.Parse(sPath);
                        focusWrapper.SetPath(shPath);
                        lstSpindleDirections = focusWrapper.GetSpindleDirections(shPath);
                    }
                    catch (Exception ex)
                    {
                        // A failed path gets a one-element list holding only UNKNOWN_VALUE.
                        lstSpindleDirections = new List<string>() { DXCommon.Constants.UNKNOWN_VALUE };
                        DXLogger.Equipment("Error returning spindle directions for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    // This is keyed by shPath.ToString() rather than sPath, while the outer error
                    // branch keys by sPath. The two branches can therefore use different key text
                    // for the same input.
                    retValue.Add(shPath.ToString(), lstSpindleDirections);
                }

                # endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, List<string>>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, new List<string>() { DXCommon.Constants.UNKNOWN_VALUE });
                DXLogger.Equipment("Error returning spindle directions: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Returns the load meter reading of every spindle on each path. The spindle count comes
        /// from ReadNumberOfSpindles for that path, and spindles are numbered from 1. With a count
        /// of 3, the list holds GetSpindleLoadMeter(1), (2) and (3) in that order. A count of 0
        /// leaves an empty list with no UNKNOWN_VALUE in it.
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, List<string>>();

                #region "spindle loads for paths"

                foreach (string sPath in p_lstPaths)
                {
                    short shPath = 0;
                    // The list is created before the try so the loop can append one reading per
                    // spindle. The catch replaces it outright, so readings gathered before a
                    // failing spindle are dropped rather than mixed with UNKNOWN_VALUE.
                    List<string> lstSpindleLoads = new List<string>();

                    try
                    {
                        shPath = short.Parse(sPath);
                        focusWrapper.SetPath(shPath);

                        // The count is read after SetPath, so it belongs to the path just
                        // selected. GetSpindleLoadMeter itself takes only the spindle number.
                        short numberOfSpindles = focusWrapper.ReadNumberOfSpindles(shPath);
                        for (short spindle = 1; spindle <= numberOfSpindles; spindle++)
                            lstSpindleLoads.Add(focusWrapper.GetSpindleLoadMeter(spindle));
                    }
                    catch (Exception ex)
                    {
                        lstSpindleLoads = new List<string>() { DXCommon.Constants.UNKNOWN_VALUE };
                        DXLogger.Equipment("Error returning spindle loads for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(shPath.ToString(), lstSpindleLoads);
                }

                #endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, List<string>>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, new List<string>() { DXCommon.Constants.UNKNOWN_VALUE });
                DXLogger.Equipment("Error returning spindle loads: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Has the same shape as GetSpindleLoadsForPaths, but each entry comes from
        /// GetSpindleLoadMeterPercent. Spindles run from 1 to the count, so a path with two
        /// spindles yields two strings in spindle order, keyed by the reparsed path number.
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, List<string>>();

                #region "spindle load meter percents for paths"

                foreach (string sPath in p_lstPaths)
                {
                    short shPath = 0;
                    List<string> lstSpindleLoadPercents = new List<string>();

                    try
                    {
                        shPath = short.Parse(sPath);
                        focusWrapper.SetPath(shPath);

                        short numberOfSpindles = focusWrapper.ReadNumberOfSpindles(shPath);
                        for (short spindle = 1; spindle <= numberOfSpindles; spindle++)
                            lstSpindleLoadPercents.Add(focusWrapper.GetSpindleLoadMeterPercent(spindle));
                    }
                    catch (Exception ex)
                    {
                        // An exception from any one spindle replaces the whole path's list with a
                        // single UNKNOWN_VALUE entry, so the list length no longer equals the
                        // spindle count.
                        lstSpindleLoadPercents = new List<string>() { DXCommon.Constants.UNKNOWN_VALUE };
                        DXLogger.Equipment("Error returning spindle load meter percents for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(shPath.ToString(), lstSpindleLoadPercents);
                }

                #endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, List<string>>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, new List<string>() { DXCommon.Constants.UNKNOWN_VALUE });
                DXLogger.Equipment("Error returning spindle load meter percents: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Returns the override value of each spindle per path. Here the spindle index runs from 0
        /// to the count minus 1: with a count of 2, the calls are GetSpindleOverride(0) and
        /// GetSpindleOverride(1). Keys are sPath as given, not the reparsed number.
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, List<string>>();

                #region "spindle overrides for paths"

                foreach (string sPath in p_lstPaths)
                {
                    short shPath = 0;
                    List<string> lstSpindleOverrides = new List<string>();

                    try
                    {
                        shPath = short.Parse(sPath);
                        focusWrapper.SetPath(shPath);

                        short numberOfSpindles = focusWrapper.ReadNumberOfSpindles(shPath);
                        for (short spindle = 0; spindle < numberOfSpindles; spindle++)
                            lstSpindleOverrides.Add(focusWrapper.GetSpindleOverride(spindle));
                    }
                    catch (Exception ex)
                    {
                        lstSpindleOverrides = new List<string>() { DXCommon.Constants.UNKNOWN_VALUE };
                        DXLogger.Equipment("Error returning spindle overrides for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    // This is keyed by the original string, so "01" stays "01" here, while the
                    // speed and load methods would store it as "1".
                    retValue.Add(sPath, lstSpindleOverrides);
                }

                #endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, List<string>>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, new List<string>() { DXCommon.Constants.UNKNOWN_VALUE });
                DXLogger.Equipment("Error returning spindle overrides: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Returns the speed of each spindle per path, reading spindles 1 through the count from
        /// ReadNumberOfSpindles. Failures and keys follow the same rules as the load methods.
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, List<string>>();

                #region "spindle speeds for paths"

                foreach (string sPath in p_lstPaths)
                {
                    short shPath = 0;
                    List<string> lstSpindleSpeeds = new List<string>();

                    try
                    {
                        shPath = short.Parse(sPath);
                        focusWrapper.SetPath(shPath);

                        // A zero or negative count skips the loop and leaves the path with an
                        // empty list.
                        short numberOfSpindles = focusWrapper.ReadNumberOfSpindles(shPath);
                        for (short spindle = 1; spindle <= numberOfSpindles; spindle++)
                            lstSpindleSpeeds.Add(focusWrapper.GetSpindleSpeed(spindle));
                    }
                    catch (Exception ex)
                    {
                        lstSpindleSpeeds = new List<string>() { DXCommon.Constants.UNKNOWN_VALUE };
                        DXLogger.Equipment("Error returning spindle speeds for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(shPath.ToString(), lstSpindleSpeeds);
                }

                #endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, List<string>>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, new List<string>() { DXCommon.Constants.UNKNOWN_VALUE });
                DXLogger.Equipment("Error returning spindle speeds: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Returns the sub program reported for each path, keyed by the given path string.
        /// GetProgramNumber is called with both flags set to true, and its block name out value is
        /// not used here.
        /// </summary>
        public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, string>();

                # region "sub programs for paths"

                foreach (string sPath in p_lstPaths)
                {
                    string sSubProgram;

                    try
                    {
                        // Because parsing is inline, a bad path string throws before SetPath is
                        // reached. The wrapper stays on the previously selected path, and this
                        // path reports UNKNOWN_VALUE.
                        focusWrapper.SetPath(short.Parse(sPath));
                        sSubProgram = focusWrapper.GetProgramNumber(true, out string sBlockName, true);
                    }
                    catch (Exception ex)
                    {
                        sSubProgram = DXCommon.Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning sub program for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(sPath, sSubProgram);
                }

                # endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, string>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, DXCommon.Constants.UNKNOWN_VALUE);
                DXLogger.Equipment("Error returning sub program: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Returns the active tool for each path, keyed by the given path string.
        /// </summary>
        public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, string>();

                # region "tool ids for paths"

                foreach (string sPath in p_lstPaths)
                {
                    string sToolId;

                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        // GetActiveTool takes no path, so its value belongs to whatever path
                        // SetPath selected just before. Swapping these two calls would report the
                        // tool of the previous path.
                        sToolId = focusWrapper.GetActiveTool();
                    }
                    catch (Exception ex)
                    {
                        sToolId = DXCommon.Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning tool id for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(sPath, sToolId);
                }

                # endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, string>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, DXCommon.Constants.UNKNOWN_VALUE);
                DXLogger.Equipment("Error returning tool id: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        
        /// <summary>
        /// Returns, for each path, the number of the active tool diameter offset as text, or
        /// UNKNOWN_VALUE when selecting the path or reading the number throws.
        /// </summary>
        public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                Dictionary<string, string> prevOffsets = p_lstTools.FirstOrDefault(x => x is Dictionary<string, string>) as Dictionary<string, string>;

                retValue = new Dictionary<string, string>();

                # region "tool diameter offsets for paths"

                foreach (string sPath in p_lstPaths)
                {
                    string sNumber;

                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        // ToString turns the returned number into the text stored in the result.
                        // If the read throws, sNumber is never assigned here and the catch
                        // supplies UNKNOWN_VALUE.
                        sNumber = focusWrapper.GetActiveToolDiameterOffsetNumber().ToString();

                        // The previous value stays null when the dictionary is missing or the
                        // path has no earlier entry.
                        string prevValue = prevOffsets != null && prevOffsets.TryGetValue(sPath, out string sPrev) ? sPrev : null;
                    }
                    catch (Exception ex)
                    {
                        sNumber = DXCommon.Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning tool diameter offset for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(sPath, sNumber);
                }

                # endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, string>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, DXCommon.Constants.UNKNOWN_VALUE);
                DXLogger.Equipment("Error returning tool diameter offset: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Works like the diameter method but reads the active tool length offset number, so each
        /// path gets that number as text or UNKNOWN_VALUE.
        /// </summary>
        public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                Dictionary<string, string> prevOffsets = p_lstTools.FirstOrDefault(x => x is Dictionary<string, string>) as Dictionary<string, string>;

                retValue = new Dictionary<string, string>();

                # region "tool length offsets for paths"

                foreach (string sPath in p_lstPaths)
                {
                    string sNumber;

                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        sNumber = focusWrapper.GetActiveToolLengthOffsetNumber().ToString();

                        // The previous value stays null when the dictionary is missing or the
                        // path has no earlier entry.
                        string prevValue = prevOffsets != null && prevOffsets.TryGetValue(sPath, out string sPrev) ? sPrev : null;
                    }
                    catch (Exception ex)
                    {
                        sNumber = DXCommon.Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning tool length offset for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(sPath, sNumber);
                }

                # endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, string>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, DXCommon.Constants.UNKNOWN_VALUE);
                DXLogger.Equipment("Error returning tool length offset: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        /// <summary>
        /// Returns the name of the active work offset for each path, as reported by
        /// GetActiveWorkOffsetName after the path is selected.
        /// </summary>
        public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> retValue;

            try
            {
                IFocusWrapper focusWrapper = p_lstTools.FirstOrDefault(x => x is IFocusWrapper) as IFocusWrapper;
                retValue = new Dictionary<string, string>();

                # region "work offsets for paths"

                foreach (string sPath in p_lstPaths)
                {
                    string sWorkOffset;

                    try
                    {
                        focusWrapper.SetPath(short.Parse(sPath));
                        sWorkOffset = focusWrapper.GetActiveWorkOffsetName();
                    }
                    catch (Exception ex)
                    {
                        sWorkOffset = DXCommon.Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning work offset for path \"" + sPath + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    retValue.Add(sPath, sWorkOffset);
                }

                # endregion
            }
            catch (Exception ex)
            {
                retValue = new Dictionary<string, string>();

                # region "error processing"

                foreach (string sPath in p_lstPaths)
                    retValue.Add(sPath, DXCommon.Constants.UNKNOWN_VALUE);
                DXLogger.Equipment("Error returning work offset: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                # endregion
            }

            return retValue;
        }
        
        /// <summary>
        /// Reads every subscribed macro variable on each path and returns a map of path to variable
        /// name to value. A null subscription or a null MacroVariables list returns an empty
        /// dictionary at once, without touching the controller. Paths whose SetPath fails are left
        /// out of the result entirely instead of being filled with UNKNOWN_VALUE.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> retValue = new Dictionary<string, Dictionary<string, string>>();
            if (p_subscription?.MacroVariables == null)
                return retValue;

            try
            {
                // The wrapper comes from GetFocasWrapperForThread rather than from a tool list, so
                // the caller does not pass one in.
                IFocusWrapper focusWrapper = GetFocasWrapperForThread();

                // When no paths are requested, the path list comes from GetPathNames using the
                // subscription and the wrapper, and the loop below walks that list instead.
                if (p_paths == null || !p_paths.Any())
                    p_paths = GetPathNames(new List<object>() { p_subscription, focusWrapper });

                foreach (string path in p_paths)
                {
                    bool pathSetSuccess = false;

                    try
                    {
                        // A path that cannot be parsed or selected is only logged. pathSetSuccess
                        // stays false, and the loop moves on to the next path.
                        focusWrapper.SetPath(short.Parse(path));
                        pathSetSuccess = true;
                    }
                    catch
                    {
                        DXLogger.Equipment("Attempted to get subscribed macro variables for path \"" + path + "\". Could not set path to \"" + path + "\"", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    // only process macro variables which are found on the selected path
                    if (pathSetSuccess)
                    {
                        Dictionary<string, string> macros = new Dictionary<string, string>();

                        #region "macro variables"

                        if (p_subscription.MacroVariables != null)
                        {
                            foreach (string macro in p_subscription.MacroVariables)
                            {
                                string macroValue;

                                try
                                {
                                    // Names must parse as integers. "abc" fails here with a
                                    // FormatException, which the catch below turns into
                                    // UNKNOWN_VALUE for that name only.
                                    if (!int.TryParse(macro, out int macroNumber))
                                        throw new FormatException("Invalid Macro Variable name \"" + macro + "\"! Must be a number.");
                                    // A number is accepted when either range check passes. A
                                    // number outside both throws ArgumentOutOfRangeException,
                                    // whose message lists both ranges from the MACRO_LOCAL and
                                    // MACRO_COMMON limits, and the catch stores it as
                                    // UNKNOWN_VALUE.
                                    if (!isValidMacroLocalVariable(macroNumber) && !isValidMacroCommonVariable(macroNumber))
                                        throw new ArgumentOutOfRangeException(macro, String.Format("Invalid Macro Variable name \"{0}\"! Valid ranges {1}-{2} or {3}-{4}.", new object[] { macro, MACRO_LOCAL_MIN, MACRO_LOCAL_MAX, MACRO_COMMON_MIN, MACRO_COMMON_MAX }));

                                    // The macro is read after SetPath, so its value comes from the
                                    // path selected for this iteration.
                                    macroValue = focusWrapper.GetMacro(macroNumber);
                                }
                                catch (Exception ex)
                                {
                                    macroValue = DXCommon.Constants.UNKNOWN_VALUE;
                                    // The message is wrapped in a new Exception and passed to the
                                    // logger's exception form, unlike the plain string messages
                                    // used elsewhere in this file.
                                    DXLogger.Equipment(new Exception("ERROR: Macro Variable \"" + macro + "\": " + ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                }

                                // This is keyed by the macro name as subscribed, so "100" and
                                // "0100" would be separate entries even though both parse to 100.
                                macros.Add(macro, macroValue);
                            }
                        }

                        #endregion

                        // Only paths that were selected successfully reach this line, so the
                        // result can hold fewer paths than were requested.
                        retValue.Add(path, macros);
                    }
                }
            }
            catch (Exception ex)
            {
                // ensure there's at least one entry in the list
                if (p_paths == null)
                    p_paths = new List<string>();
                // A null list has already become empty here. It then gets one UNKNOWN_VALUE key,
                // so the getEmptyVars output still appears under some path.
                if (p_paths.Count == 0)
                    p_paths.Add(DXCommon.Constants.UNKNOWN_VALUE);

                // In this branch each path gets the result of getEmptyVars for the subscribed
                // names, rather than values read from the controller.
                foreach (string path in p_paths)
                    retValue.Add(path, getEmptyVars(p_subscription?.MacroVariables));
                DXLogger.Equipment("Error returning subscribed macro variables: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return retValue;
        }
        /// <summary>
        /// Reads every subscribed parameter on each path and returns a map of path to parameter
        /// name to value, using the same path selection and error rules as
        /// GetSubscribedMacroVariables. Unlike macro names, parameters get no range check before
        /// the read; each one carries a Name, an Axis and a Size that decide how it is read.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> retValue = new Dictionary<string, Dictionary<string, string>>();
            if (p_subscription?.Parameters == null)
                return retValue;

            try
            {
                IFocusWrapper focusWrapper = GetFocasWrapperForThread();

                if (p_paths == null || !p_paths.Any())
                    p_paths = GetPathNames(new List<object>() { p_subscription, focusWrapper });

                foreach (string path in p_paths)
                {
                    bool pathSetSuccess = false;

                    try
                    {
                        focusWrapper.SetPath(short.Parse(path));
                        pathSetSuccess = true;
                    }
                    catch
                    {
                        DXLogger.Equipment("Attempted to get subscribed parameters for path \"" + path + "\". Could not set path to \"" + path + "\"", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    // only process parameters which are found on the selected path
                    if (pathSetSuccess)
                    {
                        Dictionary<string, string> paramValues = new Dictionary<string, string>();

                        #region "parameters"

                        if (p_subscription.Parameters != null)
                        {
                            foreach (var parameter in p_subscription.Parameters)
                            {
                                string paramValue;

                                try
                                {
                                    // A Size that parses as a short is passed along with the
                                    // parameter's Axis, so Size "4" reads GetParameter(Name, Axis,
                                    // 4). A Size that does not parse, such as null, empty or
                                    // "double", goes to the else branch.
                                    if (Int16.TryParse(parameter.Size, out short size))
                                    {
                                        paramValue = focusWrapper.GetParameter(parameter.Name, parameter.Axis, size);
                                    }
                                    else
                                    {
                                        // In this case the Axis is dropped, and an empty string is
                                        // passed with size 8.
                                        paramValue = focusWrapper.GetParameter(parameter.Name, "", 8); // defaults to a DOUBLE
                                    }
                                }
                                catch (Exception ex)
                                {
                                    paramValue = DXCommon.Constants.UNKNOWN_VALUE;
                                    DXLogger.Equipment(new Exception("ERROR: Parameter \"" + parameter.Name + "\": " + ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                }

                                // The entry is keyed by parameter.Name only; Axis and Size are not
                                // part of the key.
                                paramValues.Add(parameter.Name, paramValue);
                            }
                        }

                        #endregion

                        retValue.Add(path, paramValues);
                    }
                }
            }
            catch (Exception ex)
            {
                // ensure there's at least one entry in the list
                if (p_paths == null)
                    p_paths = new List<string>();
                if (p_paths.Count == 0)
                    p_paths.Add(DXCommon.Constants.UNKNOWN_VALUE);

                // Each path gets getEmptyVars built from the subscribed parameter names, so the
                // error result keeps the normal path-then-name layout.
                foreach (string path in p_paths)
                    retValue.Add(path, getEmptyVars(p_subscription?.Parameters?.Select(x => x.Name)));
                DXLogger.Equipment("Error returning subscribed parameters: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return retValue;
        }
    }
}
