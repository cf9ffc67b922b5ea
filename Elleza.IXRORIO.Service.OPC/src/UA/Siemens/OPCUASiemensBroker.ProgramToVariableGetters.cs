/*
 * Answers a CNC controller broker's read requests, mostly from values already cached in fields,
 * and builds the NCK variable paths used to query that controller over OPC UA. Most getters parse
 * the path string as an integer channel key and look it up in nested dictionaries keyed by channel
 * and then by spindle, axis or tool number. A missing or unparsable key gives an empty string, an
 * empty collection or zero rather than an exception. GetProgram is the exception: it fetches
 * program text live by calling a server method. The query builders only format strings, usually
 * appending a "[u<path>]" channel selector, sometimes with an element range.
 */
using Opc.Ua;
using Elleza.IXRORIO.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Elleza.IXRORIO.Service.OPC.UA.Siemens
{
    public partial class OPCUASiemensBroker : IOPCUASiemensBroker, IOPCDiscoverable
    {
        #region Methods

        #region Interface IOPCUASiemensBroker

        /// <summary>
        /// Resolves the program to fetch and downloads its text through the server's file-copy
        /// method, recording each step in p_lstVerbose for the caller. An explicit p_sProgramId is
        /// used as given; otherwise the main program path for the channel is looked up. The result
        /// is an empty string when no program path can be resolved or the FileSystem node is not
        /// found.
        /// </summary>
        public string GetProgram(string p_sPath, string p_sProgramId, out List<string> p_lstVerbose)
        {
            // The verbose list is created fresh on every call, so a caller always receives a
            // non-null list, even when the method returns early.
            p_lstVerbose = new List<string>();
            p_lstVerbose.Add(string.Format("OPCUASiemensBroker.GetProgram: Checking for ProgramId \"{0}\"...", p_sProgramId));

            // A supplied program id always takes precedence over the channel's main program path;
            // p_sPath is consulted only when p_sProgramId is null or empty.
            string sProgramPath = (!string.IsNullOrEmpty(p_sProgramId)
                                    ? p_sProgramId
                                    : GetMainProgramPath(p_sPath));

            // The resolved id is logged only when it came from GetMainProgramPath, because an
            // explicit id was already echoed in the first verbose line.
            if (string.IsNullOrEmpty(p_sProgramId))
            {
                p_lstVerbose.Add(string.Format("OPCUASiemensBroker.GetProgram: Retrieved ProgramId \"{0}\".", sProgramPath));
            }

            if (string.IsNullOrEmpty(sProgramPath))
            {
                return string.Empty;
            }

            // The path is converted to the notation the server expects before it is logged and
            // passed as the method argument.
            sProgramPath = ToOPCUAPath(sProgramPath);
            p_lstVerbose.Add(string.Format("OPCUASiemensBroker.GetProgram: ProgramId in NCK Notation = {0}.", sProgramPath));
            // The FileSystem node is looked up before the download is attempted; its absence ends
            // the call with an empty result.
            var fs = m_broker.FindNode("ns=2;s=Sinumerik/FileSystem");

            if (fs == null)
            {
                return string.Empty;
            }

            p_lstVerbose.Add(string.Format("OPCUASiemensBroker.GetProgram: FileSystem NodeId = {0}.", fs.NodeId.Identifier));
            if (!string.IsNullOrEmpty(sProgramPath))
            {
                p_lstVerbose.Add(string.Format("OPCUASiemensBroker.GetProgram: Reading program from \"{0}\"...", "ns=2;s=/Methods/CopyFileFromServer"));
                // CopyFileFromServer is invoked on the Methods object with the converted path as
                // its only input argument. The returned string is passed straight back, and the
                // per-index output dictionary is discarded.
                return m_broker.CallFromMapping("ns=2;s=/Methods/CopyFileFromServer", "ns=2;s=/Methods", new object[] { sProgramPath }, out SortedDictionary<uint, DataValue> _);
            }
            return string.Empty;
        }

        /// <summary>
        /// Ignores p_sPath and returns the single stored stop value, so every channel gets the same
        /// answer.
        /// </summary>
        public string GetProgramStop(string p_sPath)
        {
            return m_sProgramStop;
        }

        /// <summary>
        /// Expands a template into one indexed path per channel and index, channel-major, with the
        /// channel prefixed by "u". For example, template "/X", p_shIndexCount 2 and
        /// p_shChannelCount 2 give "/X[u1,1]", "/X[u1,2]", "/X[u2,1]" and "/X[u2,2]". Both counts
        /// must be positive for any output. A zero index count skips the outer test, and a zero
        /// channel count means the channel loop never runs, so either case returns an empty list.
        /// </summary>
        public List<string> GetQueryPaths(string p_sQueryPathTemplate, short p_shIndexCount = 0, short p_shChannelCount = 0)
        {
            var lst = new List<string>();
            if (p_shIndexCount > 0)
            {
                // Channel and index numbers are 1-based and inclusive of the counts, giving
                // p_shChannelCount × p_shIndexCount paths in total.
                for (short sChannel = 1; sChannel <= p_shChannelCount; sChannel++)
                {
                    for (short sIndex = 1; sIndex <= p_shIndexCount; sIndex++)
                    {
                        // A new builder per entry keeps each path independent; reusing one would
                        // concatenate successive paths.
                        var sb = new StringBuilder();
                        sb.Append(p_sQueryPathTemplate);
                        if (p_shIndexCount > 0 || p_shChannelCount > 0)
                        {
                            sb.Append("[");
                            if (p_shChannelCount > 0)
                            {
                                sb.Append(string.Format("u{0}", sChannel));
                                if (p_shIndexCount > 0)
                                {
                                    sb.Append(",");
                                }
                            }

                            if (p_shIndexCount > 0)
                            {
                                sb.Append(sIndex);
                            }

                            sb.Append("]");
                        }

                        lst.Add(sb.ToString());
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// The cached value comes back as text and is converted with bool.Parse. That call accepts
        /// only "true" or "false" in any letter case and throws for other text or null, so the
        /// stored value must be one of those.
        /// </summary>
        public bool GetRapidFeedrateOverride(string p_sPath)
        {
            string sResult = this.getValueFromDictionary<bool>(p_sPath, m_dictRapidFeedrateOverrides);
            return bool.Parse(sResult);
        }

        /// <summary>
        /// Returns the cached rapid override text for the channel as stored, with no parsing.
        /// </summary>
        public string GetRapidOverride(string p_sPath)
        {
            return this.getValueFromDictionary<string>(p_sPath, m_dictRapidOverrides);
        }

        /// <summary>
        /// Returns the cached running-state text for the channel unchanged.
        /// </summary>
        public string GetRunningState(string p_sPath)
        {
            return this.getValueFromDictionary<string>(p_sPath, m_dictRunningStates);
        }

        public string GetSingleBlock(string p_sPath)
        {
            return this.getValueFromDictionary<string>(p_sPath, m_dictSingleBlocks);
        }

        /// <summary>
        /// The cached spindle count is stored as text and converted with short.Parse. Text that is
        /// not a valid short, including an empty string, throws instead of returning zero.
        /// </summary>
        public short GetSpindleCount(string p_sPath)
        {
            string sResult = this.getValueFromDictionary<short>(p_sPath, m_dictSpindleCounts);
            return short.Parse(sResult);
        }

        /// <summary>
        /// Reads the cached direction for one spindle of one channel. The channel must parse as an
        /// integer, and both the channel key and the spindle key must exist. For example, p_sPath
        /// "1" with spindle 2 returns the entry at [1][2]; p_sPath "abc" returns an empty string
        /// without touching the dictionary.
        /// </summary>
        public string GetSpindleDirection(string p_sPath, int p_iSpindleNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictSpindleDirections.ContainsKey(iPath) && m_dictSpindleDirections[iPath].ContainsKey(p_iSpindleNum)
                        ? m_dictSpindleDirections[iPath][p_iSpindleNum]
                        : string.Empty);
        }

        /// <summary>
        /// Same two-level lookup as GetSpindleDirection, keyed by channel and then spindle number,
        /// over the cached spindle loads.
        /// </summary>
        public string GetSpindleLoad(string p_sPath, int p_iSpindleNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictSpindleLoads.ContainsKey(iPath) && m_dictSpindleLoads[iPath].ContainsKey(p_iSpindleNum)
                        ? m_dictSpindleLoads[iPath][p_iSpindleNum]
                        : string.Empty);
        }

        /// <summary>
        /// Same two-level lookup, keyed by channel and spindle number, over the cached spindle
        /// overrides; an empty string means no cached value.
        /// </summary>
        public string GetSpindleOverride(string p_sPath, int p_iSpindleNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictSpindleOverrides.ContainsKey(iPath) && m_dictSpindleOverrides[iPath].ContainsKey(p_iSpindleNum)
                        ? m_dictSpindleOverrides[iPath][p_iSpindleNum]
                        : string.Empty);
        }

        /// <summary>
        /// Same two-level lookup, keyed by channel and spindle number, over the cached spindle
        /// speeds.
        /// </summary>
        public string GetSpindleSpeed(string p_sPath, int p_iSpindleNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictSpindleSpeeds.ContainsKey(iPath) && m_dictSpindleSpeeds[iPath].ContainsKey(p_iSpindleNum)
                        ? m_dictSpindleSpeeds[iPath][p_iSpindleNum]
                        : string.Empty);
        }

        /// <summary>
        /// Returns the cached subprogram text for the channel unchanged.
        /// </summary>
        public string GetSubProgram(string p_sPath)
        { 
            return this.getValueFromDictionary<string>(p_sPath, m_dictSubPrograms);
        }

        /// <summary>
        /// Two-level lookup keyed by channel and then axis number. It returns the cached unit text
        /// for that axis's absolute position, or an empty string when the channel is not an integer
        /// or either key is absent.
        /// </summary>
        public string GetToolBaseAbsolutePositionUnit(string p_sPath, int p_iAxisNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictToolBaseAbsolutePositionUnits.ContainsKey(iPath) && m_dictToolBaseAbsolutePositionUnits[iPath].ContainsKey(p_iAxisNum)
                        ? m_dictToolBaseAbsolutePositionUnits[iPath][p_iAxisNum]
                        : string.Empty);
        }

        /// <summary>
        /// Same channel-then-axis lookup, over the cached absolute position values.
        /// </summary>
        public string GetToolBaseAbsolutePositionValue(string p_sPath, int p_iAxisNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictToolBaseAbsolutePositionValues.ContainsKey(iPath) && m_dictToolBaseAbsolutePositionValues[iPath].ContainsKey(p_iAxisNum)
                        ? m_dictToolBaseAbsolutePositionValues[iPath][p_iAxisNum]
                        : string.Empty);
        }

        /// <summary>
        /// Same channel-then-axis lookup, over the cached machine position units.
        /// </summary>
        public string GetToolBaseMachinePositionUnit(string p_sPath, int p_iAxisNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictToolBaseMachinePositionUnits.ContainsKey(iPath) && m_dictToolBaseMachinePositionUnits[iPath].ContainsKey(p_iAxisNum)
                        ? m_dictToolBaseMachinePositionUnits[iPath][p_iAxisNum]
                        : string.Empty);
        }

        /// <summary>
        /// Same channel-then-axis lookup, over the cached machine position values.
        /// </summary>
        public string GetToolBaseMachinePositionValue(string p_sPath, int p_iAxisNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return string.Empty;
            }

            return (m_dictToolBaseMachinePositionValues.ContainsKey(iPath) && m_dictToolBaseMachinePositionValues[iPath].ContainsKey(p_iAxisNum)
                        ? m_dictToolBaseMachinePositionValues[iPath][p_iAxisNum]
                        : string.Empty);
        }

        /// <summary>
        /// Looks up the cached offset items for one tool of one channel, keyed by channel and then
        /// tool number. Absence is reported as an empty ConcurrentQueue rather than null, so
        /// callers can enumerate the result without a null check.
        /// </summary>
        public IEnumerable<string> GetToolEdgeItems(string p_sPath, short p_shToolNum)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath))
            {
                return new ConcurrentQueue<string>();
            }

            return (m_dictToolOffsetItems.ContainsKey(iPath) && m_dictToolOffsetItems[iPath].ContainsKey(p_shToolNum)
                        ? m_dictToolOffsetItems[iPath][p_shToolNum]
                        : new ConcurrentQueue<string>());
        }

        /// <summary>
        /// Returns zero both when the path is not an integer and when the channel has no cached
        /// frame count; callers cannot tell those cases apart.
        /// </summary>
        public short GetUserFrameCount(string p_sPath)
        {
            int iPath;

            if (!int.TryParse(p_sPath, out iPath) || !m_dictUserFrameCounts.ContainsKey(iPath))
            {
                return 0;
            }

            return m_dictUserFrameCounts[iPath];
        }

        /// <summary>
        /// Convenience overload for an unindexed variable; it forwards with no indexes.
        /// </summary>
        public string GetVariable(string p_sPath, string p_sType, string p_sName)
        {
            return GetVariable(p_sPath, p_sType, p_sName, null);
        }

        /// <summary>
        /// Convenience overload for a single index; it forwards with the second index null.
        /// </summary>
        public string GetVariable(string p_sPath, string p_sType, string p_sName, string p_sIndex)
        {
            return GetVariable(p_sPath, p_sType, p_sName, p_sIndex, null);
        }

        /// <summary>
        /// Reads one cached variable by type name, variable name and up to two indexes, returning
        /// an empty string when anything is missing. R parameters come from their own dictionary
        /// keyed by channel and parameter number. All other types come from the channel's variable
        /// dictionary, keyed by the name with its indexes in brackets.
        /// </summary>
        public string GetVariable(string p_sPath, string p_sType, string p_sName, string p_sIndex1, string p_sIndex2)
        {
            int iPath;
            string strResult = string.Empty;
            // bPath is kept because the R-parameter branch also needs a valid integer channel; the
            // general branch can fall back to another channel.
            bool bPath = int.TryParse(p_sPath, out iPath);

            // With a non-integer path, the first entry in enumeration order of m_dictVariables is
            // used, whatever its channel. With an integer path, only that channel's entry is used.
            // An unmatched key yields a default pair whose Value is null, which the next check
            // turns into an empty result.
            ConcurrentDictionary<SiemensVariableType, ConcurrentDictionary<string, string>> dict = (!bPath
                                                                                                    ? m_dictVariables?.FirstOrDefault().Value
                                                                                                    : m_dictVariables.FirstOrDefault(x => x.Key == iPath).Value);

            if (dict == null)
            {
                return strResult;
            }

            SiemensVariableType enumType;
            // The type name must match a SiemensVariableType member. Text that matches none
            // returns an empty string rather than throwing.
            if (!Enum.TryParse(p_sType, out enumType))
            {
                return strResult;
            }

            if (enumType == SiemensVariableType.R)
            {
                int iName;

                // R parameters require both an integer channel and an integer name, for example
                // p_sPath "1" and p_sName "10" read entry [1][10]. Index arguments are ignored in
                // this branch.
                if (bPath && int.TryParse(p_sName, out iName) && m_dictParameters.ContainsKey(iPath) && m_dictParameters[iPath].ContainsKey(iName))
                {
                    strResult = m_dictParameters[iPath][iName];
                }
            }
            else
            {
                // The lookup key is the name followed by the indexes in brackets. For example,
                // name "ABC" with indexes "3" and "2" gives "ABC[3,2]"; with only "3" it gives
                // "ABC[3]". A second index is dropped when the first is empty.
                var sbName = new StringBuilder();
                sbName.Append(p_sName);

                if (!string.IsNullOrEmpty(p_sIndex1))
                {
                    sbName.Append("[" + p_sIndex1);

                    if (!string.IsNullOrEmpty(p_sIndex2))
                    {
                        sbName.Append("," + p_sIndex2);
                    }

                    sbName.Append("]");
                }

                var strKey = sbName.ToString();
                if (dict.ContainsKey(enumType) && dict[enumType].ContainsKey(strKey))
                {
                    strResult = dict[enumType][strKey];
                }
            }

            return strResult;
        }

        /// <summary>
        /// Batch version of GetVariable that maps each request to a labelled value. Each entry is
        /// "type|name|index1|index2", with the indexes optional. The result key is "type:name" plus
        /// any bracketed indexes. For example, "R|10" gives key "R:10", and "ABC|XYZ|3|2" gives key
        /// "ABC:XYZ[3,2]" with the value from the two-index GetVariable overload.
        /// </summary>
        public Dictionary<string, string> GetVariables(string p_sPath, List<string> p_lstVars)
        {
            var dict = new Dictionary<string, string>();

            // A null or empty request list returns an empty dictionary instead of throwing.
            if (p_lstVars == null || !p_lstVars.Any())
            {
                return dict;
            }

            foreach (string strVar in p_lstVars)
            {
                // Empty segments are removed, so "R||10" splits into two parts and is treated as
                // "R|10". Segments after the fourth are ignored.
                var arrVar = strVar.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                string strValue = "";

                // Entries with fewer than two parts, such as a bare type name, are skipped and
                // produce no key.
                if (arrVar.Length >= 2)
                {
                    var sbKey = new StringBuilder();
                    sbKey.Append(arrVar[0] + ":" + arrVar[1]);

                    if (arrVar.Length >= 3)
                    {
                        sbKey.Append("[" + arrVar[2]);

                        if (arrVar.Length >= 4)
                        {
                            sbKey.Append("," + arrVar[3]);
                            strValue = GetVariable(p_sPath, arrVar[0], arrVar[1], arrVar[2], arrVar[3]);
                        }
                        else
                        {
                            strValue = GetVariable(p_sPath, arrVar[0], arrVar[1], arrVar[2]);
                        }

                        sbKey.Append("]");
                    }
                    else
                    {
                        strValue = GetVariable(p_sPath, arrVar[0], arrVar[1]);
                    }

                    // Dictionary.Add throws ArgumentException on a duplicate key, so two requests
                    // that build the same key make the whole call fail.
                    dict.Add(sbKey.ToString(), strValue);
                }
            }

            return dict;
        }

        /// <summary>
        /// A positive global frame count overrides the channel's own count. The channel count is
        /// used only when the global count is zero. For example, global 0 with a channel count of 5
        /// gives 5, global 8 gives 8 for every channel, and both zero gives 0.
        /// </summary>
        public short GetWorkOffsetCount(string p_sPath)
        {
            short shCount = 0;
            short shUserFrameCount = GetUserFrameCount(p_sPath);

            if (shUserFrameCount > 0 && m_shGlobalUserFrameCount == 0)
            {
                shCount = shUserFrameCount;
            }
            else if (m_shGlobalUserFrameCount > 0)
            {
                shCount = m_shGlobalUserFrameCount;
            }

            return shCount;
        }

        /// <summary>
        /// Flattens one channel's cached work-offset collections into a new list, in ascending key
        /// order. A non-integer or unknown channel yields an empty list.
        /// </summary>
        public IEnumerable<string> GetWorkOffsetItems(string p_sPath)
        {
            List<string> lstOffsets = new List<string>();

            if (int.TryParse(p_sPath, out int iPath) && m_dictWorkOffsetItems.ContainsKey(iPath))
            {
                foreach (var kvp in m_dictWorkOffsetItems[iPath].OrderBy(x => x.Key))
                {
                    lstOffsets.AddRange(kvp.Value);
                }
            }

            return lstOffsets;
        }

        #region Query Paths for NCK Variables

        /// <summary>
        /// The query builders below return NCK variable paths and do no I/O. Channel-scoped ones
        /// append "[u&lt;path&gt;]" to the variable, where "u" precedes the channel number. For
        /// example, p_sPath "1" gives "/Channel/Configuration/numGeoAxes[u1]".
        /// </summary>
        public string GetGeoAxisCountQuery(string p_sPath)
        {
            return "/Channel/Configuration/numGeoAxes[u" + p_sPath + "]";
        }

        /// <summary>
        /// Takes no channel argument and returns the path without a "[u...]" selector.
        /// </summary>
        public string GetActiveToolLengthQuery()
        {
            return "/Channel/State/actToolLength1";
        }

        public string GetActiveToolNumberQuery(string p_sPath)
        {
            return "/Channel/State/actTNumber[u" + p_sPath + "]";
        }

        public string GetActiveToolRadiusQuery()
        {
            return "/Channel/State/actToolRadius";
        }

        public string GetActiveWorkOffsetQuery(string p_sPath)
        {
            return "/Channel/State/actFrameIndex[u" + p_sPath + "]";
        }

        public string GetAlarmCodeQuery()
        {
            return "/Nck/LastAlarm/textIndex";
        }

        /// <summary>
        /// Unlike the parameterless overload, this one selects a single element by putting the
        /// alarm number in brackets, for example 3 gives "/Nck/LastAlarm/textIndex[3]".
        /// </summary>
        public string GetAlarmCodeQuery(short p_shAlarmNum)
        {
            return $"/Nck/LastAlarm/textIndex[{p_shAlarmNum}]";
        }

        public string GetAlarmCountQuery()
        {
            return "/Nck/State/numAlarms";
        }

        public string GetAlarmStatusQuery(short p_shAlarmNum)
        {
            return "/Channel/State/acAlarmStat";
        }

        /// <summary>
        /// Selects one axis within a channel with no space after the comma, for example p_sPath "1"
        /// and axis 2 give "/Channel/MachineAxis/actFeedRate[u1,2]".
        /// </summary>
        public string GetAxisFeedrateQuery(string p_sPath, int p_iAxisNum)
        {
            return $"/Channel/MachineAxis/actFeedRate[u{p_sPath},{p_iAxisNum}]";
        }

        public string GetBlockNumberQuery(string p_sPath)
        {
            return "/Channel/ProgramInfo/seekOffset[u" + p_sPath + "]";
        }

        /// <summary>
        /// A fixed PLC data-block address with no channel selector, so every channel reads the same
        /// item.
        /// </summary>
        public string GetBlockSkipQuery()
        {
            return "/Plc/DB21.DBB26";
        }

        public string GetChannelCountQuery()
        {
            return "/Nck/Configuration/numChannels";
        }

        /// <summary>
        /// The MGUD_PREFIX queries below share one shape: the prefix, an underscore-led variable
        /// name, and the channel selector.
        /// </summary>
        public string GetChannelUserVariablesRotAxNameExist1Query(string p_sPath)
        {
            return MGUD_PREFIX + "_ROT_AX_NAME_EXIST_1[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesRotAxNameExist2Query(string p_sPath)
        {
            return MGUD_PREFIX + "_ROT_AX_NAME_EXIST_2[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesToolChangePosXQuery(string p_sPath)
        {
            return MGUD_PREFIX + "_TOOL_CHANGE_POS_X[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesToolChangePosYQuery(string p_sPath)
        {
            return MGUD_PREFIX + "_TOOL_CHANGE_POS_Y[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesToolChangePosZQuery(string p_sPath)
        {
            return MGUD_PREFIX + "_TOOL_CHANGE_POS_Z[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesToolChangeRa1PosQuery(string p_sPath)
        {
            return MGUD_PREFIX + "_TOOL_CHANGE_RA1_POS[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesToolChangeRa2PosQuery(string p_sPath)
        {
            return MGUD_PREFIX + "_TOOL_CHANGE_RA2_POS[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesToolChangeRotAxPosEnableQuery(string p_sPath)
        {
            return MGUD_PREFIX + "_TOOL_CHANGE_ROT_AX_POS_ENABLE[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEMeasQuery(string p_sPath)
        {
            return SGUD_PREFIX + "E_MEAS[u" + p_sPath + "]";
        }

        /// <summary>
        /// Some SGUD_PREFIX queries add a start and end element after the channel, separated by ",
        /// ". For example, p_sPath "2" gives SGUD_PREFIX + "E_MESS[u2, 1, 20]", a range of 20
        /// elements.
        /// </summary>
        public string GetChannelUserVariablesEMessQuery(string p_sPath)
        {
            return SGUD_PREFIX + "E_MESS[u" + p_sPath + ", 1, 20]";
        }

        public string GetChannelUserVariablesEMessAmQuery(string p_sPath)
        {
            return SGUD_PREFIX + "E_MESS_AM[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEMessAmRQuery(string p_sPath)
        {
            return SGUD_PREFIX + "E_MESS_AM_R[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEMessAmRPQuery(string p_sPath)
        {
            return SGUD_PREFIX + "E_MESS_AM_R_P[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEMessSettQuery(string p_sPath)
        {
            return SGUD_PREFIX + "E_MESS_SETT[u" + p_sPath + ", 1, 10]";
        }

        /// <summary>
        /// Single-element SGUD_PREFIX query; with p_sPath "1" the suffix is "[u1]".
        /// </summary>
        public string GetChannelUserVariablesSc809FixedQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_C809_FIXED[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSc809InvQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_C809_INV[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSEActPosmQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_E_ACT_POSM[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSEActTechQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_E_ACT_TECH[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSGcContRQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_GC_CONT_R[u" + p_sPath + ", 1, 10]";
        }

        public string GetChannelUserVariablesSGcContSQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_GC_CONT_S[u" + p_sPath + ", 1, 5]";
        }

        public string GetChannelUserVariablesSGcDdQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_GC_DD[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSGcTNameQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_GC_TNAME[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSGcToolActivQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_GC_TOOL_ACTIV[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSGroupLevelQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_GROUP_LEVEL[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSGroupNameQuery(string p_sPath)
        {
            // Two-element range query; p_sPath "1" gives the suffix "[u1, 1, 2]".
            return SGUD_PREFIX + "S_GROUP_NAME[u" + p_sPath + ", 1, 2]";
        }

        public string GetChannelUserVariablesSGroupSpQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_GROUP_SP[u" + p_sPath + ", 1, 2]";
        }

        public string GetChannelUserVariablesSInvSMidQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_INV_S_MID[u" + p_sPath + ", 1, 2]";
        }

        public string GetChannelUserVariablesSJsSslStepQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_JS_SSL_STEP[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSProtmeaResultDisplayQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_PROTMEA_RESULT_DISPLAY[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesSProtstatQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_PROTSTAT[u" + p_sPath + ", 1, 4]";
        }

        public string GetChannelUserVariablesSeruproModeQuery(string p_sPath)
        {
            return SGUD_PREFIX + "S_SERUPRO_MODE[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesArtisupQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_ARTISUP[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesC99Query(string p_sPath)
        {
            return SGUD_PREFIX + "_C99[u" + p_sPath + ", 1, 4]";
        }

        public string GetChannelUserVariablesCalnumQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_CALNUM[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesCbitQuery(string p_sPath)
        {
            // Range query covering elements 1 to 17 of the channel's array.
            return SGUD_PREFIX + "_CBIT[u" + p_sPath + ", 1, 17]";
        }

        public string GetChannelUserVariablesChbitQuery(string p_sPath)
        {
            // Range query covering elements 1 to 30 of the channel's array.
            return SGUD_PREFIX + "_CHBIT[u" + p_sPath + ", 1, 30]";
        }

        public string GetChannelUserVariablesCmQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_CM[u" + p_sPath + ", 1, 9]";
        }

        public string GetChannelUserVariablesCont2Query(string p_sPath)
        {
            return SGUD_PREFIX + "_CONT2[u" + p_sPath + ", 1, 10]";
        }

        public string GetChannelUserVariablesCoraQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_CORA[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesCpaQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_CPA[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesCpoQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_CPO[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesDlnumQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_DLNUM[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEvQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_EV[u" + p_sPath + ", 1, 20]";
        }

        public string GetChannelUserVariablesEvmvnumQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_EVMVNUM[u" + p_sPath + ", 1, 2]";
        }

        public string GetChannelUserVariablesEvnumQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_EVNUM[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEBoQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_BO[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEChuckQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_CHUCK[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesECounterQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_COUNTER[u" + p_sPath + ", 1, 10]";
        }

        public string GetChannelUserVariablesECDirQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_C_DIR[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEDirQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_DIR[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEDNewQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_D_NEW[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEFirstPartQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_FIRST_PART[u" + p_sPath + "]";
        }

        /// <summary>
        /// The returned variable is "_E_INIT", which is the name to search for when matching this
        /// query to its result.
        /// </summary>
        public string GetChannelUserVariablesEIntQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_INIT[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEIptTrNumQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_IPT_TR_NUM[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEIptTrStrQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_IPT_TR_STR[u" + p_sPath + ", 1, 10]";
        }

        public string GetChannelUserVariablesEIrQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_IR[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEJsPrgQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_JS_PRG[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEL6Query(string p_sPath)
        {
            return SGUD_PREFIX + "_E_L6[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEManQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_MAN[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEMcQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_MC[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesENspQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_NSP[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEOnetimeQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_ONETIME[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPlaneQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_PLANE[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPolAQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_POL_A[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPolLQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_POL_L[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPolXQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_POL_X[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPolYQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_POL_Y[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPosQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_POS[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPosmuQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_POSMU[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPosRpQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_POS_RP[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEPrgTypeQuery(string p_sPath)
        {
            // Range query covering elements 1 to 18 of the channel's array.
            return SGUD_PREFIX + "_E_PRG_TYPE[u" + p_sPath + ", 1, 18]";
        }

        public string GetChannelUserVariablesERQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_R[u" + p_sPath + ", 1, 10]";
        }

        public string GetChannelUserVariablesERepeatQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_REPEAT[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesERpQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_RP[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesERpTQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_RP_T[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesERtQuery(string p_sPath)
        {
            // Range query covering elements 1 to 26 of the channel's array.
            return SGUD_PREFIX + "_E_RT[u" + p_sPath + ", 1, 26]";
        }

        public string GetChannelUserVariablesESaNewQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_SA_NEW[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEScQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_SC[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesESearchQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_SEARCH[u" + p_sPath + ", 1, 4]";
        }

        public string GetChannelUserVariablesESmPrgQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_SM_PRG[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesESslJsTQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_SSL_JS_T[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesEStPrgQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_ST_PRG[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesESLineQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_S_LINE[u" + p_sPath + "]";
        }

        public string GetChannelUserVariablesESNewQuery(string p_sPath)
        {
            return SGUD_PREFIX + "_E_S_NEW[u" + p_sPath + "]";
        }

        /// <summary>
        /// The four _E_TR queries split elements 1 to 400 into consecutive blocks of 100. This one
        /// covers 1–100, and the next three start at 101, 201 and 301, each ending 99 elements
        /// later.
        /// </summary>
        public string GetChannelUserVariablesETrQuery1(string p_sPath)
        {
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 1, 100]";
        }

        public string GetChannelUserVariablesETrQuery2(string p_sPath)
        {
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 101, 200]";
        }

        public string GetChannelUserVariablesETrQuery3(string p_sPath)
        {
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 201, 300]";
        }

        public string GetChannelUserVariablesETrQuery4(string p_sPath)
        {
            // Last block of the _E_TR split, covering elements 301 to 400; with p_sPath "1" the
            // suffix is "[u1, 301, 400]".
            return SGUD_PREFIX + "_E_TR[u" + p_sPath + ", 301, 400]";
        }

        #endregion

        #endregion

        #endregion
    }
}
