/*
 * Turns OPC UA monitored-item notifications into cached controller state, stored per channel and,
 * where needed, per axis, spindle or tool, and rebuilds dependent subscriptions when a count
 * changes. Every subscription built here gets a display name such as "Spindle Load [2][1]", and
 * the handlers read the channel and second index back out of that name with regular expressions,
 * so the name format and the parsers must stay in step. Handlers parse or map the value, write it
 * to a shared field or ConcurrentDictionary, then call m_broker.TrackSubscribedItem, usually only
 * once the indices were valid. The channel, geo axis, machine axis, spindle, tool and alarm count
 * handlers also call a process method, which unsubscribes a family of items by name stem and
 * subscribes it again for the new counts.
 */
using Opc.Ua;
using Opc.Ua.Client;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.OPC.UA;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elleza.IXRORIO.Service.OPC.UA.Siemens
{
    public partial class OPCUASiemensBroker : IOPCUASiemensBroker, IOPCDiscoverable
    {
        /// <summary>
        /// Rebuilds the geo-axis item families for every channel, not only the one whose count
        /// changed. Example: a channel 2 with 3 geo axes gets "Geo Axis Name [2][3]" plus five
        /// items each for "[2][1]" to "[2][3]", which is 15 per-axis items.
        /// </summary>
        protected void processGeoAxisUpdates()
        {
            // Clearing by the shared name stem first keeps items from an older, larger axis count
            // from being left subscribed. "Axis Feedrate " is also cleared and rebuilt by
            // processMachineAxisUpdates, so whichever of the two runs last decides the feedrate
            // item set and its interval, 100 here and 1000 there.
            m_broker.UnsubscribeFromSimilarItems("Axis Feedrate ");
            m_broker.UnsubscribeFromSimilarItems("Geo Axis Name ");
            m_broker.UnsubscribeFromSimilarItems("Tool Base Absolute Position Unit ");
            m_broker.UnsubscribeFromSimilarItems("Tool Base Absolute Position Value ");
            m_broker.UnsubscribeFromSimilarItems("Tool Base Machine Position Unit ");
            m_broker.UnsubscribeFromSimilarItems("Tool Base Machine Position Value ");

            // Channel numbers start at 1 because the name parsers return 0 to mean "no index", and
            // handlers ignore 0.
            for (int p = 1; p <= ChannelCount; p++)
            {
                string sPath = p.ToString();
                short shGeoAxisCount = GetGeoAxisCount(sPath);
                // The second index here is the axis count, not an axis number. onGeoAxisNameChange
                // only checks that it is above 0, so a channel with no geo axes produces a name
                // its handler will skip.
                m_broker.SubscribeToItem($"Geo Axis Name [{p}][{shGeoAxisCount}]", "ns=2;s="+GetGeoAxesQuery(sPath, shGeoAxisCount), 1000, onGeoAxisNameChange);

                for (int a = 1; a <= shGeoAxisCount; a++)
                {
                    m_broker.SubscribeToItem($"Axis Feedrate [{p}][{a}]", "ns=2;s=" + GetAxisFeedrateQuery(sPath, a), 100, onAxisFeedrateChange);
                    m_broker.SubscribeToItem($"Tool Base Absolute Position Unit [{p}][{a}]", "ns=2;s=" + GetToolBaseAbsolutePositionUnitQuery(sPath, (short)a), 100, onToolBaseAbsolutePositionUnitChange);
                    m_broker.SubscribeToItem($"Tool Base Absolute Position Value [{p}][{a}]", "ns=2;s=" + GetToolBaseAbsolutePositionValueQuery(sPath, (short)a), 100, onToolBaseAbsolutePositionValueChange);
                    m_broker.SubscribeToItem($"Tool Base Machine Position Unit [{p}][{a}]", "ns=2;s=" + GetToolBaseMachinePositionUnitQuery(sPath, (short)a), 100, onToolBaseMachinePositionUnitChange);
                    m_broker.SubscribeToItem($"Tool Base Machine Position Value [{p}][{a}]", "ns=2;s=" + GetToolBaseMachinePositionValueQuery(sPath, (short)a), 100, onToolBaseMachinePositionValueChange);
                }
            }
        }

        /// <summary>
        /// Rebuilds the work offset and feedrate items for every channel from the machine axis
        /// count. Work offset items are only added when the channel has both machine axes and work
        /// offsets, and there is one item per query that GetWorkOffsetItemsQueries returns.
        /// </summary>
        protected void processMachineAxisUpdates()
        {
            m_broker.UnsubscribeFromSimilarItems("Axis Feedrate ");
            m_broker.UnsubscribeFromSimilarItems("Work Offset Item ");

            for (int p = 1; p <= ChannelCount; p++)
            {
                string sPath = p.ToString();
                int iMachineAxisCount = GetMachineAxisCount(sPath);

                if(iMachineAxisCount > 0 && GetWorkOffsetCount(p.ToString()) > 0)
                {
                    var workOffsetItemQueries = GetWorkOffsetItemsQueries(sPath);

                    for (int o = 0; o < workOffsetItemQueries.Count; o++)
                    {
                        // The list is zero-based, but the display name uses o+1, so the second
                        // index starts at 1 and passes the "above 0" check when it is parsed back.
                        m_broker.SubscribeToItem($"Work Offset Item [{p}][{o+1}]", "ns=2;s="+workOffsetItemQueries[o], 1000, onWorkOffsetItemChange);
                    }
                }

                for (int a = 1; a <= iMachineAxisCount; a++)
                {
                    m_broker.SubscribeToItem($"Axis Feedrate [{p}][{a}]", "ns=2;s=" + GetAxisFeedrateQuery(sPath, a), 1000, onAxisFeedrateChange);
                }
            }
        }

        /// <summary>
        /// Rebuilds four items for each spindle in each channel. The spindle number takes the
        /// second index, and the per-spindle handlers store it as the inner dictionary key through
        /// getValueFromMonitoredItemWithPathAndAxis.
        /// </summary>
        protected void processSpindleCountUpdates()
        {
            m_broker.UnsubscribeFromSimilarItems("Spindle Direction ");
            m_broker.UnsubscribeFromSimilarItems("Spindle Load ");
            m_broker.UnsubscribeFromSimilarItems("Spindle Override ");
            m_broker.UnsubscribeFromSimilarItems("Spindle Speed ");

            for (int p = 1; p <= ChannelCount; p++)
            {
                string sPath = p.ToString();
                int iSpindleCount = GetSpindleCount(sPath);

                for (int s = 1; s <= iSpindleCount; s++)
                {
                    m_broker.SubscribeToItem($"Spindle Direction [{p}][{s}]", "ns=2;s=" + GetSpindleDirectionQuery(sPath, s), 1000, onSpindleDirectionChange);
                    m_broker.SubscribeToItem($"Spindle Load [{p}][{s}]", "ns=2;s=" + GetSpindleLoadQuery(sPath, s), 1000, onSpindleLoadChange);
                    m_broker.SubscribeToItem($"Spindle Override [{p}][{s}]", "ns=2;s=" + GetSpindleOverrideQuery(sPath, s), 1000, onSpindleOverrideChange);
                    m_broker.SubscribeToItem($"Spindle Speed [{p}][{s}]", "ns=2;s=" + GetSpindleSpeedQuery(sPath, s), 1000, onSpindleSpeedChange);
                }
            }
        }

        /// <summary>
        /// Uses the m_shChannelCount field and the single m_shToolCount value set by
        /// onToolCountChange, so every channel gets the same number of tool items. Example: a tool
        /// count of 3 queries edges with t = 0, 1 and 2 and names them "[p][1]" to "[p][3]".
        /// </summary>
        protected void processToolCountUpdates()
        { 
            m_broker.UnsubscribeFromSimilarItems("Tool Offset Item ");

            for (int p = 1; p <= m_shChannelCount; p++)
            {
                string sPath = p.ToString();

                for (short t = 0; t < m_shToolCount; t++)
                {
                    m_broker.SubscribeToItem($"Tool Offset Item [{p}][{t+1}]", "ns=2;s=" + GetToolEdgeItemsQuery(sPath, t), 1000, onToolOffsetItemChange);
                }
            }
        }



        /// <summary>
        /// Scans the display name for each bracketed digit run and returns the first one that fits
        /// in an int. Example: "Spindle Speed [2][1]" gives 2. If there is no match, or every run
        /// overflows, the result is 0, because int.TryParse resets its out value to 0 on failure.
        /// Callers treat 0 as "skip this notification".
        /// </summary>
        protected int getPathFromMonitoredItem(MonitoredItem p_oItem)
        {
            var matches = Regex.Matches(p_oItem.DisplayName, @"\[(?<path>\d+)\]");
            int iPath = 0;

            foreach (var item in matches)
            {
                if (int.TryParse(((Match)item).Groups["path"].Value, out iPath))
                {
                    break;
                }
            }

            return iPath;
        }

        /// <summary>
        /// Returns the string form of the notification's Value, or null when either the
        /// notification or its Value is null. The mapper, when given, is also called with that
        /// null, so a mapper must accept null input.
        /// </summary>
        protected string getValueFromMonitoredItem(MonitoredItemNotificationEventArgs p_e, Func<string, string> m_fMapper = null)
        {
            string sResult = null;

            sResult = ((MonitoredItemNotification)p_e.NotificationValue)?.Value?.ToString();
            sResult = (m_fMapper != null) ? m_fMapper.Invoke(sResult) : sResult;

            return sResult;
        }

        /// <summary>
        /// Stores the value under the channel taken from the display name and returns it. It
        /// returns null, and writes and tracks nothing, when the channel is 0. It also returns null
        /// after storing and tracking when the value itself is null. The cast through object only
        /// succeeds when T can hold a string, so any other T throws InvalidCastException at run
        /// time.
        /// </summary>
        protected string getValueFromMonitoredItemWithPath<T>(MonitoredItem p_oItem, MonitoredItemNotificationEventArgs p_e, ConcurrentDictionary<int, T> p_dict, Func<string, string> m_fMapper = null) where T : class
        {
            string sResult = null;
            int iPath = getPathFromMonitoredItem(p_oItem);

            if (iPath > 0)
            {
                sResult = ((MonitoredItemNotification)p_e.NotificationValue)?.Value?.ToString();
                sResult = (m_fMapper != null) ? m_fMapper.Invoke(sResult) : sResult;
                p_dict[iPath] = (T)(object)sResult;

                m_broker.TrackSubscribedItem(p_oItem);
            }

            return sResult;
        }

        /// <summary>
        /// Two-level version of the channel store: both the channel and the second index must be
        /// above 0, or nothing is written or tracked and null is returned. The inner dictionary for
        /// a channel is created on its first value.
        /// </summary>
        protected string getValueFromMonitoredItemWithPathAndAxis(MonitoredItem p_oItem, MonitoredItemNotificationEventArgs p_e, ConcurrentDictionary<int, ConcurrentDictionary<int, string>> p_dict, Func<string, string> m_fMapper = null)
        {
            string sResult = null;
            int iPath = getPathFromMonitoredItem(p_oItem);

            if (iPath > 0)
            {
                int iAxis = getAxisFromMonitoredItem(p_oItem);

                if (iAxis > 0)
                {
                    if (!p_dict.ContainsKey(iPath))
                    {
                        p_dict[iPath] = new ConcurrentDictionary<int, string>();
                    }

                    sResult = ((MonitoredItemNotification)p_e.NotificationValue)?.Value?.ToString();
                    sResult = (m_fMapper != null) ? m_fMapper.Invoke(sResult) : sResult;

                    p_dict[iPath][iAxis] = sResult;

                    m_broker.TrackSubscribedItem(p_oItem);
                }
            }

            return sResult;
        }

        /// <summary>
        /// Matches each "[n][m]" pair and keeps m from the last match, or 0 if none. A failed parse
        /// on that last match also leaves 0. Example: "Tool Offset Item [1][4]" gives 4, and "Geo
        /// Axis Name [2][3]" gives 3.
        /// </summary>
        protected int getAxisFromMonitoredItem(MonitoredItem p_oItem)
        {
            var matches = Regex.Matches(p_oItem.DisplayName, @"\[(?<path>\d+)\]\[(?<axis>\d+)\]");
            int iAxis = 0;

            foreach (var item in matches)
            {
                int.TryParse(((Match)item).Groups["axis"].Value, out iAxis);
            }

            return iAxis;
        }

        /// <summary>
        /// Captures everything between the first index's closing bracket and the last "]", because
        /// ".+" is greedy. Example: "Item [1][abc]" gives "abc", while "Item [1][a][b]" gives
        /// "a][b". It returns an empty string when there is no match.
        /// </summary>
        protected string getPlcPathFromMonitoredItem(MonitoredItem p_oItem)
        {
            var matches = Regex.Matches(p_oItem.DisplayName, @"\[(?<path>\d+)\]\[(?<plcpath>.+)\]");
            string sPlcPath = string.Empty;

            foreach (var item in matches)
            {
                sPlcPath = ((Match)item).Groups["plcpath"].Value;
            }

            return sPlcPath;
        }



        /// <summary>
        /// A single value for the whole controller, not per channel. Text that double.TryParse
        /// can't read under the current culture, including null, is stored as 0.
        /// </summary>
        private void onActiveToolLengthChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_dActiveToolLength = double.TryParse(getValueFromMonitoredItem(e), out var dActiveToolLength) ? dActiveToolLength : 0;
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        /// <summary>
        /// Stored per channel. A value that doesn't fit a short, or is not numeric, becomes 0, so 0
        /// can't be told apart from a failed parse.
        /// </summary>
        private void onActiveToolNumberChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                m_dictActiveToolNumbers[iPath] = short.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var shActiveToolNumber) ? shActiveToolNumber : (short)0;
                
                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        private void onActiveToolRadiusChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_dActiveToolRadius = double.TryParse(getValueFromMonitoredItem(e), out var dActiveToolRadius) ? dActiveToolRadius : 0;
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onActiveWorkOffsetChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictActiveWorkOffsets, GetMappedWorkOffsetName);
        }

        private void onAlarmCodeChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                m_dictAlarmCodes[iPath] = short.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var shAlarmCode) ? shAlarmCode : (short)0;

                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        /// <summary>
        /// The count is stored before processAlarmUpdates runs, and that call happens on every
        /// notification, even when the count is unchanged.
        /// </summary>
        private void onAlarmCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_shAlarmCount = short.TryParse(getValueFromMonitoredItem(e), out var shAlarmCount)? shAlarmCount : (short)0;
            m_broker.TrackSubscribedItem(monitoredItem);

            processAlarmUpdates();
        }

        /// <summary>
        /// Like the alarm count handler, this stores the number first and then rebuilds the alarm
        /// items, so both notifications trigger the same rebuild.
        /// </summary>
        private void onAlarmLastNumberChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_iAlarmLastNumber = int.TryParse(getValueFromMonitoredItem(e), out var iAlarmLastNumber) ? iAlarmLastNumber : 0;
            m_broker.TrackSubscribedItem(monitoredItem);
            
            processAlarmUpdates();
        }

        private void onAlarmStatusChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                m_dictAlarmStatuses[iPath] = short.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var shAlarmStatus) ? shAlarmStatus : (short)0;

                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        private void onAxisFeedrateChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPathAndAxis(monitoredItem, e, m_dictAxisFeedrates);
        }

        private void onBlockNumberChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictBlockNumbers);
        }

        private void onBlockSkipChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sBlockSkip = getValueFromMonitoredItem(e);
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        /// <summary>
        /// processToolCountUpdates loops over this field, so the tool items only cover the channels
        /// known here.
        /// </summary>
        private void onChannelCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_shChannelCount = short.TryParse(getValueFromMonitoredItem(e), out var shChannelCount) ? shChannelCount : (short)0;

            m_broker.TrackSubscribedItem(monitoredItem);

            processChannelCountUpdates();
        }

        private void onControllerModeChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictControllerModes, GetMappedControllerMode);
        }

        private void onCoolantOnOffChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sCoolantOnOff = getValueFromMonitoredItem(e, GetMappedCoolantMode);
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onCycleStatusChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictCycleStatuses);
        }

        private void onDryRunChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictDryRuns);
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false", in any case. A numeric "1", null or other
        /// text all map as "0", so the mapper only ever sees "1" or "0".
        /// </summary>
        private void onEmergencyStopChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sEmergencyStop = GetMappedEstopState((bool.TryParse(getValueFromMonitoredItem(e), out var bIsOn) ? (bIsOn ? "1" : "0") : "0").ToString());
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onFeedHoldChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictFeedHolds);
        }

        private void onFeedrateOverrideChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictFeedrateOverrides);
        }

        /// <summary>
        /// The count is stored for this channel, but processGeoAxisUpdates then rebuilds the
        /// geo-axis items for all channels.
        /// </summary>
        private void onGeoAxisCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                m_dictGeoAxisCounts[iPath] = short.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var shGeoAxisCount) ? shGeoAxisCount : (short)0;

                m_broker.TrackSubscribedItem(monitoredItem);

                processGeoAxisUpdates();
            }
        }

        /// <summary>
        /// The value holds every axis name of the channel at once. GetArray splits it, and the
        /// parts are stored under keys from 1, so names ["X","Y","Z"] land at 1, 2 and 3. Keys
        /// beyond the new length keep their older values.
        /// </summary>
        private void onGeoAxisNameChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0 && getAxisFromMonitoredItem(monitoredItem) > 0)
            {
                if (!m_dictGeoAxisNames.ContainsKey(iPath))
                {
                    m_dictGeoAxisNames[iPath] = new ConcurrentDictionary<int, string>();
                }

                var geoAxisNames = GetArray(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString());

                for (int a = 0; a < geoAxisNames.Length; a++)
                {
                    m_dictGeoAxisNames[iPath][a+1] = geoAxisNames[a];
                }

                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        /// <summary>
        /// The unit code is parsed as an int, and text that is not numeric is passed to
        /// GetMappedUnit as 0.
        /// </summary>
        private void onGlobalUnitChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sGlobalUnit = GetMappedUnit(int.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var iGlobalUnit)? iGlobalUnit : 0);
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onGlobalUserFrameCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_shGlobalUserFrameCount = short.TryParse(getValueFromMonitoredItem(e), out var shGlobalUserFrameCount)? shGlobalUserFrameCount : (short)0;
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onLineChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sLine = getValueFromMonitoredItem(e);
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onLineNumberChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sLineNumber = getValueFromMonitoredItem(e);
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onLineNumberPointerChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sLineNumberPointer = getValueFromMonitoredItem(e);
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        /// <summary>
        /// The count is stored as a string per channel. processMachineAxisUpdates runs only when a
        /// value was stored and was not null, and it rebuilds every channel.
        /// </summary>
        private void onMachineAxisCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            if(getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictMachineAxisCounts) != null)
            {
                processMachineAxisUpdates();
            }
        }

        private void onMainProgramChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictMainPrograms);
        }

        private void onMainProgramPathChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictMainProgramPaths);
        }

        private void onOptionalStopChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictOptionalStops);
        }

        /// <summary>
        /// Works out where this parameter block starts from the node identifier, then spreads the
        /// array value over consecutive keys. The identifier must contain a "[" after its last "/",
        /// otherwise Substring throws.
        /// </summary>
        private void onParametersChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                string sIdentifier = monitoredItem.ResolvedNodeId.Identifier.ToString();
                int iPathStartIndex = sIdentifier.LastIndexOf("/");
                int iPathEndIndex = sIdentifier.LastIndexOf("[");
                string sPath = sIdentifier.Substring(iPathStartIndex + 1, iPathEndIndex - iPathStartIndex - 1);
                string sIndex = string.Empty;
                int iIndex = 0;

                // Example: an identifier ending "Name[x,5,3]" splits after "[" into "x", "5" and
                // "3]". The second-to-last part "5" is the index, and it becomes 4 below, so three
                // values are stored at keys 4, 5 and 6.
                string[] parts = sIdentifier.Substring(iPathEndIndex + 1).Split(new string[] { "," }, StringSplitOptions.None);

                if(parts.Length >= 2)
                {
                    // With fewer than two parts the index stays empty, which parses to 0, and the
                    // values are stored from key 0.
                    sIndex = parts[parts.Length - 2].Trim();
                }

                int.TryParse(sIndex, out iIndex);

                // Turns the 1-based index into a 0-based key. An index of 0 or one that fails to
                // parse stays 0.
                if (iIndex > 0)
                {
                    iIndex--;
                }

                var parameters = GetArray(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString());

                // An empty or null array leaves the stored parameters as they are, but the item is
                // still tracked below.
                if (parameters != null && parameters.Any())
                {
                    if (!m_dictParameters.Any(x => x.Key == iPath))
                    {
                        m_dictParameters[iPath] = new ConcurrentDictionary<int, string>();
                    }

                    for (int p = 0; p < parameters.Length; p++)
                    {
                        m_dictParameters[iPath][p+iIndex] = parameters[p];
                    }
                }

                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        private void onPartCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictPartCounts);
        }

        private void onPathFeedrateChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictPathFeedrates);
        }

        /// <summary>
        /// Unlike the emergency stop handler, a value that is not a bool is stored as an empty
        /// string rather than "0".
        /// </summary>
        private void onProgramStopChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_sProgramStop = bool.TryParse(getValueFromMonitoredItem(e), out var bIsOn) ? (bIsOn ? "1" : "0") : string.Empty;
            m_broker.TrackSubscribedItem(monitoredItem);
        }

        private void onRapidFeedrateOverrideChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                // Stored as a bool per channel, and anything but "true" or "false" becomes false.
                m_dictRapidFeedrateOverrides[iPath] = bool.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var bIsRapidFeedrateOverride) ? bIsRapidFeedrateOverride : false;
                
                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }
        private void onRapidOverrideChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictRapidOverrides);
        }

        private void onRunningStateChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                // The raw string, which may be null, goes straight to GetMappedRunState without a
                // parse.
                m_dictRunningStates[iPath] = GetMappedRunState(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString());
                m_broker.TrackSubscribedItem(monitoredItem);
            }
        }

        private void onSingleBlockChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictSingleBlocks);
        }

        /// <summary>
        /// After storing the count for this channel, processSpindleCountUpdates rebuilds the
        /// spindle items for all channels.
        /// </summary>
        private void onSpindleCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                m_dictSpindleCounts[iPath] = short.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var shSpindleCount) ? shSpindleCount : (short)0;

                m_broker.TrackSubscribedItem(monitoredItem);

                processSpindleCountUpdates();
            }
        }

        private void onSpindleDirectionChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPathAndAxis(monitoredItem, e, m_dictSpindleDirections, GetMappedSpindleDirection);
        }

        private void onSpindleLoadChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPathAndAxis(monitoredItem, e, m_dictSpindleLoads);
        }

        private void onSpindleOverrideChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPathAndAxis(monitoredItem, e, m_dictSpindleOverrides);
        }

        private void onSpindleSpeedChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPathAndAxis(monitoredItem, e, m_dictSpindleSpeeds);
        }

        private void onSubProgramChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPath(monitoredItem, e, m_dictSubPrograms);
        }

        /// <summary>
        /// Follows the same path-and-axis rules as getValueFromMonitoredItemWithPathAndAxis, but
        /// stores a mapped unit instead of the raw text. Text that is not numeric is mapped as unit
        /// 0.
        /// </summary>
        private void onToolBaseAbsolutePositionUnitChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                int iAxis = getAxisFromMonitoredItem(monitoredItem);

                if (iAxis > 0)
                {
                    if (!m_dictToolBaseAbsolutePositionUnits.ContainsKey(iPath))
                    {
                        m_dictToolBaseAbsolutePositionUnits[iPath] = new ConcurrentDictionary<int, string>();
                    }

                    m_dictToolBaseAbsolutePositionUnits[iPath][iAxis] = GetMappedUnit(int.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var iUnit)? iUnit : 0);
                    m_broker.TrackSubscribedItem(monitoredItem);
                }
            }
        }

        private void onToolBaseAbsolutePositionValueChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPathAndAxis(monitoredItem, e, m_dictToolBaseAbsolutePositionValues);
        }

        /// <summary>
        /// Same steps as the absolute position unit handler, writing to the machine position unit
        /// dictionary instead.
        /// </summary>
        private void onToolBaseMachinePositionUnitChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                int iAxis = getAxisFromMonitoredItem(monitoredItem);

                if (iAxis > 0)
                {
                    if (!m_dictToolBaseMachinePositionUnits.ContainsKey(iPath))
                    {
                        m_dictToolBaseMachinePositionUnits[iPath] = new ConcurrentDictionary<int, string>();
                    }

                    m_dictToolBaseMachinePositionUnits[iPath][iAxis] = GetMappedUnit(int.TryParse(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString(), out var iUnit)? iUnit : 0);
                    m_broker.TrackSubscribedItem(monitoredItem);
                }
            }
        }

        private void onToolBaseMachinePositionValueChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            getValueFromMonitoredItemWithPathAndAxis(monitoredItem, e, m_dictToolBaseMachinePositionValues);
        }

        /// <summary>
        /// TryParse writes straight into m_shToolCount and sets it to 0 on failure, so the
        /// conditional assigns the same value again. The tool items are rebuilt after every
        /// notification.
        /// </summary>
        private void onToolCountChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            m_shToolCount = short.TryParse(getValueFromMonitoredItem(e), out m_shToolCount) ? m_shToolCount : (short)0;
            m_broker.TrackSubscribedItem(monitoredItem);

            processToolCountUpdates();
        }

        /// <summary>
        /// The second index here is the tool number, t+1 from processToolCountUpdates. The
        /// channel's inner dictionary is created before the tool index is checked, so a name
        /// without a valid second index still leaves an empty entry. Each notification replaces the
        /// whole queue built by GetConcurrentQueue rather than adding to it.
        /// </summary>
        private void onToolOffsetItemChange(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
        {
            int iPath = getPathFromMonitoredItem(monitoredItem);

            if (iPath > 0)
            {
                if (!m_dictToolOffsetItems.ContainsKey(iPath))
                {
                    m_dictToolOffsetItems[iPath] = new ConcurrentDictionary<int, ConcurrentQueue<string>>();
                }

                int iAxis = getAxisFromMonitoredItem(monitoredItem);

                if (iAxis > 0)
                {
                    m_dictToolOffsetItems[iPath][iAxis] = GetConcurrentQueue(((MonitoredItemNotification)e.NotificationValue)?.Value?.ToString());
                    m_broker.TrackSubscribedItem(monitoredItem);
                }
            }
        }
    }
}
