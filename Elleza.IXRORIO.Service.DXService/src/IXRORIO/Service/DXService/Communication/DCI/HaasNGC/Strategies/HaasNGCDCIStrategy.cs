#region Referenced Libraries

using Elleza.IXRORIO.Service.DXCommon.MTConnect;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using System.Collections.Generic;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using System.Xml;
using System.Linq;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.WCF.DataContracts;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using VariableRequest = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest;
using VariableResponse = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableResponse;
using VariablePath = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.VariablePath;

#endregion

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.HaasNGC.Strategies
{
    /// <summary>
    /// Most Process and subscription entry points are virtual. A subclass can therefore change path
    /// naming (GetPathNames), request support (HandlesRequest) or individual replies while keeping
    /// the shared MTConnect fetch, fallback and logging pattern. The values read here don't vary
    /// with the path name, so a reply for several paths repeats the same data under each path.
    /// </summary>
    public class HaasNGCDCIStrategy : IDCIMessageProcess
    {
        #region Members
        
        /// <summary>
        /// Execution value that GetCycleStatusesForPaths reports as "Cycling". Any other value, or
        /// a missing Execution node (whose null text fails the comparison), yields "Not Cycling".
        /// </summary>
        protected static readonly string STATUS_CYCLING = "ACTIVE";
        protected static readonly string UNAVAILABLE = "UNAVAILABLE";
        protected static readonly string UNKNOWN = "Unknown";

        /// <summary>
        /// Map entries keyed by message-category descriptions. HandlesRequest and
        /// GetSubscribedDiscreteData only check whether some entry's key equals a description; the
        /// mapped values are never read here. This field must not be null, because both methods
        /// enumerate it without a check.
        /// </summary>
        private IEnumerable<CStringDictionaryWDC> m_maps = null;

        /// <summary>
        /// Agent host and port. The CurrentURI and ProbeURI getters combine them lazily, on each
        /// read where the cached URI is null or empty.
        /// </summary>
        protected string m_host = null;
        protected int m_port = 0;
        /// <summary>
        /// Cached agent URIs. Assigning a value through the property redirects every read that uses
        /// it. Assigning null or an empty string makes the next get rebuild the URI from m_host and
        /// m_port.
        /// </summary>
        protected string m_currentURI = null;
        protected string m_probeURI = null;
        
        protected XmlNode m_root = null;
        protected XmlNamespaceManager m_manager = null;

        /// <summary>
        /// Owning equipment's name and GUID. They are passed to every DXLogger.Equipment call and
        /// to CExceptionHandler, so log lines and exception handling are attributed to that
        /// equipment.
        /// </summary>
        protected string m_sParentName = null;
        protected string m_sParentGuid = null;

        /// <summary>
        /// The class itself only ever sets this to true, in Open's failure path. Anything that
        /// needs to clear it must go through the ConnectionFail setter.
        /// </summary>
        protected bool m_bConnectionFail = false;

        /// <summary>
        /// A state flag only. Open and Close change it without touching any network resource, so
        /// Opened doesn't mean the agent is reachable.
        /// </summary>
        protected VPLCCommunicationState m_enumConnectionState;

        /// <summary>
        /// Regexes tried against each comma-separated token of the active G-code list in
        /// GetWorkOffsetsForPaths; the first token matching any pattern is reported. The anchors
        /// require a whole-token match: "G54" matches but "G54.1" does not. The last pattern takes
        /// G154, a P and one to three digits, so "G154P12" matches while "G154P1234" does not.
        /// "Comm" is matched literally.
        /// </summary>
        protected static readonly List<string> GCODES_WORK_OFFSET_PATTERNS = new List<string>()
        {
            "^Comm$",
            "^G52$",
            "^G54$",
            "^G55$",
            "^G56$",
            "^G57$",
            "^G58$",
            "^G59$",
            "^G154P[0-9]{1,3}$",
        };

        #endregion

        #region Properties

        /// <summary>
        /// Built with an http scheme, the host, a colon, the port and the /current suffix, then
        /// cached. Every request and subscription read fetches the live snapshot through this
        /// property.
        /// </summary>
        public string CurrentURI
        {
            get
            {
                if (string.IsNullOrEmpty(m_currentURI))
                {
                    m_currentURI = string.Format(@"http://{0}:{1}/current", m_host, m_port);
                }
                return m_currentURI;
            }
            set { m_currentURI = value; }
        }

        /// <summary>
        /// Same lazy build and caching as CurrentURI, but with the /probe suffix. The probe
        /// document supplies the Device element whose manufacturer, model, machineType and
        /// netshareHostname attributes are read here.
        /// </summary>
        public string ProbeURI
        {
            get
            {
                if (string.IsNullOrEmpty(m_probeURI))
                {
                    m_probeURI = string.Format(@"http://{0}:{1}/probe", m_host, m_port);
                }
                return m_probeURI;
            }
            set { m_probeURI = value; }
        }

        public bool ConnectionFail
        {
            get { return m_bConnectionFail; }
            set { m_bConnectionFail = value; }
        }

        public VPLCCommunicationState ConnectionState
        {
            get { return m_enumConnectionState; }
            set { m_enumConnectionState = value; }
        }

        /// <summary>
        /// Placeholder used by getEmptyDiscrete: a single alarm whose number and text are both
        /// Constants.UNKNOWN_VALUE. A subscriber whose read failed therefore still receives a
        /// non-empty alarm list.
        /// </summary>
        protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
        {
            return new List<Alarm>()
            {
                new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE)
            };
        }

        /// <summary>
        /// Placeholder axis list for getEmptyDiscrete: one axis named unknown carrying one
        /// PositionData whose name, unit and value are unknown. The PositionData is built directly
        /// here, while ProcessPositions' fallback builds its own through PositionDataFactory.
        /// </summary>
        protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
        {
            AxisPositions axis = new AxisPositionsFactory(p_version).Create();
            axis.Axis = Constants.UNKNOWN_VALUE;
            axis.PositionsData = new List<PositionData>()
                    {
                        new PositionData()
                        {
                            Name = Constants.UNKNOWN_VALUE,
                            Unit = Constants.UNKNOWN_VALUE,
                            Value = Constants.UNKNOWN_VALUE
                        }
                    };
            return new List<AxisPositions>()
            {
                axis
            };
        }

        /// <summary>
        /// Returns a new single-element list on every read. Each placeholder field gets its own
        /// list, so changing one doesn't alter another.
        /// </summary>
        public static IEnumerable<string> EmptyList
        {
            get
            {
                return new List<string>()
                {
                    Constants.UNKNOWN_VALUE
                };
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stores configuration only. No document is fetched and no connection is made until a
        /// Process or subscription method runs.
        /// </summary>
        public HaasNGCDCIStrategy(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_sParentName, string p_sParentGuid)
        {
            m_maps = p_maps;
            m_host = p_host;
            m_port =  p_port;
            m_sParentName = p_sParentName; 
            m_sParentGuid = p_sParentGuid;
        }

        /// <summary>
        /// Both conditions must hold. The request must be one of the ten listed types, and some map
        /// key must equal the request category's description. For example, a PositionsRequest is
        /// refused when no map carries the positions category key. A Ping is always refused,
        /// whatever the maps hold.
        /// </summary>
        public virtual bool HandlesRequest(ADCIMessage p_request)
        {
            return (p_request is CNCProgramRequest || p_request is CNCProgramNumberRequest || p_request is ParameterFileRequest
                || p_request is ParameterRequest  || p_request is PositionsRequest || p_request is SystemInfoRequest
                || p_request is SystemVariableRequest || p_request is ToolOffsetsRequest || p_request is VariableRequest
                || p_request is WorkOffsetsRequest)
                && m_maps.Any(x => x.Key.Equals(p_request.MsgCategory.GetDescription()));
        }

        /// <summary>
        /// Default single path "1". The list argument (root node and namespace manager, as built by
        /// getCommonData) is ignored here; it exists for overrides that read path names from the
        /// document. getCommonData and getAxisPositions fall back to this whenever a caller gives
        /// no paths.
        /// </summary>
        public virtual List<string> GetPathNames(List<object> p_params)
        {
            return new List<string>()
            {
                "1"
            };
        }

        /// <summary>
        /// Marks the strategy closed; there is nothing to release. p_bKeepOpen is not consulted. If
        /// setting the state throws, CExceptionHandler decides whether the exception is rethrown or
        /// swallowed.
        /// </summary>
        public virtual void Close(bool p_bKeepOpen = false)
        {
            try
            {
                if (ConnectionState != VPLCCommunicationState.Closed)
                {
                    ConnectionState = VPLCCommunicationState.Closed;
                }
            }
            catch (Exception exc)
            {
                if (CExceptionHandler.HandleException(exc, m_sParentName, m_sParentGuid))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Only sets the state, so success here doesn't prove the agent answers; fetch failures
        /// appear later inside the Process methods. If setting the state throws, the strategy is
        /// forced back to Closed, ConnectionFail is set, and the error is reported before a
        /// CConnectionException carrying the original message is thrown.
        /// </summary>
        public virtual void Open()
        {
            try
            {                
                if (ConnectionState != VPLCCommunicationState.Opened)
                {
                    ConnectionState = VPLCCommunicationState.Opened;
                }
            }
            catch (Exception exc)
            {
                ConnectionFail = true;
                ConnectionState = VPLCCommunicationState.Closed;
                CExceptionHandler.HandleException(exc, m_sParentName, m_sParentGuid);            
                throw new CConnectionException("Could not connect to MTConnect Service: " + exc.Message);
            }
        }

        #region Process

        /// <summary>
        /// Echoes the request unchanged; no MTConnect data backs associated ids.
        /// </summary>
        public virtual ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
        {
            return p_request;
        }
        
        /// <summary>
        /// Echoes the request; the agent connection needs no authentication step here, and the
        /// settings are not read.
        /// </summary>
        public virtual ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }
        
        /// <summary>
        /// Returns the CNC program for each path. The program name is the request's
        /// ProgramIdentifier or, when that is empty, the controller's main Program event. The file
        /// is searched recursively under the data share on the hostname taken from the probe
        /// document. The first match that stays inside that share root is read as text and
        /// re-encoded as UTF-8 bytes. When there is no match or no hostname, the path carries the
        /// name with an empty byte array.
        /// </summary>
        public virtual ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
        {
            IDCIMessageProperties props = p_request as IDCIMessageProperties;

            // This list is attached to the response before the try. Paths added by the success
            // loop or by the catch fallback then appear in the reply without Paths being assigned
            // again.
            List<CNCProgramPath> lstPaths = new List<CNCProgramPath>();

            ADCIMessage message = new CNCProgramResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
                    props?.AssociatedId, props?.ClientId);

            (message as CNCProgramResponse).Paths = lstPaths;
            // Copies correlation data so the caller can match the reply to its request and send it
            // back to the same endpoint.
            message.OriginMessageId = p_request.MessageId;
            message.RemoteEndpoint = p_request.RemoteEndpoint;

            CNCProgramPathFactory factory = new CNCProgramPathFactory(p_version);

            try
            {
                XmlNamespaceManager manager;
                // Each missing node becomes a NullReferenceException with its own message. The
                // outer catch logs that message and classifies the exception, so the log names
                // which document step failed.
                XmlNode rootNode = MTConnectBroker.GetRoot(CurrentURI, out manager) ?? throw new NullReferenceException("Could not get root element from current URL.");
                XmlNode controller = MTConnectBroker.GetControllerComponent(rootNode, manager) ?? throw new NullReferenceException("Could not get controller component element from current URL.");
                // Selects the main program: a Program event without subType, or with subType MAIN.
                // Program events with subType ACTIVE, which GetSubProgramsForPaths reads as the
                // sub program, are excluded.
                XmlNode program = controller.SelectSingleNode("./mt:Events/mt:Program[not(@subType) or @subType='MAIN']", manager) ?? throw new NullReferenceException("Could not get program element from current URL.");

                List<string> pathNames = GetPathNames(new List<object>() { rootNode, manager });

                XmlNamespaceManager probeManager;
                XmlNode probeRoot = MTConnectBroker.GetRoot(ProbeURI, out probeManager) ?? throw new NullReferenceException("Could not get root element from probe URL.");
                XmlNode device = MTConnectBroker.GetProbeDeviceDescription(probeRoot, probeManager) ?? throw new NullReferenceException("Could not get Device element from probe document.");
                // The attribute must exist on the probe Device element. When it is absent, the
                // indexer returns null and reading Value throws, which sends the whole request to
                // the fallback.
                string hostname = device.Attributes["netshareHostname"].Value;

                foreach (string pathName in pathNames)
                {
                    string data = null;

                    // Computed inside the loop but independent of the path. Every path therefore
                    // reports the same program name, and the same contents when a file is found.
                    string sProgram = !string.IsNullOrEmpty(p_request.ProgramIdentifier) ? p_request.ProgramIdentifier : program.InnerText;
                    byte[] baProgram = new byte[0];

                    if (!string.IsNullOrEmpty(hostname))
                    {
                        try
                        {
                            // Builds the UNC root of the data share on the host. GetFullPath
                            // normalises it so that the prefix test below compares it with each
                            // found file in the same canonical form.
                            string shareRoot = System.IO.Path.GetFullPath($@"\\{hostname}\data");
                            // The trailing separator keeps the prefix test exact. Without it, a
                            // sibling folder whose name merely begins with "data", such as
                            // "data2", would also pass StartsWith.
                            string shareRootPrefix = shareRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())
                                ? shareRoot
                                : shareRoot + System.IO.Path.DirectorySeparatorChar;

                            // The program name is used as the search pattern, so EnumerateFiles
                            // applies its wildcard rules to it. The search descends into every
                            // subfolder, and the loop stops at the first file that passes the
                            // prefix test.
                            foreach (string file in System.IO.Directory.EnumerateFiles(shareRoot, sProgram, System.IO.SearchOption.AllDirectories))
                            {
                                // Normalising each hit resolves relative segments before the
                                // containment test, so a match whose full path leads out of the
                                // share root is recognised.
                                string fullFile = System.IO.Path.GetFullPath(file);
                                // Files whose normalised path lies outside the share root are
                                // skipped rather than read. The comparison ignores case, following
                                // Windows path semantics.
                                if (!fullFile.StartsWith(shareRootPrefix, StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                data = System.IO.File.ReadAllText(fullFile);
                                baProgram = System.Text.Encoding.UTF8.GetBytes(data);
                                break;
                            }
                        }
                        catch (UnauthorizedAccessException exc)
                        {
                            DXLogger.Equipment($"Error returning CNC program. Not authorized to access file \"{sProgram}\": {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                        }
                    }
                    
                    lstPaths.Add(factory.Create(pathName, sProgram, baProgram));
                }
            }
            catch (Exception exc)
            {
                // CheckForConnectionError returns an error message for connection failures and
                // null otherwise. On a connection failure the whole reply becomes that error. On
                // any other failure the CNC response is kept, and each requested path is appended
                // with the requested identifier and null contents, after any paths the loop had
                // already added. A request naming no paths adds nothing.
                ADCIMessage errorMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);

                if (errorMsg == null)
                {
                    if (p_request?.Paths != null)
                    {
                        foreach (string path in p_request?.Paths)
                        {
                            lstPaths.Add(factory.Create(path, p_request.ProgramIdentifier, null));
                        }
                    }
                }
                else
                {
                    message = errorMsg;
                }

                // Logged in both cases, after the reply has been chosen, so the equipment log
                // records every failed program request, including those answered with
                // placeholders.
                DXLogger.Equipment($"Error returning CNC program: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            
            return message;
        }
        
        /// <summary>
        /// Reports the controller's main Program text as the program number for every path, without
        /// fetching any file. On success the contents are always an empty array. In the
        /// non-connection fallback, each requested path gets an empty number and null contents.
        /// </summary>
        public virtual ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
        {
            IDCIMessageProperties props = p_request as IDCIMessageProperties;
            
            List<CNCProgramPath> lstPaths = new List<CNCProgramPath>();

            ADCIMessage message = new CNCProgramNumberResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
                    props?.AssociatedId, props?.ClientId);

            (message as CNCProgramNumberResponse).Paths = lstPaths;
            message.OriginMessageId = p_request.MessageId;
            message.RemoteEndpoint = p_request.RemoteEndpoint;

            CNCProgramPathFactory factory = new CNCProgramPathFactory(p_version);

            try
            {
                XmlNamespaceManager manager;
                XmlNode rootNode = MTConnectBroker.GetRoot(CurrentURI, out manager) ?? throw new NullReferenceException("Could not get root element from current URL.");
                XmlNode controller = MTConnectBroker.GetControllerComponent(rootNode, manager) ?? throw new NullReferenceException("Could not get controller component element from current URL.");
                XmlNode program = controller.SelectSingleNode("./mt:Events/mt:Program[not(@subType) or @subType='MAIN']", manager) ?? throw new NullReferenceException("Could not get program element from current URL.");

                foreach (string pathName in GetPathNames(new List<object>() { rootNode, manager }))
                {
                    // Read from the same node for every path, so all paths share one program
                    // number.
                    string number = program.InnerText;

                    byte[] file = new byte[0];

                    lstPaths.Add(factory.Create(pathName, number, file));
                }
            }
            catch (Exception exc)
            {
                ADCIMessage errorMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);

                if (errorMsg == null)
                {
                    if (p_request?.Paths != null)
                    {
                        foreach (string path in p_request?.Paths)
                        {
                            lstPaths.Add(factory.Create(path, "", null));
                        }
                    }
                }
                else
                {
                    message = errorMsg;
                }

                DXLogger.Equipment("Error returning CNC program number: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            
            return message;
        }
        
        /// <summary>
        /// Echoes the request; no key-event list is produced from the agent data.
        /// </summary>
        public virtual ADCIMessage ProcessKeyEventList(Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Echoes the request unchanged; subscription stop and update requests change nothing in
        /// this class.
        /// </summary>
        public virtual ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }
        
        public virtual ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Returns the request as given; p_message is not used to build a reply.
        /// </summary>
        public virtual ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
        {
            return p_request;
        }
        
        /// <summary>
        /// HandlesRequest still accepts this type when a map key matches. Such requests reach this
        /// method and receive a not-supported error naming the request type, rather than being
        /// dropped.
        /// </summary>
        public virtual ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }
        
        /// <summary>
        /// Same not-supported reply as ProcessParameterFile: no parameter data is read from the
        /// agent.
        /// </summary>
        public virtual ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        public virtual ADCIMessage ProcessPing(Ping p_request, string p_version)
        {
            return p_request;
        }
        
        public virtual ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
        {
            return p_request;
        }
        
        public virtual ADCIMessage ProcessPlaybackBuffered(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered p_request, string p_version)
        {
            return p_request;
        }
        
        public virtual ADCIMessage ProcessPlaybackStop(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest p_request, string p_version)
        {
            return p_request;
        }
        
        public virtual ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }
        
        /// <summary>
        /// Reads the current document and builds per-path axis positions through getAxisPositions.
        /// The requested paths are used, or the default path names when the request has none.
        /// Unlike the CNC methods, a null root is not turned into an explicit exception before the
        /// helper runs.
        /// </summary>
        public virtual ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
        {
            var axisFactory = new AxisPositionsFactory(p_version);
            var positionFactory = new PositionDataFactory(p_version);
            var pathFactory = new PositionsPathFactory(p_version);

            var factory = new PositionsResponseFactory(p_version);
            var props = p_request as IDCIMessageProperties;
            ADCIMessage message = factory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, props?.AssociatedId, props?.ClientId);
            // The factory result is used through a PositionsResponse reference. When a connection
            // error later replaces message, this object is simply no longer returned.
            var response = message as PositionsResponse;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;

            try
            {
                XmlNamespaceManager manager;
                XmlNode rootNode = MTConnectBroker.GetRoot(CurrentURI, out manager);
                response.Paths = getAxisPositions(rootNode, manager, p_request?.Paths?.ToList(), p_version);
            }
            catch (Exception exc)
            {
                ADCIMessage errorMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);

                // On a non-connection failure, any paths already assigned are replaced by a single
                // path named unknown. It holds one unknown axis with one position whose name, unit
                // and value are unknown, so the client always receives at least one entry.
                if (errorMsg == null)
                {
                    var axis = axisFactory.Create();
                    axis.Axis = Constants.UNKNOWN_VALUE;
                    var position = positionFactory.Create();
                    position.Name = Constants.UNKNOWN_VALUE;
                    position.Unit = Constants.UNKNOWN_VALUE;
                    position.Value = Constants.UNKNOWN_VALUE;
                    axis.PositionsData = new List<PositionData>()
                    {
                        position
                    };

                    var lstAxisPositions = new List<AxisPositions>()
                    {
                        axis
                    };

                    var lstPositionPaths = new List<PositionsPath>()
                    {
                        pathFactory.Create(lstAxisPositions, Constants.UNKNOWN_VALUE)
                    };

                    response.Paths = lstPositionPaths;
                }
                else
                {
                    message = errorMsg;
                }

                DXLogger.Equipment("Error returning axis positions: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return message;
        }

        public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessResult(Result p_request, string p_version)
        {
            return p_request;
        }
        
        public virtual ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// The response is created only after both documents are read, because manufacturer, model
        /// and machine type come from the probe Device element. When that element is missing, all
        /// three stay unknown. Each path then reports its enabled spindle count and its active
        /// axes.
        /// </summary>
        public virtual ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
        {
            List<PathInfo> lstPaths = new List<PathInfo>();

            PathInfoFactory pathFactory = new PathInfoFactory(p_version);
            SystemInfoResponseFactory factory = new SystemInfoResponseFactory(p_version);
            ADCIMessage message = null;
            SystemInfoResponse response = null;
            
            try
            {
                XmlNamespaceManager manager;
                XmlNode rootNode = MTConnectBroker.GetRoot(CurrentURI, out manager);
                
                XmlNamespaceManager probeManager;
                // The probe document is fetched even when the current one fails to load, because
                // GetRoot's result is not null-checked here; a null result only takes effect where
                // the nodes are used.
                XmlNode probeRoot = MTConnectBroker.GetRoot(ProbeURI, out probeManager);

                List<string> pathNames = GetPathNames(new List<object>() { rootNode, manager });
                XmlNode device = MTConnectBroker.GetProbeDeviceDescription(probeRoot, probeManager);

                string manufacturer = Constants.UNKNOWN_VALUE;
                string model = Constants.UNKNOWN_VALUE;
                string machineType = Constants.UNKNOWN_VALUE;

                if (device != null)
                {
                    // Each attribute must exist once the Device element is found. A missing one
                    // makes .Value throw, and the outer catch then produces an unknown reply.
                    manufacturer = device.Attributes["manufacturer"].Value;
                    model = device.Attributes["model"].Value;
                    machineType = device.Attributes["machineType"].Value;
                }

                message = factory.Create(p_request.MachineID, p_request.MachineName, machineType, model, manufacturer);
                response = message as SystemInfoResponse;
                response.OriginMessageId = p_request.MessageId;
                response.RemoteEndpoint = p_request.RemoteEndpoint;

                response.PathInfo = lstPaths;

                foreach (string path in pathNames)
                {
                    // Per-path defaults. Zero spindles and no axes are reported when reading them
                    // fails with a non-connection error. Connection errors are rethrown so the
                    // outer catch can turn the whole reply into an error message.
                    short spindleCount = 0;

                    List<string> lstActiveAxes = new List<string>();

                    try
                    {
                        List<string> lstSpindles;

                        lstSpindles  = getSpindleNumbers(rootNode, manager, path);

                        // getSpindleNumbers always returns a list, so the count is defined. For
                        // example, three enabled spindle messages give 3.
                        spindleCount = (short)lstSpindles?.Count();

                        lstActiveAxes = getActiveAxes(rootNode, manager, path);
                    }
                    catch (Exception exc)
                    {
                        DXLogger.Equipment($"Error returning system info for path \"{path}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                        if (DCIMessageErrorHandler.IsConnectionError(exc))
                        {
                            throw;
                        }
                    }
                    
                    lstPaths.Add(pathFactory.Create(path, spindleCount, lstActiveAxes));
                }
            }
            catch (Exception exc)
            {
                ADCIMessage errorMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);

                if (errorMsg == null)
                {
                    // When the failure struck before the response existed (for example, while
                    // either document was read), a response with unknown type, model and
                    // manufacturer is created here. An unknown path with zero spindles and one
                    // unknown axis is then appended after any real paths. MachineType and Model
                    // are set to unknown even when they had been read, while Manufacturer keeps
                    // its read value.
                    if (response == null)
                    {
                        message = factory.Create(p_request.MachineID, p_request.MachineName, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
                        response = message as SystemInfoResponse;
                        response.OriginMessageId = p_request.MessageId;
                        response.RemoteEndpoint = p_request.RemoteEndpoint;
                        response.PathInfo = lstPaths;
                    }
                    lstPaths.Add(pathFactory.Create(Constants.UNKNOWN_VALUE, 0, new List<string>() { Constants.UNKNOWN_VALUE }));
                    response.MachineType = Constants.UNKNOWN_VALUE;
                    response.Model = Constants.UNKNOWN_VALUE;
                }
                else
                {
                    message = errorMsg;
                }

                DXLogger.Equipment($"Error returning system info: {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return message;
        }
        
        public virtual ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
        {
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }
        
        public virtual ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
        {
            List<ToolOffsetPath> lstPaths = new List<ToolOffsetPath>();

            OffsetMeasurementFactory measureFactory = new OffsetMeasurementFactory(p_version);
            OffsetTypeFactory typeFactory = new OffsetTypeFactory(p_version);
            ToolOffsetFactory offsetFactory = new ToolOffsetFactory(p_version);
            ToolOffsetPathFactory factory = new ToolOffsetPathFactory(p_version);

            var props = p_request as IDCIMessageProperties;
            var v1_3_0_0_request = p_request as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.ToolOffsetsRequest;
            ADCIMessage message = new ToolOffsetsResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, 
                    p_request.Paths, props?.AssociatedId, props?.ClientId);
            var response = message as ToolOffsetsResponse;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;

            // Placeholder chain: one tool numbered 0, with one unknown offset type holding one
            // unknown measurement of 0. It is used only by the catch below when the failure is not
            // a connection error.
            var lstMeasurements = new List<OffsetMeasurement>() { measureFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0.0m) };
            var lstTypes = new List<OffsetType>() { typeFactory.Create(lstMeasurements, Constants.UNKNOWN_VALUE) };
            var lstOffsets = new List<ToolOffset>() { offsetFactory.Create(0, lstTypes) };

            try
            {
                List<string> lstPathNames = new List<string>();
                XmlNode rootNode;
                XmlNamespaceManager manager;
                List<object> lstTools;
                // Fetches the current document and resolves the default path names, because
                // lstPathNames starts empty; the tool list it returns is not needed here.
                getCommonData(ref lstPathNames, out rootNode, out manager, out lstTools);

                XmlNamespaceManager probeManager;
                XmlNode probeRoot = MTConnectBroker.GetRoot(ProbeURI, out probeManager) ?? throw new NullReferenceException("Could not get root element from probe URL.");
                XmlNode device = MTConnectBroker.GetProbeDeviceDescription(probeRoot, probeManager) ?? throw new NullReferenceException("Could not get Device element from probe document.");
                // Upper-casing makes "Lathe" and "lathe" match the cases below. A missing
                // machineType attribute makes .Value throw and sends the request to the catch.
                string machineType = device.Attributes["machineType"].Value?.ToUpper();

                switch (machineType)
                {
                    case "LATHE":
                        lstPaths = getToolOffsetsForLathe(lstPathNames, v1_3_0_0_request?.ToolOffsetList, p_version, rootNode, manager);
                        break;
                    case "MILL":
                        lstPaths = getToolOffsetsForMill(lstPathNames, v1_3_0_0_request?.ToolOffsetList, p_version, rootNode, manager);
                        break;
                }
            }
            catch (Exception exc)
            {
                ADCIMessage errorMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);

                if (errorMsg == null)
                {
                    lstPaths.Add(factory.Create(Constants.UNKNOWN_VALUE, lstOffsets));
                }
                else
                {
                    message = errorMsg;
                }

                DXLogger.Equipment($"Error returning tool offsets: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            // Assigned after the try because the lathe and mill readers return new lists that
            // replace lstPaths. When a connection error has replaced message, this still writes to
            // the original response, which is no longer returned.
            response.Paths = lstPaths;
            return message;
        }
        
        /// <summary>
        /// Each path receives the variable map from getVariables, computed once per path from the
        /// same document, so every path shows identical values. Variable numbers not in the
        /// document map to an empty string. On a non-connection failure, every requested variable
        /// maps to unknown under a single unknown path. Naming the same variable twice makes
        /// Dictionary.Add throw.
        /// </summary>
        public virtual ADCIMessage ProcessVariables(VariableRequest p_request, string p_version)
        {
            IDCIMessageProperties props = p_request as IDCIMessageProperties;
            List<VariablePath> lstPaths = new List<VariablePath>();

            VariablePathFactory factory = new VariablePathFactory(p_version);
            VariableResponseFactory responseFactory = new VariableResponseFactory(p_version);

            ADCIMessage message = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
                    props?.AssociatedId, props?.ClientId);
            (message as VariableResponse).Paths = lstPaths;
            message.OriginMessageId = p_request.MessageId;
            message.RemoteEndpoint = p_request.RemoteEndpoint;

            try
            {
                List<string> lstPathNames = new List<string>();
                XmlNode rootNode;
                XmlNamespaceManager manager;
                List<object> lstTools;
                getCommonData(ref lstPathNames, out rootNode, out manager, out lstTools);

                foreach (string path in lstPathNames)
                {
                    Dictionary<string, string> kvpMacroValues = getVariables(rootNode, manager, p_request.Variables);
                    lstPaths.Add(factory.Create(path, kvpMacroValues));
                }
            }
            catch (Exception exc)
            {
                ADCIMessage errorMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);

                if (errorMsg == null)
                {
                    Dictionary<string, string> kvpMacroValues = new Dictionary<string, string>();
                    foreach (string variable in p_request.Variables)
                    {
                        kvpMacroValues.Add(variable, Constants.UNKNOWN_VALUE);
                    }

                    lstPaths.Add(factory.Create(Constants.UNKNOWN_VALUE, kvpMacroValues));
                }
                else
                {
                    message = errorMsg;
                }

                DXLogger.Equipment($"Error returning variables: {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return message;
        }
        
        /// <summary>
        /// Takes the axis letters from the linear/rotary component's AxisType messages and reads
        /// each G-code offset node. Each node's comma-separated value becomes one measurement per
        /// axis. The unit follows the general dimensioning setting, and the offsets of each path
        /// are sorted by name before the path is added.
        /// </summary>
        public virtual ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
        {
            List<WorkOffsetPath> lstPaths = new List<WorkOffsetPath>();

            OffsetMeasurementFactory measureFactory = new OffsetMeasurementFactory(p_version);
            WorkOffsetFactory offsetFactory = new WorkOffsetFactory(p_version);
            WorkOffsetPathFactory factory = new WorkOffsetPathFactory(p_version);

            var props = p_request as IDCIMessageProperties;
            var v1_3_0_0_request = p_request as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.WorkOffsetsRequest;
            ADCIMessage message = new WorkOffsetsResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName,
                    p_request.Paths, props?.AssociatedId, props?.ClientId);
            var response = message as WorkOffsetsResponse;
            // Paths is attached before the try, so paths added before an early return or before a
            // failure remain visible in the reply.
            response.Paths = lstPaths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;

            // Single unknown offset, holding one unknown measurement of 0. It stands in for a
            // whole path when that path fails with a non-connection error, or for the reply when
            // the outer catch runs.
            var lstMeasurements = new List<OffsetMeasurement>() { measureFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0.0m) };
            var lstOffsets = new List<WorkOffset>() { offsetFactory.Create(Constants.UNKNOWN_VALUE, lstMeasurements) };

            try
            {
                List<string> pathNames = new List<string>();
                XmlNode rootNode;
                XmlNamespaceManager manager;
                List<object> lstTools;
                getCommonData(ref pathNames, out rootNode, out manager, out lstTools);

                var dimensionNode = MTConnectBroker.GetGeneralDimensioningSetting(rootNode, manager);
                // Dimensioning text "1" gives "mm"; "0", any other text or a missing node gives
                // "inch". The choice applies to every offset in the reply.
                string unit = dimensionNode != null && dimensionNode.InnerText == "1" ? "mm" : "inch";

                foreach (string pathName in pathNames)
                {
                    List<WorkOffset> lstOffsets1 = new List<WorkOffset>();

                    try
                    {
                        XmlNode linearNode = MTConnectBroker.GetLinearRotaryComponent(rootNode, manager);
                        if (linearNode == null)
                        {
                            // A missing linear/rotary component, or a list with no axis names,
                            // ends the method at once with the response built so far. Paths not
                            // yet processed are absent, and nothing is logged.
                            return response;
                        }
                        // Each comma-separated AxisType entry is reduced to the text before
                        // "-Axis". The lazy \w+? stops at the first "-Axis", so "X-Axis" gives
                        // "X". An entry without "-Axis" gives null at its position, which keeps
                        // the axis list aligned with the value positions used by
                        // getOffsetMeasurements.
                        List<string> axes = MTConnectBroker.GetArray(linearNode, manager, "./mt:Events/mt:Message[@name='AxisType']", ",")
                            .Select(x =>
                            {
                                foreach (Match match in Regex.Matches(x, @"((?<AxisName>\w+?)-Axis)"))
                                {
                                    foreach (Group group in match.Groups)
                                    {
                                        if (group.Name == "AxisName")
                                        {
                                            return group.Value;
                                        }
                                    }
                                }
                                return null;
                            }).ToList();
                        if (axes == null || axes.Count == 0)
                        {
                            return response;
                        }

                        foreach (XmlNode node in MTConnectBroker.GetGCodeOffsetComponentWorkOffsets(rootNode, manager))
                        {
                            var sKey = node.Attributes["name"].Value;
                            var value = node.InnerText;
                            if ((v1_3_0_0_request?.WorkOffsetList == null || !v1_3_0_0_request.WorkOffsetList.Any())
                                    || v1_3_0_0_request.WorkOffsetList.Any(x => x == sKey))
                            {
                                // The G154 node holds several offset sets separated by single
                                // spaces, and each set becomes its own WorkOffset named "G154".
                                // For example, "1,2,3 4,5,6" yields two G154 entries. Splitting
                                // keeps empty entries, so a doubled space produces an empty set;
                                // decimal.Parse then rejects it and the whole path falls back to
                                // the placeholder.
                                if (sKey.Equals("G154"))
                                {
                                    var cached = value.Split(new[] { " " }, StringSplitOptions.None);
                                    for (int cur = 0; cur < cached.Count(); cur += 1)
                                    {
                                        lstOffsets1.Add(offsetFactory.Create(sKey, getOffsetMeasurements(cached[cur], axes, unit, p_version)));
                                    }
                                }
                                else
                                {
                                    lstOffsets1.Add(offsetFactory.Create(sKey, getOffsetMeasurements(value, axes, unit, p_version)));
                                }
                            }                            
                        }

                        // Offsets are ordered by name with the default string comparer, so "G154"
                        // sorts before "G52" and "G54". OrderBy is stable, which keeps the several
                        // G154 entries in their original order.
                        lstOffsets1 = lstOffsets1.OrderBy(x => x.Offset).ToList();
                    }
                    catch (Exception exc1)
                    {
                        // A non-connection failure gives this path the single placeholder offset
                        // and logs the path name. A connection error is rethrown so the outer
                        // catch converts the whole reply into an error message.
                        lstOffsets1 = lstOffsets;
                        DXLogger.Equipment($"Error returning work offsets for path \"{pathName}\": {exc1.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                        if (DCIMessageErrorHandler.IsConnectionError(exc1))
                        {
                            throw exc1;
                        }
                    }
                    lstPaths.Add(factory.Create(pathName, lstOffsets1));
                }
            }
            catch (Exception exc)
            {
                ADCIMessage errorMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);

                if (errorMsg == null)
                {
                    lstPaths.Add(factory.Create(Constants.UNKNOWN_VALUE, lstOffsets));
                }
                else
                {
                    message = errorMsg;
                }

                DXLogger.Equipment($"Error returning work offsets: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return message;
        }

        #endregion

        #region Subscription Handling

        /// <summary>
        /// Returns null; no notification object is built here.
        /// </summary>
        public virtual DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
        {
            return null;
        }

        /// <summary>
        /// Fills one DiscreteData per path for every subscribed streamed field that has a matching
        /// map key. The current document is fetched once; the root, the namespace manager and the
        /// live tool index travel in lstTools to each per-field getter. Getters return values keyed
        /// by path, which are copied into the matching entries. A getter returning an empty
        /// dictionary leaves its field at the factory default. Any exception that reaches the outer
        /// catch replaces every path's entry with getEmptyDiscrete placeholders.
        /// </summary>
        public virtual Dictionary<string, DiscreteData> GetSubscribedDiscreteData(
            DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, DiscreteData> kvpData = new Dictionary<string, DiscreteData>();
            DiscreteDataFactory discreteDataFactory = new DiscreteDataFactory(p_version);
            
            try
            {
                // Subscriptions without a matching map key are dropped before any document is
                // fetched. When nothing remains, the method returns an empty dictionary without
                // touching the agent.
                var lstDataSubscriptions = p_subscription.StreamedDataSubscriptions?.Where(x => m_maps.Any(y => y.Key.Equals(x.GetDescription())))?.ToList();
                if (lstDataSubscriptions != null && lstDataSubscriptions.Count > 0)
                {
                    XmlNode rootNode;
                    XmlNamespaceManager manager;
                    List<object> lstTools;

                    // p_paths is passed by reference. A null or empty list is replaced by the
                    // default path names, and the rest of the method, the catch included, works
                    // with that list.
                    getCommonData(ref p_paths, out rootNode, out manager, out lstTools);
                    // The path argument is null here because getValueFromPath doesn't use it. The
                    // XPath is appended to the device-stream prefix and looks up the
                    // LiveToolNumber message of the Spindles component.
                    string sLiveToolNumber = getValueFromPath(rootNode, manager, null, "/mt:ComponentStream[@name='Spindles']/mt:Events/mt:Message[@name='LiveToolNumber']");
                    // -1 means not found. IndexOf returns -1 when the live tool number is absent
                    // from the TOOL_ASSET_ID list, and -1 also stays when the lookup throws. The
                    // index is appended as an int so that getValuesFromPathsWithIndex can pick it
                    // out of the list by type.
                    int iLiveToolNumber = -1;
                    try
                    {
                        iLiveToolNumber = getIndexFromLengthAndWearLathe(rootNode, manager, "./mt:Events/mt:Message[@name='TOOL_ASSET_ID']", sLiveToolNumber);
                    }
                    catch (Exception exc)
                    {
                        DXLogger.Equipment($"Error returning live tool index: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    
                    lstTools.Add(iLiveToolNumber);

                    // Entries must exist before the switch because getter results are written
                    // through kvpData[x.Key]. A duplicate name in p_paths makes Add throw, and the
                    // outer catch then fills placeholders for every path.
                    p_paths.ForEach(x =>
                    {
                        kvpData.Add(x, discreteDataFactory.Create());
                    });
                    
                    foreach (DCIStreamedDataSubscription subscription in lstDataSubscriptions)
                    {
                        string sName = subscription.ToString();

                        try
                        {

                            switch (subscription)
                            {
                                case DCIStreamedDataSubscription.ActiveAlarms:
                                    GetActiveAlarmsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].ActiveAlarms = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.AxisFeedRates:
                                    GetAxisFeedRatesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].AxisFeedRates = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.AxisFeedType:
                                    GetAxisFeedTypesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].AxisFeedType = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.AxisPositions:
                                    GetAxisPositionsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].AxisPositions = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.BlockNumber:
                                    GetBlockNumbersForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        (kvpData[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).BlockNumber = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.BlockSkip:
                                    GetBlockSkipsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].BlockSkip = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.ControllerMode:
                                    GetControllerModesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].ControllerMode = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.CoolantOnOff:
                                    GetCoolantOnOffsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].CoolantOnOff = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.CycleStatus:
                                    GetCycleStatusesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].CycleStatus = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.DryRun:
                                    GetDryRunsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].DryRun = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.EstopState:
                                    GetEstopStatesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].EstopState = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.FeedRateOverrides:
                                    GetFeedrateOverridesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].FeedRateOverride = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.Line:
                                    GetLinesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].Line = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.LineNumber:
                                    GetLineNumbersForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].LineNumber = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.MainProgram:
                                    GetMainProgramsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].MainProgram = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.OptionalStop:
                                    GetOptionalStopsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].OptionalStop = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.PathFeedRates:
                                    GetPathFeedRatesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].PathFeedRate = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.ProgramName:
                                    GetProgramNamesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].ProgramName = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.ProgramStop:
                                    GetProgramStopsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].ProgramStop = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.RapidOverride:
                                    GetRapidOverridesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].RapidOverride = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.RunningState:
                                    GetRunningStatesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].RunningState = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.SingleBlock:
                                    GetSingleBlocksForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].SingleBlock = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.SpindleDirections:
                                    GetSpindleDirectionsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].SpindleDirections = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.SpindleLoads:
                                    GetSpindleLoadsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].SpindleLoads = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.SpindleLoadPercents:
                                    // Same cast as for BlockNumber. The assignment never runs,
                                    // because GetSpindleLoadPercentsForPaths returns an empty
                                    // dictionary.
                                    GetSpindleLoadPercentsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        (kvpData[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).SpindleLoadPercents = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.SpindleOverrides:
                                    GetSpindleOverridesForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].SpindleOverrides = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.SpindleSpeeds:
                                    GetSpindleSpeedsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].SpindleSpeeds = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.SubProgram:
                                    GetSubProgramsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].SubProgram = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.ToolId:
                                    GetToolIdsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].ToolId = x.Value;
                                    });
                                    break;
                                // One ToolOffsets subscription fills two fields from two getters.
                                // Both getters return empty dictionaries, so both fields keep
                                // their defaults.
                                case DCIStreamedDataSubscription.ToolOffsets:
                                    GetToolDiameterOffsetsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].ToolDiameterOffset = x.Value;
                                    });
                                    GetToolLengthOffsetsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].ToolLengthOffset = x.Value;
                                    });
                                    break;
                                case DCIStreamedDataSubscription.WorkOffsets:
                                    GetWorkOffsetsForPaths(lstTools, p_paths, p_version).ToList().ForEach(x =>
                                    {
                                        kvpData[x.Key].WorkOffset = x.Value;
                                    });
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception exc)
                        {
                            DXLogger.Equipment(new Exception($"ERROR: Discrete \"{sName}\": {exc.Message}"), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                            // Logs the failing field's name and rethrows. One failing field
                            // therefore discards the values already read for other fields, and the
                            // outer catch substitutes placeholders for every path.
                            throw exc;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Placeholders need at least one key, so a null or empty path list becomes a
                // single unknown path. The indexer overwrites entries that had been partly filled
                // before the failure.
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }
                foreach (string path in p_paths)
                {
                    kvpData[path] = getEmptyDiscrete(p_subscription, p_version);
                }
                // The stack trace is appended here because the field name is lost once the inner
                // catch has rethrown.
                DXLogger.Equipment("Error occurred getting subscribed discrete data: " + exc.Message + Environment.NewLine + exc.StackTrace, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpData;
        }

        /// <summary>
        /// Returns an empty dictionary when no macro variables are subscribed. Otherwise each path
        /// gets a lookup from getVariables over the same document. Unlike GetSubscribedDiscreteData
        /// there is no catch, so fetch or parse failures reach the caller.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(
            DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> kvpData = 
                    new Dictionary<string, Dictionary<string, string>>();
            if (p_subscription?.MacroVariables == null)
            {
                return kvpData;                
            }
            XmlNode rootNode;
            XmlNamespaceManager manager;
            List<object> lstTools;
            getCommonData(ref p_paths, out rootNode, out manager, out lstTools);

            foreach (string path in p_paths)
            {
                Dictionary<string, string> kvpMacroData = getVariables(rootNode, manager, p_subscription.MacroVariables);
                kvpData.Add(path, kvpMacroData);
            }
            return kvpData;
        }

        /// <summary>
        /// The document is fetched and the default paths are resolved, but no values are read: each
        /// subscribed parameter name maps to an empty string under every path. Two parameters with
        /// the same name make Dictionary.Add throw.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(
            DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> kvpData =
                    new Dictionary<string, Dictionary<string, string>>();
            if (p_subscription?.Parameters == null)
            {                
                return kvpData;
            }
            XmlNode rootNode;
            XmlNamespaceManager manager;
            List<object> lstTools;
            getCommonData(ref p_paths, out rootNode, out manager, out lstTools);

            foreach (string path in p_paths)
            {
                Dictionary<string, string> kvpMacroData = new Dictionary<string, string>();                
                if (p_subscription.Parameters != null)
                {
                    foreach (Parameter parameter in p_subscription.Parameters)
                    {
                        string value = string.Empty;
                        kvpMacroData.Add(parameter.Name, value);
                    }
                }
                kvpData.Add(path, kvpMacroData);
            }
            return kvpData;
        }

        /// <summary>
        /// Same shape as GetSubscribedParameters: each subscribed system variable name maps to an
        /// empty string for every path, and duplicate names throw.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(
            DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> kvpData =
                    new Dictionary<string, Dictionary<string, string>>();
            if (p_subscription?.SystemVariables == null)
            {
                return kvpData;
            }
            XmlNode rootNode;
            XmlNamespaceManager manager;
            List<object> lstTools;
            getCommonData(ref p_paths, out rootNode, out manager, out lstTools);

            foreach (string path in p_paths)
            {
                Dictionary<string, string> kvpMacroData = new Dictionary<string, string>();
                if (p_subscription.SystemVariables != null)
                {
                    foreach (string name in p_subscription.SystemVariables)
                    {
                        string value = string.Empty;                        
                        kvpMacroData.Add(name, value);
                    }
                }
                kvpData.Add(path, kvpMacroData);
            }
            return kvpData;
        }

        /// <summary>
        /// Same lookup as GetSubscribedMacroVariables, but driven by the subscription's Variables
        /// list. Variable numbers absent from the document map to an empty string.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(
            DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, Dictionary<string, string>> kvpData =
                    new Dictionary<string, Dictionary<string, string>>();
            if (p_subscription?.Variables == null)
            {
                return kvpData;                
            }
            XmlNode rootNode;
            XmlNamespaceManager manager;
            List<object> lstTools;
            getCommonData(ref p_paths, out rootNode, out manager, out lstTools);

            foreach (string path in p_paths)
            {
                Dictionary<string, string> kvpMacroData = getVariables(rootNode, manager, p_subscription.Variables);
                kvpData.Add(path, kvpMacroData);
            }
            return kvpData;
        }

        #endregion

        #region Subscriptions

        /// <summary>
        /// Reads the Alarm elements nested under the controller's ActiveAlarms message. Each
        /// element's alarmNumber attribute becomes the alarm number and its text the message. The
        /// query doesn't involve the path, so every path receives the same alarms.
        /// </summary>
        public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            AlarmFactory factory = new AlarmFactory(p_version);
            Alarm alarm = factory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);

            List<Alarm> lstAlarms = new List<Alarm>() { alarm };
            Dictionary<string, List<Alarm>> kvpAlarms;

            try
            {
                kvpAlarms = new Dictionary<string, List<Alarm>>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);

                foreach (string pathName in p_lstPaths)
                {
                    List<Alarm> pathAlarms;

                    try
                    {
                        XmlNodeList nodes = MTConnectBroker.GetControllerComponent(root, manager).SelectNodes("./mt:Events/mt:Message[@name='ActiveAlarms']/mt:Haas/mt:Alarms/mt:Alarm", manager);
                        if (nodes == null || nodes.Count == 0)
                        {
                            // The lookup is identical for every path, so an empty result triggers
                            // on the first path and the method returns an empty dictionary. Each
                            // DiscreteData's ActiveAlarms then keeps its default instead of an
                            // unknown placeholder.
                            return kvpAlarms;
                        }

                        pathAlarms = new List<Alarm>();

                        foreach (XmlNode node in nodes)
                        {
                            pathAlarms.Add(factory.Create(node.Attributes["alarmNumber"].Value, node.InnerText));
                        }

                    }
                    catch (Exception exc)
                    {
                        // A failure for one path, such as a missing controller component or
                        // alarmNumber attribute, gives that path the shared single unknown alarm.
                        pathAlarms = lstAlarms;
                        DXLogger.Equipment($"Error returning active alarms for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpAlarms.Add(pathName, pathAlarms);
                }
            }
            catch (Exception exc)
            {
                // Reached only when an error escapes the per-path handling, for example when
                // p_lstTools is null. Every path then gets the same one-alarm placeholder list.
                kvpAlarms = new Dictionary<string, List<Alarm>>();
                foreach (string path in p_lstPaths)
                {
                    kvpAlarms.Add(path, lstAlarms);
                }
                DXLogger.Equipment($"Error returning active alarms: {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return kvpAlarms;

        }

        /// <summary>
        /// Returns an empty dictionary: axis feed rates are not read from the agent.
        /// GetSubscribedDiscreteData therefore leaves this field at its default for every path.
        /// </summary>
        public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, List<AxisFeedrate>>();

        }

        /// <summary>
        /// Empty, like the other unread fields; AxisFeedType keeps its default unless the outer
        /// fallback in GetSubscribedDiscreteData sets it to unknown.
        /// </summary>
        public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Builds axis positions per path through getAxisPositions, using the root and manager
        /// taken from the tool list. The fallback axis carries no PositionData, unlike
        /// EmptyAxisPositions, which adds one unknown entry.
        /// </summary>
        public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            AxisPositionsFactory axisFactory = new AxisPositionsFactory(p_version);
            AxisPositions axis = axisFactory.Create();
            axis.Axis = Constants.UNKNOWN_VALUE;
            List<AxisPositions> lstAxisPositions = new List<AxisPositions>()
            {
                axis
            };
            Dictionary < string, List < AxisPositions >> kvpData;

            try
            {
                kvpData = new Dictionary<string, List<AxisPositions>>();
                XmlNode root;
                XmlNamespaceManager manager;
                getXmlTools(p_lstTools, out root, out manager);

                foreach (string pathName in p_lstPaths)
                {
                    try
                    {
                        foreach (PositionsPath positions in getAxisPositions(root, manager, p_lstPaths, p_version))
                        {
                            kvpData.Add(positions.Path, positions.AxisPositions.ToList());
                        }
                    }
                    catch (Exception exc)
                    {
                        // The indexer, rather than Add, lets the placeholder replace an entry that
                        // may already exist for this path.
                        kvpData[pathName] = lstAxisPositions;                        
                        DXLogger.Equipment($"Error returning axis positions for path: \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                }
            }
            catch (Exception exc)
            {
                kvpData = new Dictionary<string, List<AxisPositions>>();
                foreach (string path in p_lstPaths)
                {
                    kvpData.Add(path, lstAxisPositions);
                }
                DXLogger.Equipment($"Error returning axis positions: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            
            return kvpData;
        }

        public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Reads the controller's ControllerMode event for each path and maps it through
        /// getMappedControllerMode. For example, MANUAL_DATA_INPUT becomes "MDI". Values the mapper
        /// doesn't know pass through unchanged, including the unknown value that getValuesFromPaths
        /// stores for a failed path.
        /// </summary>
        public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues;
            try
            {
                kvpValues = getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Events/mt:ControllerMode", "controller modes");

                // Rewrites each value through ElementAt and the indexer. Assigning to an existing
                // key leaves the key set and its order alone, so the positions stay valid across
                // iterations.
                for (int i = 0; i < kvpValues.Count; i += 1)
                {
                    var kvpCurrent = kvpValues.ElementAt(i);
                    kvpValues[kvpCurrent.Key] = getMappedControllerMode(kvpCurrent.Value);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning controller modes: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns "Cycling" or "Not Cycling" for each path from the controller's Execution event.
        /// Only a read that throws yields unknown; a missing node yields "Not Cycling".
        /// </summary>
        public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpStatus;

            try
            {
                kvpStatus = new Dictionary<string, string>();
                XmlNode root;
                XmlNamespaceManager manager;
                getXmlTools(p_lstTools, out root, out manager);
                
                foreach (string pathName in p_lstPaths)
                {
                    string status;
                    try
                    {
                        status = MTConnectBroker.GetControllerComponent(root, manager).SelectSingleNode("./mt:Events/mt:Execution", manager)?.InnerText == STATUS_CYCLING ? "Cycling" : "Not Cycling";
                    }
                    catch (Exception exc)
                    {
                        status = Constants.UNKNOWN_VALUE;                        
                        DXLogger.Equipment($"Error returning cycle status for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpStatus.Add(pathName, status);
                }
            }
            catch (Exception exc)
            {
                kvpStatus = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpStatus.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning cycle statuses: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return kvpStatus;

        }

        public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();

        }

        /// <summary>
        /// Reads EmergencyStop under the controller component for each path. ARMED becomes
        /// "Standby" and TRIGGERED becomes "Engaged"; anything else passes through, so a missing
        /// node gives null and a failed path keeps unknown.
        /// </summary>
        public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues;
            try
            {
                kvpValues = getValuesFromController(p_lstTools, p_lstPaths, "./mt:Events/mt:EmergencyStop", "estop states");

                for (int i = 0; i < kvpValues.Count; i += 1)
                {
                    var kvpCurrent = kvpValues.ElementAt(i);
                    kvpValues[kvpCurrent.Key] = getMappedEstopState(kvpCurrent.Value);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning estop states: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        /// <summary>
        /// Raw text of the PathFeedrate sample named FeedrateOverride with subType OVERRIDE, with
        /// no mapping. A path whose read throws gets unknown from getValuesFromPaths.
        /// </summary>
        public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Samples/mt:PathFeedrate[@name='FeedrateOverride'][@subType='OVERRIDE']", "path feedrates");
        }

        public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();

        }

        /// <summary>
        /// Uses the same XPath as GetProgramNamesForPaths, so the MainProgram and ProgramName
        /// fields always carry identical text.
        /// </summary>
        public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Events/mt:Program[not(@subType) or @subType='MAIN']", "main programs");
        }

        /// <summary>
        /// "1" when the controller's Execution event reads OPTIONAL_STOP, "0" for any other value
        /// or a missing node, and unknown only when the read throws.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, string>();
                XmlNode root;
                XmlNamespaceManager manager;
                getXmlTools(p_lstTools, out root, out manager);

                foreach (string pathName in p_lstPaths)
                {
                    string status;
                    try
                    {
                        status = MTConnectBroker.GetControllerComponent(root, manager).SelectSingleNode("./mt:Events/mt:Execution", manager)?.InnerText == "OPTIONAL_STOP" ? "1" : "0";
                    }
                    catch (Exception exc)
                    {
                        status = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning optional stop for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, status);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning optional stop: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return kvpValues;

        }

        /// <summary>
        /// Fetches the document tools but reports an empty string for every path. No case of the
        /// GetSubscribedDiscreteData switch calls it.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, string>();
                XmlNode root;
                XmlNamespaceManager manager;
                getXmlTools(p_lstTools, out root, out manager);

                foreach (string pathName in p_lstPaths)
                {
                    string status;
                    try
                    {
                        status = string.Empty;
                    }
                    catch (Exception exc)
                    {
                        status = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning optional stop button engaged for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, status);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning optional stop: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return kvpValues;

        }

        /// <summary>
        /// Translates GetOptionalStopsForPaths' flags. "1" becomes "Stopped", and everything else
        /// becomes "Not Stopped", including unknown from a failed read.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues = GetOptionalStopsForPaths(p_lstTools, p_lstPaths, p_version);

            return kvpValues.ToDictionary(x => x.Key, x => x.Value == "1" ? "Stopped" : "Not Stopped");
        }

        /// <summary>
        /// Raw PathFeedrate event of the Contourcontrol component, with no unit conversion or
        /// mapping.
        /// </summary>
        public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Contourcontrol']/mt:Events/mt:PathFeedrate", "path feedrates");
        }

        public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Events/mt:Program[not(@subType) or @subType='MAIN']", "main programs");
        }

        /// <summary>
        /// "1" when Execution reads PROGRAM_STOPPED, otherwise "0". A value that failed to read,
        /// stored as unknown, also becomes "0", so failures can't be told apart from running.
        /// </summary>
        public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Events/mt:Execution", "program stops").ToDictionary(x => x.Key, y => y.Value == "PROGRAM_STOPPED" ? "1" : "0");
        }

        /// <summary>
        /// Raw text of the AxisFeedrate sample named RapidOverride with subType OVERRIDE.
        /// </summary>
        public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Samples/mt:AxisFeedrate[@name='RapidOverride'][@subType='OVERRIDE']", "rapid overrides");
        }

        /// <summary>
        /// Maps the Execution event through getMappedRunningState. For example, FEED_HOLD becomes
        /// "Hold" and PROGRAM_COMPLETED becomes "Stop". Unlisted values, null and unknown become an
        /// empty string.
        /// </summary>
        public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Events/mt:Execution", "running states");

                for (int i = 0; i < kvpValues.Count; i += 1)
                {
                    var kvpCurrent = kvpValues.ElementAt(i);
                    kvpValues[kvpCurrent.Key] = getMappedRunningState(kvpCurrent.Value);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning running states: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        /// <summary>
        /// Reads the same ControllerMode event as GetControllerModesForPaths, and reports "1" only
        /// for SEMI_AUTOMATIC. That getter maps both automatic modes to "Automatic", so this field
        /// is the only one that tells them apart.
        /// </summary>
        public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Events/mt:ControllerMode", "controller modes");

                for (int i = 0; i < kvpValues.Count; i += 1)
                {
                    var kvpCurrent = kvpValues.ElementAt(i);
                    kvpValues[kvpCurrent.Key] = kvpCurrent.Value == "SEMI_AUTOMATIC" ? "1" : "0";
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning single blocks: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, List<string>>();

        }

        public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, List<string>>();

        }

        public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, List<string>>();

        }

        /// <summary>
        /// Each path gets a one-element list holding the SpindleSpeed sample with subType OVERRIDE;
        /// a single spindle value is reported. Failing paths share the same failResults list
        /// instance.
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            List<string> failResults = new List<string>() { Constants.UNKNOWN_VALUE };
            Dictionary<string, List<string>> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, List<string>>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);

                foreach (string pathName in p_lstPaths)
                {
                    List<string> values;
                    try
                    {
                        values = new List<string>() { getValueFromPath(root, manager, pathName, "/mt:ComponentStream[@component='Controller']/mt:Samples/mt:SpindleSpeed[@subType='OVERRIDE']") };
                    }
                    catch (Exception exc)
                    {
                        values = failResults;
                        DXLogger.Equipment($"Error returning spindle overrides for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, values);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, List<string>>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, failResults);
                }
                DXLogger.Equipment($"Error returning spindle speeds: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return kvpValues;
        }

        /// <summary>
        /// Same shape as the override getter, but reads the actual speed: a SpindleSpeed sample
        /// without subType or with subType ACTUAL.
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            List<string> failResults = new List<string>() { Constants.UNKNOWN_VALUE };
            Dictionary<string, List<string>> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, List<string>>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);
                
                foreach (string pathName in p_lstPaths)
                {
                    List<string> values;
                    try
                    {
                        values = new List<string>() { getValueFromPath(root, manager, pathName, "/mt:ComponentStream[@component='Controller']/mt:Samples/mt:SpindleSpeed[not(@subType) or @subType='ACTUAL']") };
                    }   
                    catch (Exception exc)
                    {
                        values = failResults;
                        DXLogger.Equipment($"Error returning spindle speeds for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, values);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, List<string>>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, failResults);
                }
                DXLogger.Equipment($"Error returning spindle speeds: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return kvpValues;
        }

        /// <summary>
        /// Program event with subType ACTIVE, the counterpart of the main-program query used for
        /// MainProgram and ProgramName.
        /// </summary>
        public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, "/mt:ComponentStream[@component='Controller']/mt:Events/mt:Program[@subType='ACTIVE']", "sub programs");
        }

        /// <summary>
        /// Empty, like GetToolLengthOffsetsForPaths; the ToolOffsets subscription case calls both,
        /// and neither fills a value.
        /// </summary>
        public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Picks the work offset out of the Activecodes Gcodes message. For example,
        /// "G00,G17,G54,G90" yields "G54". No matching token yields null from FirstOrDefault, and
        /// an empty or missing message yields an empty string. There is no per-path catch, so one
        /// failure sets every path to unknown.
        /// </summary>
        public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);
                foreach (string pathName in p_lstPaths)
                {
                    var workoffset = string.Empty;

                    var gcodes = getValueFromPath(root, manager, pathName, "/mt:ComponentStream[@component='Activecodes']/mt:Events/mt:Message[@name='Gcodes']");

                    if (!string.IsNullOrEmpty(gcodes))
                    {
                        workoffset = gcodes.Split(new[] { "," }, StringSplitOptions.None).FirstOrDefault(x => GCODES_WORK_OFFSET_PATTERNS.Any(exp => Regex.IsMatch(x, exp)));
                    }

                    kvpValues.Add(pathName, workoffset);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning work offsets: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return kvpValues;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Builds one PositionsPath per path. Each axis from getActiveAxes takes its machine
        /// position from the matching entry of the actual list and its absolute position from the
        /// matching entry of the programmed list, both labelled mm. For example, axes X and Z with
        /// actual "1.5,-2" give X Machine 1.5 and Z Machine -2.
        /// </summary>
        private List<PositionsPath> getAxisPositions(XmlNode p_rootNode, XmlNamespaceManager p_manager, List<string> p_lstPaths, string p_version)
        {
            List<PositionsPath> lstPaths = new List<PositionsPath>();

            List<AxisPositions> lstPositions = new List<AxisPositions>();

            // When the caller passes no paths, the default path names are resolved from the
            // document.
            if (p_lstPaths == null || !p_lstPaths.Any())
            {
                p_lstPaths = GetPathNames(new List<object>() { p_rootNode, p_manager });
            }

            AxisPositionsFactory factory = new AxisPositionsFactory(p_version);
            PositionDataFactory dataFactory = new PositionDataFactory(p_version);
            PositionsPathFactory pathFactory = new PositionsPathFactory(p_version);
            
            foreach (string path in p_lstPaths)
            {
                // The path is added before its data is read, so a path without position nodes
                // still appears. lstPositions is one list shared by every path created in this
                // call, so axes appended while handling one path are visible under all of them.
                lstPaths.Add(pathFactory.Create(lstPositions, path));

                XmlNode nodeActual = MTConnectBroker.GetPathPositionComponentPathPositionActual(p_rootNode, p_manager);
                XmlNode nodeProgrammed = MTConnectBroker.GetPathPositionComponentPathPositionProgrammed(p_rootNode, p_manager);

                // Paths whose actual and programmed position nodes are both missing, or both
                // empty, keep an entry but add no axes.
                if (nodeActual == null && nodeProgrammed == null)
                {
                    continue;
                }

                string actual = nodeActual?.InnerText;
                string programmed = nodeProgrammed?.InnerText;

                if (string.IsNullOrEmpty(actual) && string.IsNullOrEmpty(programmed))
                {
                    continue;
                }

                var lstActiveAxes = getActiveAxes(p_rootNode, p_manager, path);

                List<string> machinePositions = actual?.Split(new[] { "," }, StringSplitOptions.None)?.ToList();
                List<string> absolutePositions = programmed?.Split(new[] { "," }, StringSplitOptions.None)?.ToList();
                // Iterates over the active axes rather than over the values. Extra values beyond
                // the axis count are ignored, and an axis with no matching value gets no entry of
                // that kind.
                for (int i = 0; i < lstActiveAxes.Count; i += 1)
                {
                    string axis = lstActiveAxes[i];
                    List<PositionData> lstData = new List<PositionData>();
                    lstPositions.Add(factory.Create(axis, lstData, "", ""));

                    if (machinePositions != null && i < machinePositions.Count)
                    {
                        decimal value;
                        // The TryParse result is not checked, so unparsable text such as
                        // "UNAVAILABLE" leaves value at 0 and is reported as "0". ToString uses
                        // the thread's current culture, so the decimal separator in the output
                        // follows that culture.
                        decimal.TryParse(machinePositions[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        string machinePosition = value.ToString();
                        lstData.Add(dataFactory.Create("Machine", machinePosition, "mm"));
                    }
                    if (absolutePositions != null && i < absolutePositions.Count)
                    {
                        decimal value;
                        decimal.TryParse(absolutePositions[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        string absolutePosition = value.ToString();
                        lstData.Add(dataFactory.Create("Absolute", absolutePosition, "mm"));
                    }

                }
            }
            return lstPaths;
        }

        /// <summary>
        /// Takes the first XmlNode and the first XmlNamespaceManager by type, so their order in the
        /// list doesn't matter and extra items, such as the live tool index, are ignored. A missing
        /// item comes back as null.
        /// </summary>
        private void getXmlTools(List<object> p_tools, out XmlNode p_root, out XmlNamespaceManager p_manager)
        {
            p_root = p_tools.FirstOrDefault(x => x is XmlNode) as XmlNode;
            p_manager = p_tools.FirstOrDefault(x => x is XmlNamespaceManager) as XmlNamespaceManager;
        }

        /// <summary>
        /// Both automatic modes collapse to "Automatic", and MANUAL joins MANUAL_DATA_INPUT as
        /// "MDI". Unlisted values are returned unchanged.
        /// </summary>
        private string getMappedControllerMode(string p_value)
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
        /// Five stop-like Execution values collapse to "Stop". Unlike the controller-mode and estop
        /// mappers, unlisted values, null included, return an empty string rather than the input.
        /// </summary>
        private string getMappedRunningState(string p_value)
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
        /// Only the two MTConnect EmergencyStop states are renamed; any other value, null included,
        /// is returned as given.
        /// </summary>
        private string getMappedEstopState(string p_value)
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
        /// Builds the fallback DiscreteData. Each subscribed field gets an unknown placeholder, and
        /// each unsubscribed field is set to null. Fields without a line here, such as BlockNumber,
        /// DryRun, OptionalStop or SpindleLoadPercents, keep the factory's defaults even when
        /// subscribed.
        /// </summary>
        private DiscreteData getEmptyDiscrete(DCIClientMachineSubscription p_subscription, string p_version)
        {
            DiscreteData data = new DiscreteDataFactory(p_version).Create();
            
            data.ActiveAlarms = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ActiveAlarms) ? this.EmptyActiveAlarms(p_version) : null;
            data.AxisFeedType = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedType) ? Constants.UNKNOWN_VALUE : null;
            data.AxisPositions = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisPositions) ? this.EmptyAxisPositions(p_version) : null;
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
            data.ToolLengthOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
            data.WorkOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.WorkOffsets) ? Constants.UNKNOWN_VALUE : null;
            
            return data;
        }

        /// <summary>
        /// Maps each subscribed macro variable to unknown. It returns an empty dictionary when the
        /// list is null or empty, and duplicate names make Add throw.
        /// </summary>
        private Dictionary<string, string> getEmptyVars(DCIClientMachineSubscription p_subscription)
        {
            Dictionary<string, string> vars = new Dictionary<string, string>();
            if (p_subscription.MacroVariables != null && p_subscription.MacroVariables.Count > 0)
            {
                foreach (string path in p_subscription.MacroVariables)
                {
                    vars.Add(path, Constants.UNKNOWN_VALUE);
                }
            }
            return vars;
        }

        /// <summary>
        /// Finds the subscription registered under the request's remote endpoint for the same
        /// MachineID. When there is none, it creates one from the request and registers it under
        /// that endpoint before returning it.
        /// </summary>
        private DCIClientMachineSubscription getSubscription(ADCIMessage p_request)
        {
            DCIClientMachineSubscription subscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint)
                        && x.Value.MachineID == p_request.MachineID).Value;
            if (subscription == null)
            {
                subscription = new DCIClientMachineSubscription(p_request, null, 1000);                
                DCISubscriptionManager.Subscriptions.Add(p_request.RemoteEndpoint, subscription);
            }
            return subscription;
        }

        /// <summary>
        /// Removes the endpoint's entry only when it belongs to the request's machine, so a request
        /// for another machine leaves the endpoint's subscription in place. A null request is
        /// ignored.
        /// </summary>
        private void removeSubscription(Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ADCIMessage p_request)
        {
            if (p_request != null)
            {
                DCIClientMachineSubscription subscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint)
                        && x.Value.MachineID == p_request.MachineID).Value;
                if (subscription != null)
                {
                    DCISubscriptionManager.Subscriptions.Remove(p_request.RemoteEndpoint);
                }
            }
        }

        /// <summary>
        /// A null or empty path is accepted without checks. Otherwise the path must name a path
        /// component, or an IndexOutOfRangeException is thrown. The componentId values of all path
        /// components are gathered beforehand only to list the valid choices in that message.
        /// </summary>
        private void validatePath(XmlNode p_rootNode, XmlNamespaceManager p_manager, string p_path)
        {
            if (string.IsNullOrEmpty(p_path))
            {
                return;
            }

            List<string> lstPathNames = new List<string>();

            XmlNode target = MTConnectBroker.GetPathComponent(p_rootNode, p_manager, p_path);

            XmlNodeList lstNodes = MTConnectBroker.GetPathComponents(p_rootNode, p_manager);

            if (lstNodes != null)
            {
                foreach (XmlNode node in lstNodes)
                {
                    string nodePath = node.Attributes?.GetNamedItem("componentId")?.Value;
                    if (!string.IsNullOrEmpty(nodePath))
                    {
                        lstPathNames.Add(nodePath);
                    }
                }
            }

            if (target == null)
            {
                throw new IndexOutOfRangeException($"Path \"{p_path}\" in invalid. Valid paths are {string.Join(", ", lstPathNames)}.");
            }
        }

        /// <summary>
        /// Splits the active-axes message on commas and removes every "_AXIS" occurrence. For
        /// example, "X_AXIS,Z_AXIS,C_AXIS" gives X, Z and C. The path name is not used. A missing
        /// node or empty text gives an empty list, so callers iterate zero axes.
        /// </summary>
        private List<string> getActiveAxes(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName)
        {
            List<string> lstAxisNames = new List<string>();
            
            XmlNode nodeAxes = MTConnectBroker.GetLinearRotaryComponentActiveAxes(p_root, p_manager);

            if (nodeAxes == null)
            {
                return lstAxisNames;
            }

            string axes = nodeAxes.InnerText;

            if (string.IsNullOrEmpty(axes))
            {
                return lstAxisNames;
            }

            // Splitting keeps empty entries, so a trailing comma adds an empty axis name at the
            // end of the list.
            lstAxisNames = axes.Split(new[] { "," }, StringSplitOptions.None)?.Select(x => x.Replace("_AXIS", ""))?.ToList();
            
            return lstAxisNames;
        }

        /// <summary>
        /// Fetches the current document and packs its root and namespace manager into a new list
        /// that callers may extend, as GetSubscribedDiscreteData does with the live tool index. A
        /// null or empty path list is replaced by GetPathNames' result. A non-empty list is used as
        /// given, without validatePath.
        /// </summary>
        private void getCommonData(ref List<string> p_lstPaths, out XmlNode p_oRoot, out XmlNamespaceManager p_oManager, out List<object> p_lstDiscreteTools)
        {
            p_oRoot = MTConnectBroker.GetRoot(CurrentURI, out p_oManager);
            p_lstDiscreteTools = new List<object> { p_oRoot, p_oManager };

            if (p_lstPaths == null || !p_lstPaths.Any())
            {
                p_lstPaths = GetPathNames(p_lstDiscreteTools);
            }
        }

        private List<OffsetMeasurement> getOffsetMeasurements(string p_sInput, List<string> p_lstAxisNames, string p_sUnit, string p_sVersion)
        {
            OffsetMeasurementFactory measureFactory = new OffsetMeasurementFactory(p_sVersion);
            WorkOffsetFactory offsetFactory = new WorkOffsetFactory(p_sVersion);
            List<OffsetMeasurement> lstMeasurements = new List<OffsetMeasurement>();
            // Values map to axis names by position: the first value goes to the first axis. Values
            // beyond the axis count are ignored. decimal.Parse uses the invariant culture and throws
            // on text that is not a number.
            string[] values = p_sInput.Split(new[] { "," }, StringSplitOptions.None);
            // String.Split returns at least one element. An empty input therefore reaches the loop
            // as a single empty value, and decimal.Parse throws FormatException when at least one
            // axis is named.
            if (values.Length == 0)
            {
                return lstMeasurements;
            }
            for (int i = 0; i < p_lstAxisNames.Count; i++)
            {
                string axis = p_lstAxisNames[i];
                string value = values[i];
                lstMeasurements.Add(measureFactory.Create(axis, p_sUnit, decimal.Parse(value, CultureInfo.InvariantCulture)));
            }
            // Results are sorted by axis name after being paired by position. For example, axes Z
            // and X with input "5,3" pair Z=5 and X=3, then return in the order X=3, Z=5.
            return lstMeasurements.OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Builds a flat index of macro values from the MacroRange messages. Each message's name,
        /// with "MacroRange" removed, must parse as an integer, and the blocks are visited in
        /// numeric order. Values take consecutive keys from 0, and after the block keyed "1"
        /// numbering jumps to 10000. For example, blocks 0, 1 and 2 holding 3, 2 and 2 values give
        /// keys 0–2, 3–4 and 10000–10001. A requested name must equal a key exactly, so "4" matches
        /// but "04" does not.
        /// </summary>
        private Dictionary<string, string> getVariables(XmlNode p_root, XmlNamespaceManager p_manager, List<string> p_lstVariables)
        {
            Dictionary<string, string> kvpData = new Dictionary<string, string>();
            XmlNodeList nodes = MTConnectBroker.GetMacroVariableStartComponentMessages(p_root, p_manager);

            // With no MacroRange messages, the result is empty; requested names are not even
            // listed with empty values.
            if (nodes == null || nodes.Count == 0)
            {
                return kvpData;
            }
            var nodeMapping = new Dictionary<string, List<string>>();
            foreach (XmlNode node in nodes)
            {
                // A name left non-numeric after removing "MacroRange" makes int.Parse throw during
                // sorting. Two messages reducing to the same key make this Add throw.
                nodeMapping.Add(node.Attributes["name"].Value.Replace("MacroRange", ""), node.InnerText.Split(new[] { "," }, StringSplitOptions.None).ToList());
            }

            var lstScan = new Dictionary<string, string>();
            int precedingIndex = 0;

            foreach (var kvpNode in nodeMapping.OrderBy(x => int.Parse(x.Key)))
            {
                foreach (var value in kvpNode.Value)
                {
                    lstScan.Add((precedingIndex++).ToString(), value);
                }
                // The jump follows only a block whose key text is exactly "1". When the document
                // has no such block, numbering simply continues across all blocks.
                if (kvpNode.Key == "1") { precedingIndex = 10000; };
            }
            foreach (string path in p_lstVariables)
            {
                kvpData.Add(path, lstScan.ContainsKey(path) ? lstScan[path] : "");
            }
            return kvpData;
        }

        /// <summary>
        /// Collects the numbers of spindles whose enabled message parses as true, taken from
        /// dataItemId by removing "sp" and "enabled". For example, "sp2enabled" gives "2".
        /// bool.TryParse ignores case, and text that doesn't parse counts as disabled. The path
        /// name is not used.
        /// </summary>
        private List<string> getSpindleNumbers(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName)
        {
            List<string> lstSpindles = new List<string>();

            XmlNodeList nodes = MTConnectBroker.GetSpindlesComponentSpindleEnabledMessages(p_root, p_manager);

            if (nodes == null)
            {
                return lstSpindles;
            }

            foreach (XmlNode node in nodes)
            {
                if (bool.TryParse(node.InnerText, out bool isEnabled) && isEnabled)
                {
                    lstSpindles.Add(node.Attributes["dataItemId"].Value.Replace("sp", "").Replace("enabled", ""));
                }
            }

            return lstSpindles;
        }

        /// <summary>
        /// Reads parallel comma-separated arrays from the lathe length-and-wear component. Tool i's
        /// id and all of its values share index i. Each tool gets four offset types: X Axis, Y
        /// Axis, Z Axis and Cutter radius, the last taken from the diameter arrays. Each type holds
        /// Wear then Geometry in mm, and unparsable numbers become 0. The arrays are read once, so
        /// every path gets the same tools.
        /// </summary>
        private List<ToolOffsetPath> getToolOffsetsForLathe(List<string> p_pathNames, IEnumerable<string> p_toolOffsetList, string p_version, XmlNode p_root, XmlNamespaceManager p_manager)
        {
            OffsetMeasurementFactory measureFactory = new OffsetMeasurementFactory(p_version);
            OffsetTypeFactory typeFactory = new OffsetTypeFactory(p_version);
            ToolOffsetFactory offsetFactory = new ToolOffsetFactory(p_version);
            ToolOffsetPathFactory factory = new ToolOffsetPathFactory(p_version);

            var lstMeasurements = new List<OffsetMeasurement>() { measureFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0.0m) };
            var lstTypes = new List<OffsetType>() { typeFactory.Create(lstMeasurements, Constants.UNKNOWN_VALUE) };
            var lstOffsets = new List<ToolOffset>() { offsetFactory.Create(0, lstTypes) };

            List<ToolOffsetPath> lstPaths = new List<ToolOffsetPath>();

            XmlNode node = MTConnectBroker.GetLengthAndWearLatheComponent(p_root, p_manager);
            var toolAssetIds = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='TOOL_ASSET_ID']", ",");
            var diameterGeometry = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='DiameterGeometry']", ",");
            var diameterWear = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='DiameterWear']", ",");
            var geometryX = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='XGeometry']", ",");
            var wearX = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='XGeometryWear']", ",");
            var geometryY = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='YGeometry']", ",");
            var wearY = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='YGeometryWear']", ",");
            var geometryZ = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='ZGeometry']", ",");
            var wearZ = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='ZGeometryWear']", ",");

            if (p_toolOffsetList != null && p_toolOffsetList.Any())
            {
                // With a non-empty filter, only tool ids named in the request are kept; the others
                // become null so indexes still match the measurement arrays. Null ids are dropped.
                toolAssetIds = toolAssetIds.Select(x => x != null && p_toolOffsetList.Contains(x) ? x : null).ToArray();
            }

            foreach (string pathName in p_pathNames)
            {
                var lstToolOffsets = new List<ToolOffset>();
                try
                {
                    for (int i = 0; i < toolAssetIds.Length; i++)
                    {
                        var toolAssetId = toolAssetIds[i];
                        // Entries blanked by the filter are skipped only while a filter is
                        // present.
                        if (toolAssetId == null && p_toolOffsetList != null && p_toolOffsetList.Any()) { continue; }
                        var mDiameterGeospec = diameterGeometry[i];
                        var mDiameterWear = diameterWear[i];
                        var mGeometryX = geometryX[i];
                        var mWearX = wearX[i];
                        var mGeometryY = geometryY[i];
                        var mWearY = wearY[i];
                        var mGeometryZ = geometryZ[i];
                        var mWearZ = wearZ[i];
                        var lstMeasures = new List<OffsetType>();
                        // Tool ids must be integer text. A non-numeric id, or an array shorter
                        // than the id list, throws, and that path falls back to the single
                        // placeholder offset.
                        var xOffsetType = offsetFactory.Create(int.Parse(toolAssetId), lstMeasures);
                        lstToolOffsets.Add(xOffsetType);
                        decimal value;
                        var lstOffsetMeasurements = new List<OffsetMeasurement>()
                        {
                            measureFactory.Create("Wear", "mm", decimal.TryParse(mWearX, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero),
                            measureFactory.Create("Geometry", "mm", decimal.TryParse(mGeometryX, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero)
                        };
                        lstMeasures.Add(typeFactory.Create(lstOffsetMeasurements, "X Axis"));
                        lstOffsetMeasurements = new List<OffsetMeasurement>()
                        {
                            measureFactory.Create("Wear", "mm", decimal.TryParse(mWearY, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero),
                            measureFactory.Create("Geometry", "mm", decimal.TryParse(mGeometryY, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero)
                        };
                        lstMeasures.Add(typeFactory.Create(lstOffsetMeasurements, "Y Axis"));
                        lstOffsetMeasurements = new List<OffsetMeasurement>()
                        {
                            measureFactory.Create("Wear", "mm", decimal.TryParse(mWearZ, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero),
                            measureFactory.Create("Geometry", "mm", decimal.TryParse(mGeometryZ, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero)
                        };
                        lstMeasures.Add(typeFactory.Create(lstOffsetMeasurements, "Z Axis"));
                        lstOffsetMeasurements = new List<OffsetMeasurement>()
                        {
                            measureFactory.Create("Wear", "mm", decimal.TryParse(mDiameterWear, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero),
                            measureFactory.Create("Geometry", "mm", decimal.TryParse(mDiameterGeospec, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero)
                        };
                        lstMeasures.Add(typeFactory.Create(lstOffsetMeasurements, "Cutter radius"));
                    }
                }
                catch (Exception exc)
                {
                    lstToolOffsets = lstOffsets;
                    DXLogger.Equipment($"Error returning tool offsets for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    if (DCIMessageErrorHandler.IsConnectionError(exc))
                    {
                        throw exc;
                    }
                }
                // ToList gives the path its own list object. This matters in the fallback, where
                // lstToolOffsets refers to the placeholder list shared with other paths.
                lstToolOffsets = lstToolOffsets.ToList();
                lstPaths.Add(factory.Create(pathName, lstToolOffsets));
            }

            return lstPaths;
        }

        /// <summary>
        /// Same index-aligned reading as the lathe version, but from the mill component. Each tool
        /// gets two offset types: Tool length, from the length arrays, then Cutter radius, from the
        /// diameter arrays. Each holds Wear then Geometry in mm, and unparsable numbers become 0.
        /// </summary>
        private List<ToolOffsetPath> getToolOffsetsForMill(List<string> p_pathNames, IEnumerable<string> p_toolOffsetList, string p_version, XmlNode p_root, XmlNamespaceManager p_manager)
        {
            OffsetMeasurementFactory measureFactory = new OffsetMeasurementFactory(p_version);
            OffsetTypeFactory typeFactory = new OffsetTypeFactory(p_version);
            ToolOffsetFactory offsetFactory = new ToolOffsetFactory(p_version);
            ToolOffsetPathFactory factory = new ToolOffsetPathFactory(p_version);

            var lstMeasurements = new List<OffsetMeasurement>() { measureFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0.0m) };
            var lstTypes = new List<OffsetType>() { typeFactory.Create(lstMeasurements, Constants.UNKNOWN_VALUE) };
            var lstOffsets = new List<ToolOffset>() { offsetFactory.Create(0, lstTypes) };

            List<ToolOffsetPath> lstPaths = new List<ToolOffsetPath>();

            XmlNode node = MTConnectBroker.GetLengthAndWearMillComponent(p_root, p_manager);
            var toolAssetIds = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='TOOL_ASSET_ID']", ",");
            var diameterGeometry = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='DiameterGeometry']", ",");
            var diameterWear = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='DiameterWear']", ",");
            var lengthGeometry = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='LengthGeometry']", ",");
            var lengthWear = MTConnectBroker.GetArray(node, p_manager, "./mt:Events/mt:Message[@name='LengthWear']", ",");

            if (p_toolOffsetList != null && p_toolOffsetList.Any())
            {
                // Applies the same filter as the lathe reader: ids not listed in the request
                // become null so that positions stay aligned, and the loop skips them.
                toolAssetIds = toolAssetIds.Select(x => x != null && p_toolOffsetList.Contains(x) ? x : null).ToArray();
            }

            foreach (string pathName in p_pathNames)
            {
                var lstOffsets1 = new List<ToolOffset>();
                try
                {
                    for (int i = 0; i < toolAssetIds.Length; i++)
                    {
                        var toolAssetId = toolAssetIds[i];
                        if (toolAssetId == null && p_toolOffsetList != null && p_toolOffsetList.Any()) { continue; }
                        var mDiameterGeospec = diameterGeometry[i];
                        var mDiameterWear = diameterWear[i];
                        var mLengthGeospec = lengthGeometry[i];
                        var mLengthWear = lengthWear[i];
                        var lstMeasures = new List<OffsetType>();
                        var xOffsetType = offsetFactory.Create(int.Parse(toolAssetId), lstMeasures);
                        lstOffsets1.Add(xOffsetType);
                        decimal value;
                        var lstOffsetMeasurements2 = new List<OffsetMeasurement>()
                        {
                            measureFactory.Create("Wear", "mm", decimal.TryParse(mLengthWear, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero),
                            measureFactory.Create("Geometry", "mm", decimal.TryParse(mLengthGeospec, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero)
                        };
                        lstMeasures.Add(typeFactory.Create(lstOffsetMeasurements2, "Tool length"));
                        lstOffsetMeasurements2 = new List<OffsetMeasurement>()
                        {
                            measureFactory.Create("Wear", "mm", decimal.TryParse(mDiameterWear, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero),
                            measureFactory.Create("Geometry", "mm", decimal.TryParse(mDiameterGeospec, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : decimal.Zero)
                        };
                        lstMeasures.Add(typeFactory.Create(lstOffsetMeasurements2, "Cutter radius"));
                    }
                }
                catch (Exception exc)
                {
                    lstOffsets1 = lstOffsets;
                    DXLogger.Equipment($"Error returning tool offsets for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    if (DCIMessageErrorHandler.IsConnectionError(exc))
                    {
                        throw exc;
                    }
                }
                lstOffsets1 = lstOffsets1.ToList();
                lstPaths.Add(factory.Create(pathName, lstOffsets1));
            }

            return lstPaths;
        }

        /// <summary>
        /// Evaluates an XPath relative to the controller component for each path. A path whose read
        /// throws gets unknown. A failure before the loop, such as a null tool list, gives every
        /// path unknown. A missing node is stored as null, not unknown.
        /// </summary>
        private Dictionary<string, string> getValuesFromController(List<object> p_lstTools, List<string> p_lstPaths, string p_relativeXPath, string p_name = "")
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);

                foreach (string pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        value = getValueFromController(root, manager, pathName, p_relativeXPath);
                    }
                    catch (Exception exc)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning {p_name} for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, value);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning {p_name}: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        /// <summary>
        /// Same per-path pattern as getValuesFromController, but relative to the coolant component.
        /// </summary>
        private Dictionary<string, string> getValuesFromCoolant(List<object> p_lstTools, List<string> p_lstPaths, string p_relativeXPath, string p_name = "")
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);

                foreach (string pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        value = getValueFromCoolant(root, manager, pathName, p_relativeXPath);
                    }
                    catch (Exception exc)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning {p_name} for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, value);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning {p_name}: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        /// <summary>
        /// Per-path wrapper around getValueFromPath. The path name is not part of the query, so all
        /// paths get the same value. Callers pass XPaths beginning with "/mt:ComponentStream",
        /// which are appended directly to the device-stream prefix.
        /// </summary>
        private Dictionary<string, string> getValuesFromPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_relativeXPath, string p_name = "")
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);

                foreach (string pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        value = getValueFromPath(root, manager, pathName, p_relativeXPath);
                    }
                    catch (Exception exc)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning {p_name} for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, value);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning {p_name}: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        /// <summary>
        /// Like getValuesFromPaths, but returns one element of a comma-separated value, chosen by
        /// the int stored in the tool list. For example, "T1,T2,T3" with index 1 gives "T2".
        /// Without an int in the list, the unboxing cast throws and every path gets unknown. An
        /// index of -1 or one past the end throws per path and gives that path unknown.
        /// </summary>
        private Dictionary<string, string> getValuesFromPathsWithIndex(List<object> p_lstTools, List<string> p_lstPaths, string p_relativeXPath, string p_name = "")
        {
            Dictionary<string, string> kvpValues;

            try
            {
                kvpValues = new Dictionary<string, string>();
                getXmlTools(p_lstTools, out XmlNode root, out XmlNamespaceManager manager);
                int iIndex = (int) p_lstTools.FirstOrDefault(x => x is int);

                foreach (string pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        value = getValueFromPathWithIndex(root, manager, pathName, p_relativeXPath, iIndex);
                    }
                    catch (Exception exc)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning {p_name} for path \"{pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }
                    kvpValues.Add(pathName, value);
                }
            }
            catch (Exception exc)
            {
                kvpValues = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    kvpValues.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment($"Error returning {p_name}: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }
            return kvpValues;
        }

        /// <summary>
        /// Returns one value per rotary component, in document order. A missing node gives a null
        /// entry, and a per-rotary failure gives unknown at that position. Any other failure, such
        /// as a null component list, returns a single unknown entry.
        /// </summary>
        private List<string> getValuesFromRotaries(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            List<string> lstValues;

            try
            {
                lstValues = new List<string>();

                XmlNodeList nodegRotaries = MTConnectBroker.GetRotaryComponents(p_root, p_manager);

                for (int i = 0; i < nodegRotaries.Count; i += 1)
                {
                    var rotary = nodegRotaries[i];

                    string value;

                    try
                    {
                        value = rotary.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText;
                    }
                    catch (Exception exc)
                    {
                        value = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment($"Error returning rotary value for path \"{p_pathName}\": {exc.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
                    }

                    lstValues.Add(value);
                }
            }
            catch (Exception exc)
            {
                lstValues = new List<string>() { Constants.UNKNOWN_VALUE };
                DXLogger.Equipment($"Error returning rotary values: {exc.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid, "");
            }

            return lstValues;
        }

        /// <summary>
        /// A missing controller component or node gives null instead of an exception. The path name
        /// does not enter the query.
        /// </summary>
        private string getValueFromController(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            XmlNode rootNode = MTConnectBroker.GetControllerComponent(p_root, p_manager);
            string value = rootNode?.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText;
            return value;
        }

        /// <summary>
        /// Null-safe in the same way as getValueFromController, but rooted at the coolant
        /// component.
        /// </summary>
        private string getValueFromCoolant(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            XmlNode rootNode = MTConnectBroker.GetCoolantComponent(p_root, p_manager);
            string value = rootNode?.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText;
            return value;
        }
        
        /// <summary>
        /// A null root or no matching node yields null rather than an exception. An invalid
        /// relative XPath still throws to the caller.
        /// </summary>
        private string getValueFromPath(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath)
        {
            string value = p_root?.SelectSingleNode(MTConnectBroker.DEVICE_STREAM_XPATH + p_relativeXPath, p_manager)?.InnerText;
            return value;
        }

        /// <summary>
        /// A null base value short-circuits to null before indexing. An index outside the split
        /// array throws IndexOutOfRangeException, which the calling wrapper turns into unknown.
        /// </summary>
        private string getValueFromPathWithIndex(XmlNode p_root, XmlNamespaceManager p_manager, string p_pathName, string p_relativeXPath, int p_index)
        {
            string value = getValueFromPath(p_root, p_manager, p_pathName, p_relativeXPath)?.Split(new[] { "," }, StringSplitOptions.None)?[p_index];
            return value;
        }

        /// <summary>
        /// Returns the zero-based position of p_value in the lathe component's comma-separated
        /// list; the match is exact and case-sensitive. For example, ids "1,2,12" and live tool
        /// "12" give 2. A missing component or node throws, because no null-conditional guards
        /// these lookups. A value not found, null included, gives -1.
        /// </summary>
        private int getIndexFromLengthAndWearLathe(XmlNode p_root, XmlNamespaceManager p_manager, string p_relativeXPath, string p_value)
        {
            var nodeValues = MTConnectBroker.GetLengthAndWearLatheComponent(p_root, p_manager);
            var sValues = nodeValues.SelectSingleNode(p_relativeXPath, p_manager).InnerText;
            var values = sValues.Split(new[] { "," }, StringSplitOptions.None);
            var lstValues = values.ToList();
            var index = lstValues.IndexOf(p_value);

            return index;
        }


        /// <summary>
        /// Reads the element at p_index of the lathe component's comma-separated value. It stays
        /// null-safe until the indexing step, where an out-of-range index throws.
        /// </summary>
        private string getValueFromLengthAndWearLathe(XmlNode p_root, XmlNamespaceManager p_manager, string p_relativeXPath, int p_index)
        {
            string value = MTConnectBroker.GetLengthAndWearLatheComponent(p_root, p_manager)?.SelectSingleNode(p_relativeXPath, p_manager)?.InnerText?.Split(new[] { "," }, StringSplitOptions.None)?[p_index];
            return value;
        }

        #endregion
        #endregion
    }
}
