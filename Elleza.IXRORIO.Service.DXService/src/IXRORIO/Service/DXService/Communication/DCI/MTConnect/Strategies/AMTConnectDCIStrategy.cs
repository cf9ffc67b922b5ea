using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.MTConnect;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml;
using DiscreteData = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DiscreteData;
using ToolOffsetsRequest = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ToolOffsetsRequest;
using WorkOffsetsRequest = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.WorkOffsetsRequest;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using KeyEventListRequest = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest;
using PlaybackBuffered = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered;
using PlaybackStopRequest = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies
{
    /// <summary>
    /// This class is the abstract base class for all MTConnect strategies
    /// </summary>
    public abstract class AMTConnectDCIStrategy : IDCIMessageProcess
    {
        #region Fields

        /// <summary>
        /// Gets/sets the axis types (incremental command, feedback position etc.) that should be collected in the MTConnect mapping
        /// </summary>
        private IEnumerable<CStringDictionaryWDC> m_maps;

        /// <summary>
        /// Gets/sets the host name of the machine
        /// </summary>
        protected string m_host;

        /// <summary>
        /// Gets/sets the port number of the machine
        /// </summary>
        protected int m_port;

        /// <summary>
        /// Gets/sets the machine name (GUID)
        /// </summary>
        protected string m_deviceName;

        /// <summary>
        /// Gets/sets the current URI for the MTConnect agent
        /// </summary>
        protected string m_currentURI;

        /// <summary>
        /// Gets/sets the XML root element
        /// </summary>
        protected XmlNode m_root;

        /// <summary>
        /// Gets/sets the XML name space manager
        /// </summary>
        protected XmlNamespaceManager m_manager;

        /// <summary>
        /// Gets/sets parent name (for logging)
        /// </summary>
        protected string m_sParentName;

        /// <summary>
        /// Gets/sets parent guid (for logging)
        /// </summary>
        protected string m_sParentGuid;

        /// <summary>
        /// Gets/sets the status cycling constants
        /// </summary>
        protected static readonly string STATUS_CYCLING = "ACTIVE";


        /// <summary>
        /// Gets/sets the unavailable constant
        /// </summary>
        protected static readonly string UNAVAILABLE = "UNAVAILABLE";
        protected static readonly string UNKNOWN = "Unknown";

        /// <summary>
        /// Gets/sets connection fail
        /// </summary>
        protected bool m_bConnectionFail;

        /// <summary>
        /// Gets/sets the connection state
        /// </summary>
        protected VPLCCommunicationState m_enumConnectionState;

        #endregion

        #region Abstract methods

        /// <summary>
        /// Gets active alarms
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered active alarms for each supplied path</returns>
        public abstract Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the axis feedrates
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered axis feedrates for each supplied path</returns>
        public abstract Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the axis feedtypes
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the axis feedtypes for each supplied path</returns>
        public abstract Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the axis positions
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered axis positions for each supplied path</returns>
        public abstract Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the block numbers
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the block numbers for each supplied path</returns>
        public abstract Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the block skips
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the block skips for each supplied path</returns>
        public abstract Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the controller modes
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the controller modes for each supplied path</returns>
        public abstract Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the coolant on offs
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the coolant on offs for each supplied path</returns>
        public abstract Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the cycle statuses
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the cycle statuses for each supplied path</returns>
        public abstract Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the dry runs
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the dry runs for each supplied path</returns>
        public abstract Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the estop states
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the estop states for each supplied path</returns>
        public abstract Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the feedrate overrides
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the feedrate overrides for each supplied path</returns>
        public abstract Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the lines
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the lines for each supplied path</returns>
        public abstract Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the line numbers
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the line numbers for each supplied path</returns>
        public abstract Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the main programs
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the main programs for each supplied path</returns>
        public abstract Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the optional stops
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the optional stops for each supplied path</returns>
        public abstract Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the optional stop button engageds
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the optional stop button engageds for each supplied path</returns>
        public abstract Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the optional stop states
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the optional stop states for each supplied path</returns>
        public abstract Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the path feedrates
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the path feedrates for each supplied path</returns>
        public abstract Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the program names
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the program names for each supplied path</returns>
        public abstract Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the program stops
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the program stops for each supplied path</returns>
        public abstract Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the rapid overrides
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the rapid overrides for each supplied path</returns>
        public abstract Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the running states
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the running states for each supplied path</returns>
        public abstract Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the single blocks
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the single blocks for each supplied path</returns>
        public abstract Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the spindle directions
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered spindle directions for each supplied path</returns>
        public abstract Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the spindle loads
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered spindle loads for each supplied path</returns>
        public abstract Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the spindle load percents
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered spindle load percents for each supplied path</returns>
        public abstract Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the spindle overrides
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered spindle overrides for each supplied path</returns>
        public abstract Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the spindle speeds
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing layered spindle speeds for each supplied path</returns>
        public abstract Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the sub program names
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the sub program names for each supplied path</returns>
        public abstract Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the tool diameter offsets
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the tool diameter offsets for each supplied path</returns>
        public abstract Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the tool ids
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the tool ids for each supplied path</returns>
        public abstract Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the tool length offsets
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the tool length offsets for each supplied path</returns>
        public abstract Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// Gets the work offsets
        /// </summary>
        /// <param name="p_lstTools">The tools to set (e.g. XML node and name space manager)</param>
        /// <param name="p_lstPaths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A dictionary containing the work offsets for each supplied path</returns>
        public abstract Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        #endregion

        /// <summary>
        /// Gets the connection state
        /// </summary>
        public VPLCCommunicationState ConnectionState
        {
            get { return m_enumConnectionState; }
            set { m_enumConnectionState = value; }
        }

        /// <summary>
        /// Gets the current URI for the MTConnect agent
        /// </summary>
        public string CurrentURI
        {
            get
            {
                // The URI is built lazily on first use and then cached. Assigning null or empty
                // through the setter makes the next read rebuild it from host, port and device
                // name.
                if (string.IsNullOrEmpty(m_currentURI))
                {
                    // Without a device name, the agent's /current for all devices is used. With a
                    // name, the request is scoped to /{device}/current.
                    if (string.IsNullOrWhiteSpace(m_deviceName))
                    {
                        m_currentURI = string.Format("http://{0}:{1}/current", m_host, m_port);
                    }
                    else
                    {
                        m_currentURI = string.Format("http://{0}:{1}/{2}/current", m_host, m_port, m_deviceName);
                    }
                }

                return m_currentURI;
            }
            set
            {
                m_currentURI = value;
            }
        }

        public bool ConnectionFail { get => m_bConnectionFail; set => m_bConnectionFail = value; }

        #region Generators

        /// <summary>
        /// Gets an empty active alarm
        /// </summary>
        /// <param name="p_version">The protocol version</param>
        /// <returns>An empty active alarm</returns>
        protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
        {
            // A single Unknown alarm is returned so a subscribed alarm field is never empty.
            return new List<Alarm>()
            {
                new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE)
            };
        }

        /// <summary>
        /// Gets empty axis positions
        /// </summary>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A list containing one empty axis position</returns>
        protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
        {
            var axisPositions = new AxisPositionsFactory(p_version).Create();
            axisPositions.Axis = Constants.UNKNOWN_VALUE;
            // A single placeholder axis with one Unknown position entry is returned.
            axisPositions.PositionsData = new List<PositionData>()
            {
                new PositionData()
                {
                    Name = Constants.UNKNOWN_VALUE,
                    Unit = Constants.UNKNOWN_VALUE,
                    Value = Constants.UNKNOWN_VALUE,
                }
            };

            return new List<AxisPositions>() { axisPositions };
        }

        /// <summary>
        /// Gets the empty list value
        /// </summary>
        public static IEnumerable<string> EmptyList
        {
            get
            {
                // A new list is returned on every read, so callers cannot modify a shared
                // instance.
                return new List<string>()
                {
                    Constants.UNKNOWN_VALUE,
                };
            }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="p_maps">Gets/sets the data item to map to</param>
        /// <param name="p_host">The IP to connect to</param>
        /// <param name="p_port">The port to connect to</param>
        /// <param name="p_deviceName">The optional device name</param>
        /// <param name="p_sParentName">Gets/sets parent name (for logging)</param>
        /// <param name="p_sParentGuid">Gets/sets parent guid (for logging)</param>
        public AMTConnectDCIStrategy(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_deviceName, string p_sParentName, string p_sParentGuid)
        {
            m_maps = p_maps;
            m_host = p_host;
            m_port = p_port;
            m_deviceName = p_deviceName;
            m_sParentName = p_sParentName;
            m_sParentGuid = p_sParentGuid;
        }

        /// <summary>
        ///  Gets value indicating whether the message is handled by this strategy
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <returns>True if the request is handled by this message, False otherwise</returns>
        public virtual bool HandlesRequest(ADCIMessage p_request)
        {
            // A request is handled only when it is one of the listed types and its category
            // description is also a key in the configured maps. Either condition failing makes the
            // strategy decline.
            return (p_request is CNCProgramRequest ||
                    p_request is CNCProgramNumberRequest ||
                    p_request is ParameterFileRequest ||
                    p_request is ParameterRequest ||
                    p_request is PositionsRequest ||
                    p_request is SystemInfoRequest ||
                    p_request is SystemVariableRequest ||
                    p_request is ToolOffsetsRequest ||
                    p_request is Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest ||
                    p_request is WorkOffsetsRequest) && m_maps.Any(x => x.Key.Equals(p_request.MsgCategory.GetDescription()));
        }

        /// <summary>
        /// Gets the path names
        /// </summary>
        /// <param name="p_params">The XML root node and the name space manager</param>
        /// <returns>The path names</returns>
        public virtual List<string> GetPathNames(List<object> p_params)
        {
            List<string> pathNames = new List<string>();
            // A null or empty parameter list returns no paths and does not contact the agent.
            if (p_params == null || p_params.Count == 0)
            {
                return pathNames;
            }

            // The first element must be the root node and the optional second element the
            // namespace manager. When the root is missing, a fresh document is fetched from the
            // agent, and nsManager is replaced by that fetch.
            XmlNode root = p_params[0] as XmlNode;
            XmlNamespaceManager nsManager = p_params.Count > 1 ? p_params[1] as XmlNamespaceManager : null;
            if (root == null)
            {
                root = MTConnectBroker.GetRoot(CurrentURI, out nsManager);
            }

            XmlNodeList pathNodes = MTConnectBroker.GetPathComponents(root, nsManager);
            // A failed fetch, indicated by a null root, yields an empty list instead of an
            // exception.
            if (root != null && pathNodes != null)
            {
                foreach (XmlNode node in pathNodes)
                {
                    // Path components without a componentId, or with an empty one, are skipped.
                    string pathName = node.Attributes?.GetNamedItem("componentId")?.Value;
                    if (!string.IsNullOrEmpty(pathName))
                    {
                        pathNames.Add(pathName);
                    }
                }
            }

            return pathNames;
        }

        /// <summary>
        /// Handles process AssociatedId
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version"></param>
        /// <returns>AssociatedId message</returns>
        public virtual ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
        {
            // The message is echoed back unchanged. Derived strategies may override this.
            return p_request;
        }

        /// <summary>
        /// Handles process authenticate
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_settings">The DCI Client settings</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>An authenticate message</returns>
        public virtual ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process CNC program
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A CNC program message</returns>
        public virtual ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
        {
            // Not supported by this strategy. The same request id is answered with an error
            // message and no exception is raised.
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles process CNC program number
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A CNC program number message</returns>
        public virtual ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles process data subscriptions stop
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_settings">The DCI Client settings</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>A data subscriptions stop message</returns>
        public virtual ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process data subscriptions update
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_settings">The DCI Client settings</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A data subscriptions update message</returns>
        public virtual ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process error
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_message">The message</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>An error message</returns>
        public virtual ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process key event list
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>An key events list message</returns>
        public virtual ADCIMessage ProcessKeyEventList(KeyEventListRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process parameter file
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A parameter file message</returns>
        public virtual ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles process parameters
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A parameters message</returns>
        public virtual ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles process ping
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>A ping message</returns>
        public virtual ADCIMessage ProcessPing(Ping p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process playback
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>A playback message</returns>
        public virtual ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process playback buffered
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>A playback buffered message</returns>
        public virtual ADCIMessage ProcessPlaybackBuffered(PlaybackBuffered p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process playback stop
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>A playback stop message</returns>
        public virtual ADCIMessage ProcessPlaybackStop(PlaybackStopRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process poll rate
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_settings">The DCI Client settings</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>A poll rate message</returns>
        public virtual ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process positions
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A positions message</returns>
        public virtual ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
        {
            AxisPositionsFactory axisPositionsFactory = new AxisPositionsFactory(p_version);
            PositionDataFactory positionDataFactory = new PositionDataFactory(p_version);
            PositionsPathFactory positionsPathFactory = new PositionsPathFactory(p_version);
            PositionsResponseFactory positionsResponseFactory = new PositionsResponseFactory(p_version);

            IDCIMessageProperties properties = p_request as IDCIMessageProperties;
            // The response is built up front with the request's paths and ids so that the fallback
            // in the catch has something to fill.
            ADCIMessage msg = positionsResponseFactory.Create(p_request.MachineID,
                                                              p_request.MachineName,
                                                              (p_request as ADCIRequestMessage).Paths,
                                                              properties?.AssociatedId,
                                                              properties?.ClientId);

            PositionsResponse response = msg as PositionsResponse;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;

            try
            {
                // GetRoot fetches the current document from the agent on every request, with no
                // caching across calls. A null root is turned into an exception so it is handled
                // like any other read failure.
                XmlNode root = MTConnectBroker.GetRoot(CurrentURI, out XmlNamespaceManager nsManager);
                if (root == null)
                {
                    throw new NullReferenceException("Could not read data from the machine!");
                }

                response.Paths = getAxisPositions(root, nsManager, p_request?.Paths?.ToList(), p_version);
            }
            catch (Exception ex)
            {
                // A recognised connection error replaces the whole response with the message
                // returned by the handler. Anything else keeps the positions response and reports
                // a single Unknown path and axis.
                ADCIMessage checkedMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (checkedMsg == null)
                {
                    AxisPositions ap = axisPositionsFactory.Create();
                    ap.Axis = Constants.UNKNOWN_VALUE;

                    PositionData pd = positionDataFactory.Create();
                    pd.Name = Constants.UNKNOWN_VALUE;
                    pd.Unit = Constants.UNKNOWN_VALUE;
                    pd.Value = Constants.UNKNOWN_VALUE;
                    ap.PositionsData = new List<PositionData>() { pd };

                    List<AxisPositions> aps = new List<AxisPositions>() { ap };

                    PositionsPath pp = positionsPathFactory.Create(aps, Constants.UNKNOWN_VALUE);

                    response.Paths = new List<PositionsPath>() { pp };
                }
                else
                {
                    msg = checkedMsg;
                }

                // The error is logged in both branches, even when a connection-error message is
                // returned.
                DXLogger.Equipment(string.Concat("Error returning axis positions: ", ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return msg;
        }

        /// <summary>
        /// Handles process protocol versions
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The pro version</param>
        /// <returns>A protocol versions message</returns>
        public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Hanles process result
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A result message</returns>
        public ADCIMessage ProcessResult(Result p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process supported machines
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A supported machines message</returns>
        public virtual ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles process system info
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A system info message</returns>
        public virtual ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
        {
            List<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path.PathInfo> pathInfos = new List<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path.PathInfo>();

            PathInfoFactory pathInfoFactory = new PathInfoFactory(p_version);
            SystemInfoResponseFactory systemInfoResponseFactory = new SystemInfoResponseFactory(p_version);

            ADCIMessage msg = null;
            SystemInfoResponse response = null;
            try
            {
                XmlNode root = MTConnectBroker.GetRoot(CurrentURI, out XmlNamespaceManager nsManager);
                if (root == null)
                {
                    throw new NullReferenceException("Could not read data from the machine!");
                }

                // The axis count comes from the rotary components only and is capped by the short
                // cast. The same count is given to every path.
                XmlNodeList rotaries = MTConnectBroker.GetRotaryComponents(root, nsManager);
                List<string> paths = GetPathNames(new List<object>() { root, nsManager });

                short axisCount = (short)(rotaries?.Count ?? 0);
                // Machine type, model and the third value are not read from the agent and are
                // always Unknown.
                msg = systemInfoResponseFactory.Create(p_request.MachineID, p_request.MachineName, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);

                response = msg as SystemInfoResponse;
                response.OriginMessageId = p_request.MessageId;
                response.RemoteEndpoint = p_request.RemoteEndpoint;
                // The list is attached before it is filled. Later Add calls, including the one in
                // the catch, show up in the response because the list is shared by reference.
                response.PathInfo = pathInfos;

                foreach (string pathName in paths)
                {
                    // Controller modes are not read here. Each path reports a single Unknown mode.
                    List<string> controllerModes = new List<string>() { Constants.UNKNOWN_VALUE };

                    pathInfos.Add(pathInfoFactory.Create(pathName, axisCount, controllerModes));
                }
            }
            catch (Exception ex)
            {
                // A connection error replaces the response with the handler's message. Otherwise
                // one Unknown path with axis count 0 is appended.
                ADCIMessage checkedMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (checkedMsg == null)
                {
                    if (response == null)
                    {
                        msg = systemInfoResponseFactory.Create(p_request.MachineID, p_request.MachineName, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
                        response = msg as SystemInfoResponse;
                        response.OriginMessageId = p_request.MessageId;
                        response.RemoteEndpoint = p_request.RemoteEndpoint;
                        response.PathInfo = pathInfos;
                    }

                    pathInfos.Add(pathInfoFactory.Create(Constants.UNKNOWN_VALUE,
                                                        (short)0,
                                                        new List<string>() { Constants.UNKNOWN_VALUE }
                                                        ));

                    response.MachineType = Constants.UNKNOWN_VALUE;
                    response.Model = Constants.UNKNOWN_VALUE;
                }
                else
                {
                    msg = checkedMsg;
                }

                DXLogger.Equipment(string.Concat("Error returning system info: ", ex.Message, "."), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return msg;
        }

        /// <summary>
        /// Handles process system variables
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A system variables message</returns>
        public virtual ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles process tool offsets
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A tool offsets message</returns>
        public virtual ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
        {
            List<ToolOffsetPath> paths = new List<ToolOffsetPath>();

            OffsetMeasurementFactory offsetMeasurementFactory = new OffsetMeasurementFactory(p_version);
            OffsetTypeFactory offsetTypeFactory = new OffsetTypeFactory(p_version);
            ToolOffsetFactory toolOffsetFactory = new ToolOffsetFactory(p_version);
            ToolOffsetPathFactory toolOffsetPathFactory = new ToolOffsetPathFactory(p_version);
            ToolOffsetsResponseFactory toolOffsetsResponseFactory = new ToolOffsetsResponseFactory(p_version);

            IDCIMessageProperties properties = p_request as IDCIMessageProperties;
            Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.ToolOffsetsRequest req1_3 = p_request as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.ToolOffsetsRequest;
            ADCIMessage msg = toolOffsetsResponseFactory.Create(p_request.MachineID,
                                                                p_request.MachineName,
                                                                (p_request as ADCIRequestMessage).Paths,
                                                                properties?.AssociatedId,
                                                                properties?.ClientId);

            (msg as ToolOffsetsResponse).Paths = paths;
            (msg as ToolOffsetsResponse).OriginMessageId = p_request.MessageId;
            (msg as ToolOffsetsResponse).RemoteEndpoint = p_request.RemoteEndpoint;

            List<OffsetMeasurement> offsetMeasurements = new List<OffsetMeasurement>()
            {
                offsetMeasurementFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0)
            };

            List<OffsetType> offsetTypes = new List<OffsetType>()
            {
                offsetTypeFactory.Create(offsetMeasurements, Constants.UNKNOWN_VALUE)
            };

            List<ToolOffset> toolOffsets = new List<ToolOffset>()
            {
                toolOffsetFactory.Create(0, offsetTypes)
            };
            try
            {
                XmlNode root = MTConnectBroker.GetRoot(CurrentURI, out XmlNamespaceManager nsManager);
                if (root == null)
                {
                    throw new NullReferenceException("Could not read data from the machine!");
                }

                List<object> toolsBase = new List<object>() { root, nsManager };
                List<string> pathNames = GetPathNames(toolsBase);

                Dictionary<string, string> toolIds = GetToolIdsForPaths(toolsBase, pathNames, p_version);
                Dictionary<string, string> toolDiameterOffsets = GetToolDiameterOffsetsForPaths(toolsBase, pathNames, p_version);
                Dictionary<string, string> toolLenghtOffsets = GetToolLengthOffsetsForPaths(toolsBase, pathNames, p_version);

                // The v1.3 request may narrow the result to specific tools. A null or empty list
                // means no filter. The filter matches on the dictionary value, which here is the
                // tool id.
                if (req1_3?.ToolOffsetList != null && req1_3.ToolOffsetList.Any())
                {
                    // toolIds is rebuilt holding only the paths whose tool matches. A path dropped by the
                    // filter makes the toolIds[pathName] lookup below throw KeyNotFoundException.
                    // That is caught per path and the path gets the default Unknown tool offset.
                    toolIds = toolIds.Where(x => req1_3.ToolOffsetList.Contains(x.Value)).ToDictionary(x => x.Key, x => x.Value);
                }

                foreach (string pathName in pathNames)
                {
                    List<ToolOffset> tos = new List<ToolOffset>();
                    try
                    {
                        // All three lookups index by path name and assume each Get*ForPaths
                        // override returns an entry for every path passed in. A missing key is
                        // handled by the per-path catch.
                        string toolIdStr = toolIds[pathName];
                        string diameterStr = toolDiameterOffsets[pathName];
                        string lengthStr = toolLenghtOffsets[pathName];
                        // An offset counts as present only when the agent text is non-empty and is
                        // not the MTConnect UNAVAILABLE marker. When neither value is present the
                        // path is still added, with an empty tool list.
                        bool isLengthValue = !(string.IsNullOrEmpty(lengthStr) || lengthStr == UNAVAILABLE);
                        bool isDiameterValue = !(string.IsNullOrEmpty(diameterStr) || diameterStr == UNAVAILABLE);

                        if (isLengthValue || isDiameterValue)
                        {
                            // We have one tool
                            List<OffsetType> offsetTypes2 = new List<OffsetType>();
                            // int.Parse throws for a non-numeric tool id such as "UNAVAILABLE" or
                            // the Unknown placeholder. The per-path catch then substitutes the
                            // default offsets for this path only.
                            tos.Add(toolOffsetFactory.Create(int.Parse(toolIdStr), offsetTypes2));

                            if (isLengthValue)
                            {
                                // A length value is provided => add it

                                List<OffsetMeasurement> lengths = new List<OffsetMeasurement>()
                                {
                                    offsetMeasurementFactory.Create("Wear", "mm", decimal.TryParse(lengthStr, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal res) ? res : 0.0m)
                                };
                                offsetTypes2.Add(offsetTypeFactory.Create(lengths, "Tool length"));
                            }
                            if (isDiameterValue)
                            {
                                // A diameter value is provided => add it

                                List<OffsetMeasurement> diameters = new List<OffsetMeasurement>()
                                {
                                    offsetMeasurementFactory.Create("Wear", "mm", decimal.TryParse(diameterStr, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal res) ? res : 0.0m)
                                };
                                // The diameter reading is reported under the offset type "Nose
                                // radius". It is parsed with the same 0.0 fallback as the length.
                                offsetTypes2.Add(offsetTypeFactory.Create(diameters, "Nose radius"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The shared default list is reused for every failing path, so all failing
                        // paths reference the same instance.
                        tos = toolOffsets;
                        DXLogger.Equipment(string.Concat("Error returning tool offsets for path \"", pathName, "\": ", ex.Message, "."), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // Connection errors are rethrown to the outer catch so the whole response
                        // becomes the connection-error message. Any other error only degrades this
                        // one path.
                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                        {
                            throw ex;
                        }
                    }

                    paths.Add(toolOffsetPathFactory.Create(pathName, tos));
                }
            }
            catch (Exception ex)
            {
                // CheckForConnectionError returns null for errors it does not treat as connection
                // errors. In that case the normal response is kept, with an Unknown path appended
                // after any paths already built.
                ADCIMessage checkedMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (checkedMsg == null)
                {
                    paths.Add(toolOffsetPathFactory.Create(Constants.UNKNOWN_VALUE, toolOffsets));
                }
                else
                {
                    msg = checkedMsg;
                }

                DXLogger.Equipment(string.Concat("Error returning tool offsets: ", ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return msg;
        }

        /// <summary>
        /// Handles process variables
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A variables message</returns>
        public virtual ADCIMessage ProcessVariables(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles process work offsets
        /// </summary>
        /// <param name="p_request">The request</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A work offsets message</returns>
        public virtual ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
        {
            List<WorkOffsetPath> paths = new List<WorkOffsetPath>();

            OffsetMeasurementFactory offsetMeasurementFactory = new OffsetMeasurementFactory(p_version);
            WorkOffsetFactory workOffsetFactory = new WorkOffsetFactory(p_version);
            WorkOffsetPathFactory workOffsetPathFactory = new WorkOffsetPathFactory(p_version);
            WorkOffsetsResponseFactory workOffsetsResponseFactory = new WorkOffsetsResponseFactory(p_version);

            IDCIMessageProperties properties = p_request as IDCIMessageProperties;
            Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.WorkOffsetsRequest req1_3 = p_request as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.WorkOffsetsRequest;

            ADCIMessage msg = workOffsetsResponseFactory.Create(p_request.MachineID,
                                                                p_request.MachineName,
                                                                (p_request as ADCIRequestMessage).Paths,
                                                                properties?.AssociatedId,
                                                                properties?.ClientId);

            (msg as WorkOffsetsResponse).Paths = paths;
            (msg as WorkOffsetsResponse).OriginMessageId = p_request.MessageId;
            (msg as WorkOffsetsResponse).RemoteEndpoint = p_request.RemoteEndpoint;


            List<WorkOffset> defaultOffsets = new List<WorkOffset>()
            {
                workOffsetFactory.Create(Constants.UNKNOWN_VALUE, new List<OffsetMeasurement>()
                {
                    offsetMeasurementFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0)
                })
            };
            try
            {
                XmlNode root = MTConnectBroker.GetRoot(CurrentURI, out XmlNamespaceManager nsManager);
                if (root == null)
                {
                    throw new NullReferenceException("Could not read data from the machine!");
                }

                List<string> pathNames = GetPathNames(new List<object>() { root, nsManager });

                foreach (string pathName in pathNames)
                {
                    List<WorkOffset> offsets = new List<WorkOffset>();
                    try
                    {
                        // The work-offset table is read from the controller component, not per
                        // path. Every path therefore receives the same offsets.
                        XmlNodeList tableEntries = MTConnectBroker.GetControllerComponentWorkOffsetTableEntries(root, nsManager);

                        if (tableEntries == null || tableEntries.Count == 0)
                        {
                            // With no table entries, "continue" skips adding this path to the
                            // response, so such a path is absent rather than reported as Unknown.
                            continue;
                        }

                        foreach (XmlNode workOffsetNode in tableEntries)
                        {
                            string workOffset = workOffsetNode.Attributes?.GetNamedItem("key")?.Value;

                            // The v1.3 request may restrict which offset keys are returned. A null
                            // or empty list returns every table entry.
                            if (req1_3?.WorkOffsetList == null || !req1_3.WorkOffsetList.Any() || req1_3.WorkOffsetList.Any(x => x == workOffset))
                            {
                                // The work offset is requested => read it
                                XmlNodeList cellsNodes = workOffsetNode.SelectNodes("./mt:Cell", nsManager);

                                // An entry with no Cell children is skipped entirely, and no empty
                                // WorkOffset is emitted for it.
                                if (cellsNodes != null && cellsNodes.Count != 0)
                                {
                                    List<OffsetMeasurement> measurements = new List<OffsetMeasurement>();
                                    WorkOffset wo = workOffsetFactory.Create(workOffset, measurements);
                                    offsets.Add(wo);

                                    // Loop through the cells
                                    foreach (XmlNode cell in cellsNodes)
                                    {
                                        string subType = cell.Attributes?.GetNamedItem("key")?.Value;
                                        string valueString = cell.InnerText;
                                        // decimal.Parse uses the invariant culture and throws on
                                        // non-numeric text such as UNAVAILABLE. That sends this
                                        // path to the default Unknown offsets through the per-path
                                        // catch.
                                        measurements.Add(offsetMeasurementFactory.Create(subType, "mm", decimal.Parse(valueString, CultureInfo.InvariantCulture)));
                                    }
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        offsets = defaultOffsets;
                        DXLogger.Equipment(string.Concat("Error returning work offsets for path \"", pathName, "\": ", ex.Message, "."), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // As with tool offsets, only connection errors escape the loop. Other
                        // errors leave a single Unknown offset for this path.
                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                        {
                            throw ex;
                        }
                    }

                    paths.Add(workOffsetPathFactory.Create(pathName, offsets));
                }
            }
            catch (Exception ex)
            {
                // For non-connection errors, an Unknown path is appended after whatever paths were
                // already built.
                ADCIMessage checkedMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (checkedMsg == null)
                {
                    paths.Add(workOffsetPathFactory.Create(Constants.UNKNOWN_VALUE, defaultOffsets));
                }
                else
                {
                    msg = checkedMsg;
                }

                DXLogger.Equipment(string.Concat("Error returning work offsets: ", ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return msg;
        }

        #region Ctrl

        /// <summary>
        /// Gets the subscription notification
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <param name="p_endpoint">The end point</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>The subscription notification</returns>
        public virtual DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
        {
            // The base implementation produces no notification.
            return null;
        }

        /// <summary>
        /// Gets the subscribed discrete data
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <param name="p_paths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>The subscribed discrete data</returns>
        public virtual Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, DiscreteData> data = new Dictionary<string, Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DiscreteData>();

            DiscreteDataFactory discreteDataFactory = new DiscreteDataFactory(p_version);

            try
            {
                // Only subscriptions whose description matches a key in the configured maps are
                // served. A subscription with no mapping is silently left out of the returned
                // data, and it does not cause an error.
                var relevantContract = p_subscription.StreamedDataSubscriptions?.Where(r => m_maps.Any(x => x.Key.Equals(r.GetDescription())));

                // The agent is queried only when at least one subscription is mapped. With no
                // relevant subscription the method returns an empty dictionary without any network
                // access.
                if (relevantContract != null && relevantContract.Count() > 0)
                {
                    XmlNode root = MTConnectBroker.GetRoot(CurrentURI, out XmlNamespaceManager nsManager);
                    if (root == null)
                    {
                        throw new NullReferenceException("Could not read data from the machine!");
                    }

                    List<object> toolsBase = new List<object>() { root, nsManager };
                    // A null or empty path list means "all paths". The paths are then taken from
                    // the componentId attributes in the agent document that was just read, so
                    // callers see the same names the agent reports.
                    if (p_paths == null || !p_paths.Any())
                    {
                        p_paths = GetPathNames(toolsBase);
                    }

                    // Every path gets a fresh discrete-data entry before any value is filled in.
                    // The per-subscription lambdas index data[x.Key] directly, so a dictionary key
                    // returned by a getter that is not in p_paths throws KeyNotFoundException.
                    // That exception is logged and rethrown, which sends every path to the
                    // empty-discrete fallback. Duplicate names in p_paths make Add throw
                    // ArgumentException, with the same result.
                    p_paths.ForEach(x => data.Add(x, discreteDataFactory.Create()));

                    foreach (DCIStreamedDataSubscription dsc in relevantContract)
                    {
                        // The enum name is captured before the switch so the log line can say
                        // which subscription failed.
                        string sDSC = dsc.ToString();
                        try
                        {
                            switch (dsc)
                            {
                                case DCIStreamedDataSubscription.ActiveAlarms:
                                    GetActiveAlarmsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].ActiveAlarms = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.AxisFeedRates:
                                    GetAxisFeedRatesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].AxisFeedRates = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.AxisFeedType:
                                    GetAxisFeedTypesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].AxisFeedType = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.AxisPositions:
                                    GetAxisPositionsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].AxisPositions = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.BlockNumber:
                                    // BlockNumber exists only on the v1.2 discrete-data type. The
                                    // cast assumes the factory created at least that version for
                                    // p_version. With an older version the "as" yields null, the
                                    // assignment throws, and the whole notification falls back to
                                    // empty data.
                                    GetBlockNumbersForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).BlockNumber = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.BlockSkip:
                                    GetBlockSkipsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].BlockSkip = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.ControllerMode:
                                    GetControllerModesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].ControllerMode = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.CoolantOnOff:
                                    GetCoolantOnOffsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].CoolantOnOff = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.CycleStatus:
                                    GetCycleStatusesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].CycleStatus = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.DryRun:
                                    GetDryRunsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].DryRun = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.EstopState:
                                    GetEstopStatesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].EstopState = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.FeedRateOverrides:
                                    GetFeedrateOverridesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].FeedRateOverride = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.Line:
                                    GetLinesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].Line = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.LineNumber:
                                    GetLineNumbersForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].LineNumber = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.MainProgram:
                                    GetMainProgramsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].MainProgram = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.OptionalStop:
                                    GetOptionalStopsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].OptionalStop = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.OptionalStopButtonEngaged:
                                    // OptionalStopButtonEngaged and OptionalStopState exist only
                                    // on the v1.3 discrete-data type. The same version dependency
                                    // applies as for BlockNumber.
                                    GetOptionalStopButtonEngagedsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData).OptionalStopButtonEngaged = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.OptionalStopState:
                                    GetOptionalStopStatesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData).OptionalStopState = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.PathFeedRates:
                                    GetPathFeedRatesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].PathFeedRate = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.ProgramName:
                                    GetProgramNamesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].ProgramName = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.ProgramStop:
                                    GetProgramStopsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].ProgramStop = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.RapidOverride:
                                    GetRapidOverridesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].RapidOverride = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.RunningState:
                                    GetRunningStatesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].RunningState = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.SingleBlock:
                                    GetSingleBlocksForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].SingleBlock = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.SpindleDirections:
                                    GetSpindleDirectionsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleDirections = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.SpindleLoads:
                                    GetSpindleLoadsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleLoads = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.SpindleLoadPercents:
                                    // SpindleLoadPercents is a v1.2 member and carries the same
                                    // version dependency as BlockNumber.
                                    GetSpindleLoadPercentsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).SpindleLoadPercents = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.SpindleOverrides:
                                    GetSpindleOverridesForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleOverrides = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.SpindleSpeeds:
                                    GetSpindleSpeedsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleSpeeds = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.SubProgram:
                                    GetSubProgramsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].SubProgram = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.ToolId:
                                    GetToolIdsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].ToolId = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.ToolOffsets:
                                    // A single ToolOffsetsDiameter subscription fills both the
                                    // diameter and the length offset. getEmptyDiscrete mirrors
                                    // this, so both fields are always present or absent together.
                                    GetToolDiameterOffsetsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].ToolDiameterOffset = x.Value);
                                    GetToolLengthOffsetsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].ToolLengthOffset = x.Value);
                                    break;

                                case DCIStreamedDataSubscription.WorkOffsets:
                                    GetWorkOffsetsForPaths(toolsBase, p_paths, p_version).ToList().ForEach(x => data[x.Key].WorkOffset = x.Value);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failure is logged with the subscription name and then rethrown.
                            // Any single subscription failing therefore replaces the data for all
                            // paths with the empty placeholders in the outer catch, and partial
                            // results are not kept.
                            DXLogger.Equipment(new Exception(string.Concat("ERROR: Discrete \"", sDSC, "\": ", ex.Message)), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // In this fallback, p_paths may still be the caller's list or the list discovered
                // from the agent. When the list is empty, the Unknown path is added to that same
                // list object, so a list the caller passed in is modified as well.
                if (p_paths == null)
                {
                    p_paths = new List<string>();
                }

                if (p_paths.Count == 0)
                {
                    p_paths.Add(Constants.UNKNOWN_VALUE);
                }

                // Keys that were already created in the try block are overwritten with the
                // placeholders.
                foreach (string path in p_paths)
                {
                    // Each placeholder sets only the subscribed fields. Unsubscribed fields stay
                    // null, so a client can tell "not requested" apart from "unknown".
                    data[path] = getEmptyDiscrete(p_subscription, p_version);
                }

                DXLogger.Equipment(string.Concat("Error occurred getting subscribed discrete data: ", ex.Message, Environment.NewLine, ex.StackTrace), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return data;
        }

        /// <summary>
        /// Gets the subscribed macro variables
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <param name="p_paths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>The subscribed macro variables</returns>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            // The values are placeholders only. Each path maps every subscribed macro variable
            // name to an empty string.
            return getEmptySubscribedVars(p_subscription.MacroVariables, p_paths, p_version);
        }

        /// <summary>
        /// Gets the subscribed parameters
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <param name="p_paths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>The subscribed parameters</returns>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            // Only the parameter names are used. A null Parameters list throws before the helper
            // is called.
            return getEmptySubscribedVars(p_subscription.Parameters.Select(x => x.Name).ToList(), p_paths, p_version);
        }

        /// <summary>
        /// Gets the subscribed system variables
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <param name="p_paths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>The subscribed system variables</returns>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return getEmptySubscribedVars(p_subscription.SystemVariables, p_paths, p_version);
        }

        /// <summary>
        /// Gets the subscribed variables
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <param name="p_paths">The paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>The subscribed variables</returns>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return getEmptySubscribedVars(p_subscription.Variables, p_paths, p_version);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Gets the axis positions for the supplied paths
        /// </summary>
        /// <param name="p_rootNode">The root node</param>
        /// <param name="p_manager">The name space manager</param>
        /// <param name="p_lstPaths">Gets the paths</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>The axis positions</returns>
        protected virtual List<PositionsPath> getAxisPositions(XmlNode p_rootNode, XmlNamespaceManager p_manager, List<string> p_lstPaths, string p_version)
        {
            List<PositionsPath> positionsPaths = new List<PositionsPath>();

            if (p_lstPaths == null || !p_lstPaths.Any())
            {
                p_lstPaths = GetPathNames(new List<object>() { p_rootNode, p_manager });
            }

            AxisPositionsFactory axisPositionFactory = new AxisPositionsFactory(p_version);
            PositionDataFactory positionDataFactory = new PositionDataFactory(p_version);
            PositionsPathFactory positionsPathFactory = new PositionsPathFactory(p_version);

            foreach (string pathName in p_lstPaths)
            {
                List<AxisPositions> axisPositions = new List<AxisPositions>();

                // Add this path
                positionsPaths.Add(positionsPathFactory.Create(axisPositions, pathName));

                // The linear axes are read from the whole device document and not filtered by
                // path. Each path therefore lists the same axes.
                XmlNodeList axisNodes = MTConnectBroker.GetLinearComponents(p_rootNode, p_manager);
                if (axisNodes != null && axisNodes.Count != 0)
                {
                    foreach (XmlNode axisNode in axisNodes)
                    {
                        string axisName = axisNode.Attributes?.GetNamedItem("name")?.Value;

                        // Only Position samples that carry a subType are read, so plain positions
                        // without a subType are ignored.
                        XmlNodeList positionNodes = axisNode.SelectNodes("./mt:Samples/mt:Position[@subType]", p_manager);
                        if (positionNodes != null && positionNodes.Count != 0)
                        {
                            List<PositionData> positionDataList = new List<PositionData>();
                            axisPositions.Add(axisPositionFactory.Create(axisName, positionDataList, "", ""));

                            // Loop through the positions
                            foreach (XmlNode posNode in positionNodes)
                            {
                                string subType = posNode.Attributes?.GetNamedItem("subType")?.Value;
                                string posString = posNode.InnerText;
                                bool isNumeric = decimal.TryParse(posString, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal posValue);

                                PositionData positionsData = positionDataFactory.Create();

                                // ACTUAL maps to "Machine" and PROGRAMMED maps to "Absolute". Any
                                // other subType leaves Name as the factory default.
                                switch (subType)
                                {
                                    case "ACTUAL":
                                        positionsData.Name = "Machine";
                                        break;

                                    case "PROGRAMMED":
                                        positionsData.Name = "Absolute";
                                        break;
                                }

                                // Only the first sample per name is kept for each axis. For
                                // example, two ACTUAL samples give one "Machine" entry, taken from
                                // the first one.
                                if (!positionDataList.Any(x => x.Name == positionsData.Name))
                                {
                                    // A numeric value is re-serialised through decimal and tagged
                                    // "mm". Non-numeric text such as UNAVAILABLE is passed through
                                    // unchanged with an empty unit.
                                    positionsData.Unit = isNumeric ? "mm" : "";
                                    positionsData.Value = isNumeric ? posValue.ToString() : posString;
                                    positionDataList.Add(positionsData);
                                }
                            }
                        }
                    }
                }
            }

            return positionsPaths;
        }

        /// <summary>
        /// Gets the XML tools
        /// </summary>
        /// <param name="p_tools">Gets/sets the tools to get XML root node and name space manager</param>
        /// <param name="p_root">The XML root node</param>
        /// <param name="p_manager">The name space manager</param>
        protected virtual void getXmlTools(List<object> p_tools, out XmlNode p_root, out XmlNamespaceManager p_manager)
        {
            // The root and manager are found by type rather than by position, so the order of the
            // tools list does not matter here. The first match of each type wins, and a missing
            // one comes back null.
            p_root = p_tools.FirstOrDefault(x => x is XmlNode) as XmlNode;
            p_manager = p_tools.FirstOrDefault(x => x is XmlNamespaceManager) as XmlNamespaceManager;
        }

        /// <summary>
        /// Gets the mapped controller mode
        /// </summary>
        /// <param name="p_value">The value to map</param>
        /// <returns>The mapped controler mode</returns>
        protected virtual string getMappedControllerMode(string p_value)
        {
            switch (p_value)
            {
                case "AUTOMATIC":
                case "SEMI_AUTOMATIC":
                    return "Automatic";

                case "EDIT":
                    return "Edit";

                case "MANUAL":
                case "MANUAL_DATA_INPUT":
                    return "MDI";

                default:
                    return p_value;
            }
        }

        /// <summary>
        /// Gets the mapped running state
        /// </summary>
        /// <param name="p_value">The value to map</param>
        /// <returns>The mapped running state</returns>
        protected virtual string getMappedRunningState(string p_value)
        {
            switch (p_value)
            {
                case "ACTIVE":
                    return "Start";

                case "READY":
                    return "Reset";

                case "INTERRUPTED":
                case "STOPPED":
                case "OPTIONAL_STOP":
                case "PROGRAM_STOPPED":
                case "PROGRAM_COMPLETED":
                    return "Stop";

                case "FEED_HOLD":
                    return "Hold";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the mapped estop state
        /// </summary>
        /// <param name="p_value">The value to map</param>
        /// <returns>The mapped</returns>
        protected virtual string getMappedEstopState(string p_value)
        {
            switch (p_value)
            {
                case "ARMED":
                    return "Standby";

                case "TRIGGERED":
                    return "Engaged";

                default:
                    return p_value;
            }
        }

        /// <summary>
        /// Gets empty discrete data
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <param name="p_version">The protocol version</param>
        /// <returns>A empty discrete data</returns>
        protected virtual DiscreteData getEmptyDiscrete(DCIClientMachineSubscription p_subscription, string p_version)
        {
            DiscreteData data = new DiscreteDataFactory(p_version).Create();
            // Each field is set to the Unknown placeholder only when the matching subscription is
            // present, and to null otherwise. The list-valued fields use one-element Unknown
            // lists, so consumers never meet an empty collection for a subscribed value.
            data.ActiveAlarms = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ActiveAlarms) ? EmptyActiveAlarms(p_version) : null;
            data.AxisFeedType = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedType) ? Constants.UNKNOWN_VALUE : null;
            data.AxisPositions = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisPositions) ? EmptyAxisPositions(p_version) : null;
            data.ControllerMode = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ControllerMode) ? Constants.UNKNOWN_VALUE : null;
            data.CycleStatus = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CycleStatus) ? Constants.UNKNOWN_VALUE : null;
            data.EstopState = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.EstopState) ? Constants.UNKNOWN_VALUE : null;
            data.FeedRateOverride = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.FeedRateOverrides) ? Constants.UNKNOWN_VALUE : null;
            data.Line = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.Line) ? Constants.UNKNOWN_VALUE : null;
            data.LineNumber = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.LineNumber) ? Constants.UNKNOWN_VALUE : null;
            data.MainProgram = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.MainProgram) ? Constants.UNKNOWN_VALUE : null;
            data.PathFeedRate = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.PathFeedRates) ? Constants.UNKNOWN_VALUE : null;
            data.ProgramName = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramName) ? Constants.UNKNOWN_VALUE : null;
            data.ProgramStop = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramStop) ? Constants.UNKNOWN_VALUE : null;
            data.RapidOverride = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RapidOverride) ? Constants.UNKNOWN_VALUE : null;
            data.RunningState = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RunningState) ? Constants.UNKNOWN_VALUE : null;
            data.SpindleDirections = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleDirections) ? EmptyList : null;
            data.SpindleLoads = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleLoads) ? EmptyList : null;
            data.SpindleOverrides = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleOverrides) ? EmptyList : null;
            data.SpindleSpeeds = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleSpeeds) ? EmptyList : null;
            data.SubProgram = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SubProgram) ? Constants.UNKNOWN_VALUE : null;
            data.ToolDiameterOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
            data.ToolId = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolId) ? Constants.UNKNOWN_VALUE : null;
            // ToolLengthOffset is keyed on ToolOffsetsDiameter as well, matching the fill logic in
            // GetSubscribedDiscreteData, where one subscription drives both offsets.
            data.ToolLengthOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
            data.WorkOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.WorkOffsets) ? Constants.UNKNOWN_VALUE : null;

            return data;
        }
        protected virtual Dictionary<string, Dictionary<string, string>> getEmptySubscribedVars(List<string> p_lst, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>>();
            // A null name list returns an empty dictionary without contacting the agent.
            if (p_lst == null)
            {
                return data;
            }

            // The agent is read even though values are never taken from it. The read is needed
            // only to discover path names and to fail when the machine is unreachable.
            XmlNode root = MTConnectBroker.GetRoot(CurrentURI, out XmlNamespaceManager nsManager);
            if (root == null)
            {
                throw new NullReferenceException("Could not read data from the machine!");
            }

            List<object> toolsBase = new List<object>() { root, nsManager };
            if (p_paths == null || !p_paths.Any())
            {
                p_paths = GetPathNames(toolsBase);
            }

            foreach (string path in p_paths)
            {
                Dictionary<string, string> vars = new Dictionary<string, string>();
                if (p_lst != null)
                {
                    foreach (string s in p_lst)
                    {
                        // Every subscribed name is reported with an empty string, not the Unknown
                        // placeholder. Duplicate names in p_lst make Add throw.
                        string value = string.Empty;
                        vars.Add(s, value);
                    }
                }

                data.Add(path, vars);
            }

            return data;
        }

        /// <summary>
        /// Gets the empty variables
        /// </summary>
        /// <param name="p_subscription">The subscription</param>
        /// <returns>The empty variables</returns>
        protected virtual Dictionary<string, string> getEmptyVars(DCIClientMachineSubscription p_subscription)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            if (p_subscription.MacroVariables != null && p_subscription.MacroVariables.Count > 0)
            {
                foreach (string s in p_subscription.MacroVariables)
                {
                    // Macro variables are reported as Unknown, unlike getEmptySubscribedVars,
                    // which uses empty strings. Duplicate names throw.
                    data.Add(s, Constants.UNKNOWN_VALUE);
                }
            }

            return data;
        }

        /// <summary>
        /// Gets the subscription 
        /// </summary>
        /// <param name="p_request">Gets the client request</param>
        /// <returns>The subscription</returns>
        protected virtual DCIClientMachineSubscription getSubscription(ADCIMessage p_request)
        {
            // A subscription is matched on both the remote endpoint and the machine id. A new one
            // with a value of 1000 is registered when none exists.
            var existingSubscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value;
            if (existingSubscription == null)
            {
                existingSubscription = new DCIClientMachineSubscription(p_request, null, 1000);
                // The registry is keyed by endpoint only. If the endpoint already holds a
                // subscription for another machine, Add throws.
                DCISubscriptionManager.Subscriptions.Add(p_request.RemoteEndpoint, existingSubscription);
            }

            return existingSubscription;
        }

        /// <summary>
        /// Removes the supplied request
        /// </summary>
        /// <param name="p_request">Gets the client request</param>
        protected virtual void removeSubscription(ADCIMessage p_request)
        {
            if (p_request != null)
            {
                var existingSubscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value;
                if (existingSubscription != null)
                {
                    // Removal is by endpoint key, so it removes whatever entry that endpoint
                    // holds, once a matching machine id has been confirmed.
                    DCISubscriptionManager.Subscriptions.Remove(p_request.RemoteEndpoint);
                }
            }
        }

        /// <summary>
        /// Validate the supplied path
        /// </summary>
        /// <param name="p_rootNode">Gets the root node</param>
        /// <param name="p_manager">Gets the name space manager</param>
        /// <param name="p_path">Gets the path to search</param>
        protected virtual void validatePath(XmlNode p_rootNode, XmlNamespaceManager p_manager, string p_path)
        {
            // An empty path is accepted without checking the document.
            if (string.IsNullOrEmpty(p_path))
            {
                return;
            }

            List<string> lst = new List<string>();
            // The list of valid path names is collected only so the exception message can list
            // them.
            XmlNode nd = MTConnectBroker.GetPathComponent(p_rootNode, p_manager, p_path);
            XmlNodeList pathNodes = MTConnectBroker.GetPathComponents(p_rootNode, p_manager);
            if (pathNodes != null)
            {
                foreach (XmlNode node in pathNodes)
                {
                    string pathName = node.Attributes?.GetNamedItem("componentId")?.Value;
                    if (!string.IsNullOrEmpty(pathName))
                    {
                        lst.Add(pathName);
                    }
                }
            }

            if (nd == null)
            {
                throw new IndexOutOfRangeException(string.Concat("Path \"", p_path, "\" in invalid. Valid paths are ", string.Join(", ", lst), "."));
            }
        }

        /// <summary>
        /// Gets the value from the controller
        /// </summary>
        /// <param name="p_lstTools">Gets the XML tools</param>
        /// <param name="p_lstPaths">Gets the paths to search</param>
        /// <param name="p_relativeXPath">Gets the relative X-path</param>
        /// <param name="p_name">Gets the name of the operation</param>
        /// <returns>A dictionary with the name as key and the value are value</returns>
        protected virtual Dictionary<string, string> getValuesFromController(List<object> p_lstTools, List<string> p_lstPaths, string p_relativeXPath, string p_name = "")
        {
            Dictionary<string, string> data;
            try
            {
                data = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager nsManager);

                // Every requested path gets an entry. A per-path failure yields Unknown for that
                // path only, while an outer failure yields Unknown for all paths.
                foreach (string pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        // getValueFromController ignores the path name and reads the single
                        // controller component. All paths therefore receive the same value.
                        value = getValueFromController(root, nsManager, pathName, p_relativeXPath);
                    }
                    catch (Exception ex)
                    {
                        // A missing node does not throw. It produces a null value, through the
                        // null-conditional chain, rather than Unknown.
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment(string.Concat("Error returning " + p_name + " for path \"", pathName, "\": ", ex.Message, "."), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    data.Add(pathName, value);
                }
            }
            catch (Exception ex)
            {
                // If the outer block fails, partial results are discarded and every path is reset
                // to Unknown. A null p_lstPaths makes this catch throw as well.
                data = new Dictionary<string, string>();
                foreach (string pathName in p_lstPaths)
                {
                    data.Add(pathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment(string.Concat("Error returning " + p_name + ": ", ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return data;
        }

        /// <summary>
        /// Gets the values from coolant
        /// </summary>
        /// <param name="p_lstTools">Gets the XML tools</param>
        /// <param name="p_lstPaths">Gets the paths to search</param>
        /// <param name="p_relativeXPath">Gets the relative X-path</param>
        /// <param name="p_name">Gets the name of the operation</param>
        /// <returns>A dictionary with the name as key and the value are value</returns>
        protected virtual Dictionary<string, string> getValuesFromCoolant(List<object> p_lstTools, List<string> p_lstPaths, string p_relativeXPath, string p_name = "")
        {
            Dictionary<string, string> data;
            try
            {
                data = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager nsManager);

                foreach (string pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        // The coolant component is device-wide, so every path receives the same
                        // coolant value.
                        value = getValueFromCoolant(root, nsManager, pathName, p_relativeXPath);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment(string.Concat("Error returning " + p_name + " for path \"", pathName, "\": ", ex.Message, "."), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    data.Add(pathName, value);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string pathName in p_lstPaths)
                {
                    data.Add(pathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment(string.Concat("Error returning " + p_name + ": ", ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return data;
        }

        /// <summary>
        /// Gets the value from the supplied paths
        /// </summary>
        /// <param name="p_lstTools">Gets the XML tools</param>
        /// <param name="p_lstPaths">Gets the paths to search</param>
        /// <param name="p_relativeXPath">Gets the relative X-path</param>
        /// <param name="p_name">Gets the name of the operation</param>
        /// <returns>A dictionary with the name as key and the value are value</returns>
        protected virtual Dictionary<string, string> getValuesFromPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_relativeXPath, string p_name = "")
        {
            Dictionary<string, string> data;
            try
            {
                data = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager nsManager);

                foreach (string pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        // Unlike the controller and coolant helpers, this one resolves the path
                        // component by name, so values differ per path.
                        value = getValueFromPath(root, nsManager, pathName, p_relativeXPath);
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment(string.Concat("Error returning " + p_name + " for path \"", pathName, "\": ", ex.Message, "."), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    data.Add(pathName, value);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string pathName in p_lstPaths)
                {
                    data.Add(pathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment(string.Concat("Error returning " + p_name + ": ", ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return data;
        }

        /// <summary>
        /// Gets the values from the rotaries
        /// </summary>
        /// <param name="p_root">The XML root node</param>
        /// <param name="p_manager">The name space manager</param>
        /// <param name="p_pathName">The path name</param>
        /// <param name="p_relativeXPath">The relative xPath</param>
        /// <returns>A list of values</returns>
        protected virtual List<string> getValuesFromRotaries(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            List<string> values;

            try
            {
                values = new List<string>();
                XmlNodeList rotaryNodeList = MTConnectBroker.GetRotaryComponents(p_root, p_manager);
                // One value is produced per rotary component, in document order. A null node list
                // throws here and the result becomes a single Unknown value.
                for (int i = 0; i < rotaryNodeList.Count; i++)
                {
                    XmlNode rotaryNode = rotaryNodeList[i];

                    string value;
                    try
                    {
                        // A rotary without the node contributes null, which keeps list positions
                        // aligned with the rotary order.
                        value = rotaryNode.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText;
                    }
                    catch (Exception ex)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment(string.Concat("Error returning rotary value for path \"", p_pathName, "\": ", ex.Message, "."), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    values.Add(value);
                }
            }
            catch (Exception ex)
            {
                values = new List<string>() { Constants.UNKNOWN_VALUE };
                DXLogger.Equipment(string.Concat("Error returning rotary values: ", ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return values;
        }

        /// <summary>
        /// Gets the value from the controller
        /// </summary>
        /// <param name="p_root">The XML root node</param>
        /// <param name="p_manager">The name space manager</param>
        /// <param name="p_pathName">The path name</param>
        /// <param name="p_relativeXPath">The relative xPath</param>
        /// <returns>The value</returns>
        protected virtual string getValueFromController(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            // A null is returned when either the controller component or the relative node is
            // missing.
            return MTConnectBroker.GetControllerComponent(p_root, p_manager)?.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText;
        }


        /// <summary>
        /// Gets the value from the coolant
        /// </summary>
        /// <param name="p_root">The XML root node</param>
        /// <param name="p_manager">The name space manager</param>
        /// <param name="p_pathName">The path name</param>
        /// <param name="p_relativeXPath">The relative xPath</param>
        /// <returns>The value</returns>
        protected virtual string getValueFromCoolant(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            return MTConnectBroker.GetCoolantComponent(p_root, p_manager)?.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText;
        }

        /// <summary>
        /// Gets the value from the supplied path
        /// </summary>
        /// <param name="p_root">The XML root node</param>
        /// <param name="p_manager">The name space manager</param>
        /// <param name="p_pathName">The path name</param>
        /// <param name="p_relativeXPath">The relative xPath</param>
        /// <returns>The value</returns>
        protected virtual string getValueFromPath(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            return MTConnectBroker.GetPathComponent(p_root, p_manager, p_pathName)?.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText;
        }

        #endregion
        /// <summary>
        /// Closes the connection
        /// </summary>
        /// <param name="p_bKeepOpen"></param>
        public virtual void Close(bool p_bKeepOpen = false)
        {
            try
            {
                // Open and Close change only the recorded state and perform no network I/O. Each
                // data request fetches from the agent on its own.
                if (ConnectionState != VPLCCommunicationState.Closed)
                {
                    ConnectionState = VPLCCommunicationState.Closed;
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown only when the handler asks for it, and is otherwise
                // swallowed.
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                {
                    throw;
                }
            }
        }

        public virtual void Open()
        {
            try
            {
                if (ConnectionState != VPLCCommunicationState.Opened)
                {
                    ConnectionState = VPLCCommunicationState.Opened;
                }
            }
            catch (Exception ex)
            {
                // On failure the strategy is marked failed and disconnected before the exception
                // is wrapped in a CConnectionException.
                ConnectionFail = true;
                ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException("Could not connect to MTConnect Service: " + ex.Message);
            }
        }
    }
}
