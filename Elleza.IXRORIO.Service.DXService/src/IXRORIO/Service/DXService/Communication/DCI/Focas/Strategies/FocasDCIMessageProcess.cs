/*
 * Answers DCI requests for CNC programs, program numbers, the parameter file and parameter values
 * by reading a Focas controller through a wrapper obtained for the calling thread. It echoes back
 * unchanged the message kinds it does not process. HandlesRequest decides which requests come
 * here: the request must be one of ten listed types, and its category description must match a key
 * in the supplied maps. Each Process method builds its response first, resolves the paths to visit
 * from the request or from the controller's path range via GetPathNames, and switches the wrapper
 * to each path in turn. For each path it fills a list that the response already references.
 * Connection errors replace the whole response with the error handler's message, while other
 * errors are logged and leave placeholder or partial entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using v1_3 = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message;
using Elleza.DX.Common;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Core;
using Elleza.DX.Common.Logging;
using System.IO;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using VariableRequest = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        /// <summary>
        /// Each key is compared with a request's category description in HandlesRequest, and a
        /// request whose category has no matching key is not handled.
        /// </summary>
        private IEnumerable<CStringDictionaryWDC> m_maps;
        /// <summary>
        /// The constructor keeps these connection settings and timeouts as given; m_sParentName and
        /// m_sParentGuid tag each equipment log entry this class writes.
        /// </summary>
        private string m_sHost;
        private ushort m_ushPort;
        private string m_sToolingOption;
        private string m_sParentName;
        private string m_sParentGuid;
        private int m_iTimeoutMilliseconds;
        private int m_iConnectionTimeout;

        // Focas broker, provides Focas API calls
        private IFocasBroker m_broker = null;

        // Focas wrapper (per thread based on the request handling strategy)
        // For asynchronous data items the incoming request is submitted into the thread pool
        // Because shared resources may be accessed at the same time through another message we need one open wrapper per thread.
        private ConcurrentDictionary<Thread, IFocusWrapper> m_dictWrappers = null;

        // Lock object when opening a new wrapper
        private object m_openWrapperLock = null;

        // Holds connection state
        protected bool m_bConnectionFail = false;

        protected bool m_firstOpen = true;

        /// <summary>
        /// Open sets this to Opening and Close sets it to Closed; the value itself is stored in
        /// m_enumConnectionState.
        /// </summary>
        public VPLCCommunicationState ConnectionState
        {
            get { return m_enumConnectionState; }
            set { m_enumConnectionState = value; }
        }

        protected VPLCCommunicationState m_enumConnectionState;

        /// <summary>
        /// Looks only at the calling thread's entry and returns null when that thread has none
        /// stored; it never opens a wrapper itself.
        /// </summary>
        public IFocusWrapper CurrentWrapper
        {
            get
            {
                if (!m_dictWrappers.ContainsKey(Thread.CurrentThread))
                    return null;

                return m_dictWrappers[Thread.CurrentThread];
            }
        }

        /// <summary>
        /// Placeholder list with one alarm whose two fields are UNKNOWN_VALUE, built by the factory
        /// for the given protocol version.
        /// </summary>
        protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
        {
            return new List<Alarm>()
            {
                new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE)
            };
        }

        /// <summary>
        /// Same single-entry placeholder pattern as the alarms, here for one axis feedrate with
        /// both fields set to UNKNOWN_VALUE.
        /// </summary>
        protected IEnumerable<AxisFeedrate> EmptyAxisFeedrates(string p_version)
        {
            AxisFeedrate feedrate = new AxisFeedrateFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);

            return new List<AxisFeedrate>()
            {
                feedrate
            };
        }

        /// <summary>
        /// One AxisPositions whose axis is UNKNOWN_VALUE and which holds one PositionData whose
        /// name, unit and value are all UNKNOWN_VALUE.
        /// </summary>
        protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
        {
            var lstPositionData = new List<PositionData>()
            {
                new PositionData()
                {
                    Name = Constants.UNKNOWN_VALUE,
                    Unit = Constants.UNKNOWN_VALUE,
                    Value = Constants.UNKNOWN_VALUE
                }
            };

            AxisPositions pos = new AxisPositionsFactory(p_version).Create();
            pos.Axis = Constants.UNKNOWN_VALUE;
            pos.PositionsData = lstPositionData;

            return new List<AxisPositions>()
            {
                pos
            };
        }

        /// <summary>
        /// Each read builds a new list holding only UNKNOWN_VALUE, so a caller that changes its
        /// copy does not affect later reads.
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

        // Constructor

        public FocasDCIMessageProcess(IEnumerable<CStringDictionaryWDC> p_maps, 
            string p_sHost, ushort p_ushPort, 
            string p_sToolingOption,
            string p_sParentName, string p_sParentGuid,
            int p_iTimeoutMilliseconds,
            int iConnectionTimeout,
            IFocasBroker p_broker)
        {
            this.m_maps = p_maps;
            this.m_sHost = p_sHost;
            this.m_ushPort = p_ushPort;
            this.m_sToolingOption = p_sToolingOption;
            this.m_sParentName = p_sParentName;
            this.m_sParentGuid = p_sParentGuid;
            this.m_iTimeoutMilliseconds = p_iTimeoutMilliseconds;
            this.m_iConnectionTimeout = iConnectionTimeout;
            this.m_broker = p_broker;
            // Both start empty here, so CurrentWrapper returns null for every thread until a
            // wrapper is stored for it.
            this.m_openWrapperLock = new object();
            this.m_dictWrappers = new ConcurrentDictionary<Thread, IFocusWrapper>();
        }

        public bool HandlesRequest(ADCIMessage p_request)
        {
            // Only these ten request types qualify; VariableRequest here is the version 1.1 type,
            // through the using alias at the top.
            bool handled = (p_request is CNCProgramRequest || p_request is CNCProgramNumberRequest
                || p_request is ParameterFileRequest || p_request is ParameterRequest
                || p_request is PositionsRequest || p_request is SystemInfoRequest
                || p_request is SystemVariableRequest || p_request is ToolOffsetsRequest
                || p_request is VariableRequest || p_request is WorkOffsetsRequest);

            // Example: a ParameterRequest is handled only when some map's Key equals its
            // MsgCategory description; a listed type with no matching key, or any unlisted type,
            // gives false.
            return (handled && m_maps.Any(x => x.Key.Equals(p_request.MsgCategory.GetDescription())));
        }

        public List<string> GetPathNames(List<object> p_params)  // all path numbers on machine
        {
            List<string> paths = new List<string>();
            // Null or empty parameters give an empty list without touching any wrapper.
            if(p_params == null || p_params.Count() == 0)
            {
                return paths;
            }

            // Positional contract: index 0 is the subscription, index 1 the wrapper and index 2
            // the request, and a missing or wrongly typed entry becomes null. A non-null
            // subscription selects the subscription overloads and otherwise the message overloads
            // are used, so the wrapper must be non-null in both cases.
            DCIClientMachineSubscription dCIClientSource = p_params[0] as DCIClientMachineSubscription;
            IFocusWrapper wrapper = p_params.Count() > 1 ? p_params[1] as IFocusWrapper : null;
            ADCIRequestMessage msg = p_params.Count() > 2 ? p_params[2] as ADCIRequestMessage : null;

            // value 0 is for compatibility reasons. reading names after path number 0 raises an error. still reading number but using name.
            short ushStart = dCIClientSource != null ? wrapper.GetMinPath(dCIClientSource) : wrapper.GetMinPath(msg);
            short ushEnd = dCIClientSource != null ? wrapper.GetMaxPath(dCIClientSource) : wrapper.GetMaxPath(msg);

            // The range is inclusive: min 1 and max 3 give "1", "2", "3"; equal bounds give one
            // name; a max one below the min gives an empty list; a lower max makes
            // Enumerable.Range throw ArgumentOutOfRangeException.
            return Enumerable.Range(ushStart, ushEnd - ushStart + 1).Select(x => x.ToString()).ToList();
        }

        public void Open() //open connection
        {
            // Only the state changes here; no wrapper is opened.
            ConnectionState = VPLCCommunicationState.Opening;
        }

        public void Close(bool p_bKeepOpen = false) // close connection
        {
            // With p_bKeepOpen the wrappers stay open, yet the state still becomes Closed.
            if (!p_bKeepOpen)
            {
                CloseWrapper();
            }

            ConnectionState = VPLCCommunicationState.Closed;
        }

        public ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
        {
            // The request is returned as the response unchanged, as it is in ProcessAuthenticate.
            return p_request;
        }

        public ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Process the CNC program request and return the result.
        /// </summary>
        public ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
        {
            // A null, empty or whitespace-only identifier sets this flag, and the flag is passed
            // to every UploadProgram call below.
            var blnGetBlocks = string.IsNullOrEmpty(p_request.ProgramIdentifier?.Trim());

            var reqExt = p_request as IDCIMessageProperties;

            var lstCNCProgramPaths = new List<CNCProgramPath>();

            // The response is created before any controller access, so every failure path below
            // still has a message to return. The Paths list is assigned by reference, so entries
            // added later in the loop appear in the response.
            ADCIMessage cncResponse = new CNCProgramResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
                reqExt?.AssociatedId, reqExt?.ClientId);
            (cncResponse as CNCProgramResponse).Paths = lstCNCProgramPaths;
            (cncResponse as CNCProgramResponse).OriginMessageId = p_request.MessageId;
            (cncResponse as CNCProgramResponse).RemoteEndpoint = p_request.RemoteEndpoint;

            // Each cast gives null when the request or response is not the version 1.3 type, and
            // then no directory is read or written.
            var cncProgramReq = p_request as v1_3.CNCProgramRequest;
            var cncProgramResponse = cncResponse as v1_3.CNCProgramResponse;
            var cncprogramPathFactory = new CNCProgramPathFactory(p_version);

            try
            {
                var wrapper = GetFocasWrapperForThread();

                // Paths supplied in the request are used as given. Only when there are none are
                // all controller paths taken from GetPathNames, with this request passed as the
                // message that selects the range.
                var paths = (p_request.Paths != null && p_request.Paths.Any() == true) ? p_request.Paths.ToList() :
                                GetPathNames(new List<object>()
                                {
                                    null,                           // Client subscription not required
                                    wrapper,                        // Focus wrapper instance required
                                    p_request
                                });

                foreach (string strPath in paths)
                {
                    short shtPath = 0;
                    var bPathSet = false;
                    try
                    {
                        // Error codes that can be returned when we try to set the wrong path
                        // ErrorCode = 3, EW_PROTOCOL
                        // ErrorCode = 5, EW_BUS

                        if (!short.TryParse(strPath, out shtPath))
                        {
                            // A non-numeric path, or one outside the short range such as "40000",
                            // lands in the catch below just like a failed SetPath.
                            throw new ArgumentOutOfRangeException("path");
                        }

                        wrapper.SetPath(shtPath);
                        bPathSet = true;
                    }
                    catch 
                    {
                        // The failure is logged and the loop goes on, so this path gets no entry
                        // instead of failing the whole request.
                        DXLogger.Equipment(string.Format("Attempted to get CNC program for path \"{0}\". Could not set path to \"{1}\"",
                            shtPath, shtPath), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    if (bPathSet)
                    {
                        var strProgramIdentifier = p_request.ProgramIdentifier;
                        var directory = cncProgramReq?.Directory;

                        string strProgramDirectory = null;
                        // Reads the current program and its location on this path; both are used
                        // only as defaults below.
                        string strCurrentProgram = wrapper.GetProgramNumber(false, out strProgramDirectory, true);

                        if (string.IsNullOrEmpty(strProgramIdentifier))
                        {
                            strProgramIdentifier = strCurrentProgram;
                        }

                        // A directory given in the request takes precedence. Otherwise the
                        // directory part of the controller's program location is used, encoded as
                        // UTF-8 bytes.
                        if(directory == null && !string.IsNullOrEmpty(strProgramDirectory))
                        {
                            directory = Encoding.UTF8.GetBytes(Path.GetDirectoryName(strProgramDirectory));
                        }

                        // The response holds a single Directory, so with several paths the last
                        // path that yields a directory sets it.
                        if(directory != null && cncProgramResponse != null)
                        {
                            cncProgramResponse.Directory = directory;
                        }

                        // The upload receives the identifier exactly as requested, while the entry
                        // below is labelled with the resolved identifier, which may be the current
                        // program.
                        String strContents = wrapper.UploadProgram(blnGetBlocks, CNC_PROGRAM_TYPE, p_request.ProgramIdentifier);

                        // The path is reported as the parsed number, so a requested "01" comes
                        // back as "1"; the contents are UTF-8 bytes of the uploaded text.
                        lstCNCProgramPaths.Add(cncprogramPathFactory.Create(shtPath.ToString(), strProgramIdentifier, 
                            System.Text.Encoding.UTF8.GetBytes(strContents)));
                    }
                }
            }
            catch (Exception e)
            {
                // A null result means the error is not a connection error. In that case the
                // response is kept, and each requested path gets an entry with null contents after
                // any entries already collected. A non-null result replaces the whole response.
                var connectionErrorResponse = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, e);
                if (connectionErrorResponse == null)
                {
                    // When the paths came from the controller rather than the request, nothing is
                    // added here and the response keeps only what was collected before the error.
                    if (p_request?.Paths != null && p_request.Paths.Any())
                    {
                        foreach (string strPath in p_request?.Paths)
                        {
                            lstCNCProgramPaths.Add(cncprogramPathFactory.Create(strPath, p_request.ProgramIdentifier, null));
                        }
                    }
                }
                else
                {
                    cncResponse = connectionErrorResponse;
                }

                // Logged whether or not the response was replaced.
                DXLogger.Equipment("Error returning CNC program: " + e.Message,
                    m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return cncResponse;
        }

        /// <summary>
        /// Follows the same path loop and error handling as ProcessCncProgram but only reports each
        /// path's current program, without uploading anything.
        /// </summary>
        public ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
        {
            var reqExt = p_request as IDCIMessageProperties;

            var lstCNCProgramPaths = new List<CNCProgramPath>();

            ADCIMessage cncResponse = new CNCProgramNumberResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
                reqExt?.AssociatedId, reqExt?.ClientId);
            (cncResponse as CNCProgramNumberResponse).Paths = lstCNCProgramPaths;
            (cncResponse as CNCProgramNumberResponse).OriginMessageId = p_request.MessageId;
            (cncResponse as CNCProgramNumberResponse).RemoteEndpoint = p_request.RemoteEndpoint;

            var cncprogramPathFactory = new CNCProgramPathFactory(p_version);

            try
            {
                var wrapper = GetFocasWrapperForThread();

                var paths = (p_request.Paths != null && p_request.Paths.Any() == true) ? p_request.Paths.ToList() :
                                GetPathNames(new List<object>()
                                {
                                    null,                           // Client subscription not required
                                    wrapper,                        // Focus wrapper instance required
                                    p_request
                                });

                foreach (string strPath in paths)
                {
                    short shtPath = 0;
                    var bPathSet = false;
                    try
                    {
                        // Error codes that can be returned when we try to set the wrong path
                        // ErrorCode = 3, EW_PROTOCOL
                        // ErrorCode = 5, EW_BUS

                        if (!short.TryParse(strPath, out shtPath))
                        {
                            throw new ArgumentOutOfRangeException("path");
                        }

                        wrapper.SetPath(shtPath);
                        bPathSet = true;
                    }
                    catch
                    {
                        DXLogger.Equipment(string.Format("Attempted to get CNC program number for path \"{0}\". Could not set path to \"{1}\"",
                            shtPath, shtPath), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    if (bPathSet)
                    {
                        string strProgramDirectory = null;
                        var strCurrentProgram = wrapper.GetProgramNumber(false, out strProgramDirectory, true);
                        // Empty text encodes to a zero-length byte array, unlike the null contents
                        // used in the fallback below.
                        String strContents = "";

                        lstCNCProgramPaths.Add(cncprogramPathFactory.Create(shtPath.ToString(), strCurrentProgram, 
                            System.Text.Encoding.UTF8.GetBytes(strContents)));
                    }
                }
            }
            catch (Exception e)
            {
                var connectionErrorResponse = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, e);
                if (connectionErrorResponse == null)
                {
                    if (p_request?.Paths != null && p_request.Paths.Any())
                    {
                        foreach (string strPath in p_request?.Paths)
                        {
                            // Fallback entries carry an empty identifier and null contents for
                            // each requested path.
                            lstCNCProgramPaths.Add(cncprogramPathFactory.Create(strPath, "", null));
                        }
                    }
                }
                else
                {
                    cncResponse = connectionErrorResponse;
                }

                DXLogger.Equipment("Error returning CNC program number: " + e.Message,
                    m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return cncResponse;
        }

        /// <summary>
        /// Subscription stop and update requests, like errors, are returned unchanged by this
        /// class.
        /// </summary>
        public ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            // Not handled here
            return p_request;
        }

        public ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
            // Not handled here
            return p_request;
        }

        public ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
        {
            // Not handled here
            return p_request;
        }

        /// <summary>
        /// Key event list requests are returned unchanged.
        /// </summary>
        public ADCIMessage ProcessKeyEventList(v1_3.KeyEventListRequest p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
        {
            var parameterFileResponseFactory = new ParameterFileResponseFactory(p_version);
            var reqExt = p_request as IDCIMessageProperties;

            // The response starts with an empty first argument, and Contents is filled only after
            // the upload succeeds.
            ADCIMessage response = parameterFileResponseFactory.Create(string.Empty, p_request.MachineID, p_request.MachineName, reqExt?.AssociatedId, reqExt?.ClientId);
            var parameterFileResponse = response as ParameterFileResponse;
            (parameterFileResponse).OriginMessageId = p_request.MessageId;
            (parameterFileResponse).RemoteEndpoint = p_request.RemoteEndpoint;

            try
            {
                var wrapper = GetFocasWrapperForThread();

                // No SetPath call precedes this upload, unlike the path-based requests; the
                // identifier is fixed at "0" and the block flag is false.
                var strParamFile = wrapper.UploadProgram(false, PARAMETER_FILE_TYPE, "0");

                parameterFileResponse.Contents = System.Text.Encoding.UTF8.GetBytes(strParamFile);
            }
            catch (Exception e)
            {
                var connectionErrorResponse = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, e);
                if (connectionErrorResponse == null)
                {
                    // For a non-connection error the contents become an empty array rather than
                    // null.
                    parameterFileResponse.Contents = new byte[0];
                }
                else
                {
                    response = connectionErrorResponse;
                }

                DXLogger.Equipment("Error returning parameter file: " + e.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return response;
        }

        /// <summary>
        /// Unlike the CNC program methods, this method rethrows connection errors raised while
        /// switching paths or reading values, so the outer handler can swap in the connection error
        /// response. Other errors only degrade single paths or values.
        /// </summary>
        public ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
        {
            var lstParameterResponsePaths = new List<ParameterResponsePath>();
            var parameterResponseFactory = new ParameterResponseFactory(p_version);
            var parameterResponsePathFactory = new ParameterResponsePathFactory(p_version);
            var reqExt = p_request as IDCIMessageProperties;

            ADCIMessage response = parameterResponseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, reqExt?.AssociatedId, reqExt?.ClientId);
            (response as ParameterResponse).Paths = lstParameterResponsePaths;
            (response as ParameterResponse).OriginMessageId = p_request.MessageId;
            (response as ParameterResponse).RemoteEndpoint = p_request.RemoteEndpoint;

            try
            {
                var wrapper = GetFocasWrapperForThread();

                var paths = (p_request.Paths != null && p_request.Paths.Any() == true) ? p_request.Paths.ToList() :
                                GetPathNames(new List<object>()
                                {
                                    null,                           // Client subscription not required
                                    wrapper,                        // Focus wrapper instance required
                                    p_request
                                });

                foreach (string strPath in paths)
                {
                    short shtPath = 0;
                    var bPathSet = false;
                    try
                    {
                        // Error codes that can be returned when we try to set the wrong path
                        // ErrorCode = 3, EW_PROTOCOL
                        // ErrorCode = 5, EW_BUS

                        if (!short.TryParse(strPath, out shtPath))
                        {
                            throw new ArgumentOutOfRangeException("path");
                        }

                        wrapper.SetPath(shtPath);
                        bPathSet = true;
                    }
                    catch (Exception ePathSet)
                    {
                        DXLogger.Equipment(string.Format("Attempted to get parameters for path \"{0}\". Could not set path to \"{1}\"",
                            shtPath, shtPath), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // Connection errors abort all remaining paths; any other failure just
                        // skips this path.
                        if(DCIMessageErrorHandler.IsConnectionError(ePathSet))
                        {
                            throw ePathSet;
                        }
                    }

                    if (bPathSet)
                    {
                        var dictParameterValues = new Dictionary<string, string>();

                        foreach (Parameter parameter in p_request.Parameters)
                        {
                            string strParameterValue;
                            try
                            {
                                short shtParameterSize;
                                // Example: Size "4" reads the parameter with its own axis and size
                                // 4, while Size null or "x" reads it by name with an empty axis
                                // and size 8.
                                if (short.TryParse(parameter.Size, out shtParameterSize))
                                {
                                    strParameterValue = wrapper.GetParameter(parameter.Name, parameter.Axis, shtParameterSize);
                                }
                                else
                                {
                                    strParameterValue = wrapper.GetParameter(parameter.Name, "", 8);
                                }
                            }
                            catch (Exception e)  
                            {
                                // A non-connection read error stores UNKNOWN_VALUE and the loop
                                // moves on to the next parameter.
                                strParameterValue = Constants.UNKNOWN_VALUE;
                                DXLogger.Equipment(string.Format("Error returning parameter \"{0}\" value for path \"{1}\": {2}",
                                    parameter.Name, shtPath, e.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                                if (DCIMessageErrorHandler.IsConnectionError(e))
                                {
                                    throw e;
                                }
                            }

                            // Add throws ArgumentException when the request names the same
                            // parameter twice, and that exception leaves both loops and reaches
                            // the outer handler.
                            dictParameterValues.Add(parameter.Name, strParameterValue);
                        }

                        // One entry is added per path that was set, keyed by the parsed path
                        // number.
                        lstParameterResponsePaths.Add(parameterResponsePathFactory.Create(shtPath.ToString(), dictParameterValues));
                    }
                }
            }
            catch (Exception e)
            {
                // For a non-connection error, one extra entry with path UNKNOWN_VALUE and every
                // requested parameter set to UNKNOWN_VALUE is appended after any entries collected
                // before the error. A connection error replaces the response.
                var connectionErrorResponse = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, e);
                if (connectionErrorResponse == null)
                {
                    var dictParameterValues = new Dictionary<string, string>();

                    foreach (Parameter parameter in p_request.Parameters)
                    {
                        // A parameter named twice gets one entry here.
                        dictParameterValues[parameter.Name] = Constants.UNKNOWN_VALUE;
                    }

                    lstParameterResponsePaths.Add(parameterResponsePathFactory.Create(Constants.UNKNOWN_VALUE, dictParameterValues));
                }
                else
                {
                    response = connectionErrorResponse;
                }

                // Logged whether or not the response was replaced.
                DXLogger.Equipment("Error returning parameters: " + e.Message,
                    m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return response;
        }
    }
}
