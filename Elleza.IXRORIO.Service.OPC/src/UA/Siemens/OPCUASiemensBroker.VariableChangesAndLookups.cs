/*
 * Handles OPC UA subscription notifications for Siemens variables, user frame counts and work
 * offset items. Each value is written into a per-path cache (m_dictVariables,
 * m_dictUserFrameCounts or m_dictWorkOffsetItems) and then reported to m_broker through
 * TrackSubscribedItem. Every handler first resolves a path number from the monitored item and
 * ignores the notification unless that number is positive. Helpers parse the node identifier
 * string: the variable name lies between the last '/' and the last '[', the GUD type comes from a
 * fixed prefix, and an array start index comes from inside the bracket. Array notifications are
 * split with GetArray and fanned out to one cache entry per element, each named by
 * getVariableNameFromLookup.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Opc.Ua;
using Opc.Ua.Client;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.OPC.UA.Siemens {
    public partial class OPCUASiemensBroker : IOPCUASiemensBroker, IOPCDiscoverable {

        private static readonly int MAX_ARRAY_RANGE_TO_READ = 149;
        private static readonly string SGUD_PREFIX = @"/NC/_N_CH_GD1_ACX/";
        private static readonly string MGUD_PREFIX = @"/NC/_N_CH_GD2_ACX/";
        private static readonly string GUD_PREFIX = @"/NC/_N_NC_GD1_ACX/";
        /// <summary>
        /// Identifiers under R_PREFIX match none of the three GUD prefixes, so
        /// getVariableGudTypeFromNodeIdentifier classifies them as NONE.
        /// </summary>
        private static readonly string R_PREFIX = @"/Channel/Parameter/";

        private void onUserFrameCountChange(MonitoredItem monitoredItem,MonitoredItemNotificationEventArgs e) {
            int pathNum = getPathFromMonitoredItem(monitoredItem);
            if (pathNum > 0) {
                short shCount;
                var val = (e.NotificationValue as MonitoredItemNotification)?.Value?.ToString();
                // A null or unparsable value stores 0 rather than keeping the previous count.
                m_dictUserFrameCounts[pathNum] = short.TryParse(val, out shCount) ? shCount : (short)0;
                m_broker.TrackSubscribedItem(monitoredItem);
                // Runs after the count is stored, so it runs with the new count already in the
                // cache.
                processMachineAxisUpdates();
            }
        }

        private void onVariableChange(MonitoredItem monitoredItem,MonitoredItemNotificationEventArgs e) {
            int pathNum = getPathFromMonitoredItem(monitoredItem);
            if (pathNum > 0) {
                string varName = getVariableNameFromNodeIdentifier(monitoredItem);
                SiemensVariableType gudType = getVariableGudTypeFromNodeIdentifier(monitoredItem);
                // Creates the path and type dictionaries before the indexed write below, which
                // would otherwise throw for a path seen for the first time.
                setupVariables(pathNum,gudType);
                m_dictVariables[pathNum][gudType][varName] =
                    (e.NotificationValue as MonitoredItemNotification)?.Value?.ToString();
                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        private void onVariablesChange(MonitoredItem monitoredItem,MonitoredItemNotificationEventArgs e) {
            int pathNum = getPathFromMonitoredItem(monitoredItem);
            if (pathNum > 0) {
                SiemensVariableType gudType = getVariableGudTypeFromNodeIdentifier(monitoredItem);
                string varName = getVariableNameFromNodeIdentifier(monitoredItem);
                setupVariables(pathNum, gudType);
                var responseString = (e.NotificationValue as MonitoredItemNotification)?.Value?.ToString();
                // A null or empty result writes nothing, but the item is still tracked below.
                var replacedRespons = GetArray(responseString);
                if (replacedRespons != null && replacedRespons.Any()) {
                    int startIndex = getArrayIndexFromNodeIdentifier(monitoredItem);
                    for (int i = 0; i < replacedRespons.Length; i++) {
                        // Example: a start index of 3 with four elements writes entries for
                        // indices 3, 4, 5 and 6.
                        int curIndex = i + startIndex;
                        string newVarName = getVariableNameFromLookup(curIndex, varName);
                        m_dictVariables[pathNum][gudType][newVarName] = replacedRespons[i];
                    }
                }
                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        private void onWorkOffsetItemChange(MonitoredItem monitoredItem,MonitoredItemNotificationEventArgs e) {
            int pathNum = getPathFromMonitoredItem(monitoredItem);
            if (pathNum > 0) {
                // if path doesn't exist, add new concurrent dictionary for this path
                if (!m_dictWorkOffsetItems.ContainsKey(pathNum)) {
                    // The per-path dictionary is created even when the axis number turns out not
                    // to be positive; only the axis check decides whether a value is stored.
                    m_dictWorkOffsetItems[pathNum] = new ConcurrentDictionary<int, ConcurrentQueue<string>>();
                }

                // add or update variable for axis in concurrent dictionary
                int axisNum = getAxisFromMonitoredItem(monitoredItem);
                if (axisNum > 0) {
                    var responseString = (e.NotificationValue as MonitoredItemNotification)?.Value?.ToString();
                    // Replaces the axis queue with a new one built from the whole notification
                    // string rather than appending to it.
                    m_dictWorkOffsetItems[pathNum][axisNum] = GetConcurrentQueue(responseString);
                    m_broker.TrackSubscribedItem(monitoredItem);
                }
            }
        }

        private string getVariableNameFromNodeIdentifier(MonitoredItem p_oMonitoredItem) { 
            // Example: an identifier ending "/ABC[1,2]" gives "ABC". The code expects a '[' after
            // the last '/', since the substring length is the distance between them.
            string sVar = p_oMonitoredItem.ResolvedNodeId.Identifier.ToString();
            int nLastIndexOfSlash = sVar.LastIndexOf("/");
            int nLastIndexOfOpenBrace = sVar.LastIndexOf("[");
            string sVarName = sVar.Substring(
                nLastIndexOfSlash + 1,
                nLastIndexOfOpenBrace - nLastIndexOfSlash - 1);
            return sVarName;
        }

        private string getVariableNameFromLookup(int p_iIndex, string p_sVarNameBase) {
            string sVarName;
            if (m_dictTwoDimensionalVariables.ContainsKey(p_sVarNameBase)) {
                // get column dimension and add 1 to account for 0-index based
                var iColCount = m_dictTwoDimensionalVariables[p_sVarNameBase].Value + 1;
                var iRow = p_iIndex / iColCount;
                var iCol = p_iIndex - (iRow * iColCount);
                sVarName = $"{p_sVarNameBase}[{iRow},{iCol}]";
            } else {
                sVarName = $"{p_sVarNameBase}[{p_iIndex}]";
            }

            return sVarName;
        }

        /// <summary>
        /// Identifiers matching none of the prefixes yield NONE.
        /// </summary>
        private SiemensVariableType getVariableGudTypeFromNodeIdentifier(MonitoredItem p_oMonitoredItem) {
            var sId = p_oMonitoredItem.ResolvedNodeId.Identifier.ToString();
            var eType = SiemensVariableType.NONE;
            // The three prefixes have the same length and differ in their text, so at most one can
            // match and the order of the checks does not change the result.
            if (sId.StartsWith(SGUD_PREFIX)) {
                eType = SiemensVariableType.SGUD;
            } else if (sId.StartsWith(MGUD_PREFIX)) {
                eType = SiemensVariableType.MGUD;
            } else if (sId.StartsWith(GUD_PREFIX)) {
                eType = SiemensVariableType.GUD;
            }

            return eType;
        }

        private int getArrayIndexFromNodeIdentifier(MonitoredItem p_oMonitoredItem) {
            string sVarRH = p_oMonitoredItem.ResolvedNodeId.Identifier.ToString();
            int nLastIndexOfOpenBrace = sVarRH.LastIndexOf("[");
            string sIndex = ""; int nIndex = 0;
            // Takes the text after the last '[' and splits it on commas; with two or more parts,
            // the second-to-last part is the start index. Example: "[1,4,6]" gives parts "1", "4"
            // and "6]", so "4" is parsed, and after the decrement below the method returns 3.
            string[] arr = sVarRH.Substring(nLastIndexOfOpenBrace + 1).Split(new string[] { "," }, StringSplitOptions.None);
            if (arr.Length >= 2) {
                sIndex = arr[arr.Length - 2].Trim();
            }
            // With no comma or unparsable text, nIndex stays 0, and the check below leaves it at
            // 0.
            int.TryParse(sIndex, out nIndex);

            // for all variable arrays, the response is 1 - based, 
            // but the actual variable index is 0 based, so subtract 1
            if (nIndex > 0) {
                nIndex--;
            }
            return nIndex;
        }


        private void setupVariables(int p_iPath) {
            // Adds an empty type map only for an unseen path, so variables already cached for that
            // path are kept.
            if (!m_dictVariables.ContainsKey(p_iPath)) {
                m_dictVariables[p_iPath] =
                    new ConcurrentDictionary<SiemensVariableType, ConcurrentDictionary<string, string>>();
            }
        }

        private void setupVariables(int p_iPath,SiemensVariableType p_eType) {
            setupVariables(p_iPath);
            // The NONE type never gets its own variable dictionary.
            if (p_eType != SiemensVariableType.NONE && !m_dictVariables[p_iPath].ContainsKey(p_eType)) {
                m_dictVariables[p_iPath][p_eType] = new ConcurrentDictionary<string, string>();
            }
        }

    }
}
