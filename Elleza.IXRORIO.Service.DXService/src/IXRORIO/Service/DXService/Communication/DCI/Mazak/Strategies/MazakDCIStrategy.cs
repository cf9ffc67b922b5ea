/*
 * Answers on-demand data requests and builds periodic subscription snapshots for a CNC controller
 * reached through an IMazakWrapper connection over Ethernet. The on-demand data handlers each open
 * a fresh wrapper with OpenNew, read per-path values, build a versioned response through factories
 * and close the wrapper in a finally block. On failure they either return the connection-error
 * message from DCIMessageErrorHandler or fill the response with Constants.UNKNOWN_VALUE
 * placeholders. Subscription reads go through GetWrapperForThread, which keeps one wrapper per
 * calling thread under a lock until CloseWrapper, CloseWrappers or a failed probe drops it.
 * Numeric path names become zero-based indexes by subtracting one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.Mazak;
using Elleza.DX.Common.Mazak.Interfaces;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using v1_2_0_0 = Elleza.DCI.Protocol.Versions.v1_2_0_0;
using v1_3_0_0 = Elleza.DCI.Protocol.Versions.v1_3_0_0;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using VariablePath = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.VariablePath;
using VariableRequest = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest;
using VariableResponse = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableResponse;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak.Strategies
{

    /// <summary>
    /// Implements IDCIMessageProcess for one configured machine. Host, port, timeouts and
    /// credentials-free settings are fixed at construction, and connections are made later from
    /// them. Request handlers use short-lived wrappers they open and close themselves, while
    /// subscription reads share a per-thread wrapper kept in m_dictWrappers. Many per-field helpers
    /// in the subscription region return empty dictionaries, because GetSubscribedDiscreteData
    /// fills those fields from data it already gathered for every path in one pass.
    /// </summary>
    public class MazakDCIStrategy : IDCIMessageProcess
    {
        #region Members

        protected bool m_firstOpen = true;
        /// <summary>
        /// Category filter for this strategy: HandlesRequest compares each key with a request's
        /// category description, and GetSubscribedDiscreteData keeps only subscriptions whose
        /// description matches a key. A category missing from these maps is neither handled nor
        /// read.
        /// </summary>
        private IEnumerable<CStringDictionaryWDC> m_maps;
        /// <summary>
        /// Host name or address passed to ConnectEthernet in OpenNew for every new wrapper.
        /// </summary>
        private string m_sHost;
        private UInt16 m_ushPort;
        private string m_sParentName;
        private string m_sParentGuid;
        private int m_iTimeoutMilliseconds;
        /// <summary>
        /// Cast to UInt16 in OpenNew before it reaches ConnectEthernet, so in an unchecked context
        /// a value above 65535 wraps; for example 70000 becomes 4464.
        /// </summary>
        private int m_iConnectionTimeout;
        /// <summary>
        /// Used once per new connection in OpenNew, to read the MACHINE_TYPE variable through the
        /// freshly connected wrapper.
        /// </summary>
        private IMazakBroker m_broker;
        /// <summary>
        /// One wrapper per thread that has asked for one through GetWrapperForThread. Entries of
        /// threads that are no longer alive are removed and disconnected the next time any thread
        /// calls GetWrapperForThread.
        /// </summary>
        private ConcurrentDictionary<Thread,
            IMazakWrapper> m_dictWrappers;
        /// <summary>
        /// Serialises GetWrapperForThread and CloseWrappers. CloseWrapper and CurrentWrapper do not
        /// take it and rely on the concurrent dictionary alone.
        /// </summary>
        private object m_openWrapperLock;
        protected bool m_bConnectionFail = false;
        /// <summary>
        /// Set only by Open and Close in this class; connecting or losing a wrapper does not change
        /// it.
        /// </summary>
        protected VPLCCommunicationState m_enumConnectionState;

        #endregion

        #region Properties

        public VPLCCommunicationState ConnectionState
        {
            get { return m_enumConnectionState; ; }
            set { m_enumConnectionState = value; ; }
        }

        /// <summary>
        /// Looks up the calling thread's wrapper without opening one, so it is null until
        /// GetWrapperForThread has run on this thread, and again after CloseWrapper or
        /// CloseWrappers.
        /// </summary>
        public IMazakWrapper CurrentWrapper
        {
            get
            {
                if (!m_dictWrappers.ContainsKey(Thread.CurrentThread))
                    return null;
                return m_dictWrappers[Thread.CurrentThread];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the placeholder alarm list used by getEmptyDiscrete: exactly one alarm whose
        /// number and message are both the unknown marker, so a subscribed alarm field is never
        /// left null after a failure.
        /// </summary>
        protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
        {
            AlarmFactory alarmF = new AlarmFactory(p_version);
            return new List<Alarm>()
            {
                alarmF.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE)
            };
        }

        /// <summary>
        /// One-entry placeholder for a subscribed axis-feedrate field, with axis and feedrate both
        /// set to the unknown marker.
        /// </summary>
        protected IEnumerable<AxisFeedrate> EmptyAxisFeedrates(string p_version)
        {
            AxisFeedrateFactory afF = new AxisFeedrateFactory(p_version);
            AxisFeedrate feedrate = afF.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
            return new List<AxisFeedrate>() { feedrate };
        }

        /// <summary>
        /// One-entry placeholder for a subscribed axis-position field: a single axis named with the
        /// unknown marker that carries one position datum whose name, unit and value are all the
        /// unknown marker.
        /// </summary>
        protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
        {
            AxisPositionsFactory apF = new AxisPositionsFactory(p_version);
            AxisPositions pos = apF.Create();
            pos.Axis = Constants.UNKNOWN_VALUE;
            pos.PositionsData = new List<PositionData>()
           {
               new PositionData()
               {
                   Name = Constants.UNKNOWN_VALUE,
                   Unit = Constants.UNKNOWN_VALUE,
                   Value = Constants.UNKNOWN_VALUE
               }
           };
            return new List<AxisPositions>() { pos };
        }

        /// <summary>
        /// Creates a new one-element list on every read, so each caller gets its own list and
        /// changing one does not change the placeholders handed to others.
        /// </summary>
        public static IEnumerable<string> EmptyList
        {
            get { return new List<string>() { Constants.UNKNOWN_VALUE }; }
        }

        /// <summary>
        /// Only stores configuration and creates the lock and the per-thread dictionary; no
        /// connection is opened here. Wrappers are created later by OpenNew, either per request or
        /// per thread through GetWrapperForThread.
        /// </summary>
        public MazakDCIStrategy(IEnumerable<CStringDictionaryWDC> p_maps, string p_sHost, UInt16 p_ushPort, string p_sParentName, string p_sParentGuid, int p_iTimeoutMilliseconds, int p_iConnectionTimeout, IMazakBroker p_broker)
        {
            m_maps = p_maps;
            m_sHost = p_sHost;
            m_ushPort = p_ushPort;
            m_sParentName = p_sParentName;
            m_sParentGuid = p_sParentGuid;
            m_iTimeoutMilliseconds = p_iTimeoutMilliseconds;
            m_iConnectionTimeout = p_iConnectionTimeout;
            m_broker = p_broker;
            m_openWrapperLock = new object();
            m_dictWrappers = new ConcurrentDictionary<Thread, IMazakWrapper>();
        }

        /// <summary>
        /// Both conditions must hold: the request must be one of the ten listed request types, and
        /// the description of its message category must equal a key in m_maps. A PositionsRequest
        /// whose category description is not among the keys is therefore not handled here, even
        /// though the type matches.
        /// </summary>
        public bool HandlesRequest(ADCIMessage p_request)
        {
            return (
                p_request is CNCProgramRequest ||
                p_request is CNCProgramNumberRequest ||
                p_request is ParameterFileRequest ||
                p_request is ParameterRequest ||
                p_request is PositionsRequest ||
                p_request is SystemInfoRequest ||
                p_request is SystemVariableRequest ||
                p_request is ToolOffsetsRequest ||
                p_request is VariableRequest ||
                p_request is WorkOffsetsRequest
            ) &&
            m_maps.Any(x => x.Key.Equals(p_request.MsgCategory.GetDescription()));
        }

        /// <summary>
        /// Takes positional arguments: index 0 may hold a subscription, index 1 must hold the
        /// wrapper and index 2 may hold a request. A null or empty list yields an empty list.
        /// Subscription paths take precedence over request paths, and either filter is applied with
        /// Intersect, which keeps the wrapper's order and drops duplicates. Example: wrapper paths
        /// "1","2" and request paths "2","3" give "2". With no filter the wrapper's own list is
        /// returned unchanged.
        /// </summary>
        public List<string> GetPathNames(List<object> p_params)
        {
            if (p_params == null || p_params.Count == 0)
                return new List<string>();
            DCIClientMachineSubscription subscription = p_params[0] as DCIClientMachineSubscription;
            // The casts with as leave these null when the entry has another type, so a caller that
            // puts the wrapper in the wrong slot gets a null wrapper here.
            IMazakWrapper wrapper = p_params.Count > 1 ? p_params[1] as IMazakWrapper : null;
            ADCIRequestMessage request = p_params.Count() > 2 ? p_params[2] as ADCIRequestMessage : null;
            var paths = wrapper.GetPaths();
            if (subscription != null && subscription.Paths != null && subscription.Paths.Any())
            {
                return paths.Intersect(subscription.Paths).ToList();
            }
            else if (request != null && request.Paths != null && request.Paths.Any())
            {
                return paths.Intersect(request.Paths).ToList();
            }
            else
                return paths;
        }

        /// <summary>
        /// Only marks the state as opened; no connection is made, because handlers open their own
        /// wrappers on demand.
        /// </summary>
        public void Open()
        {
            ConnectionState = VPLCCommunicationState.Opened;
        }

        /// <summary>
        /// Without p_bKeepOpen only the calling thread's wrapper is disconnected and dropped;
        /// wrappers held by other threads stay open until CloseWrappers or the dead-thread pruning
        /// in GetWrapperForThread.
        /// </summary>
        public void Close(bool p_bKeepOpen = false)
        {
            if (!p_bKeepOpen)
                CloseWrapper();
            ConnectionState = VPLCCommunicationState.Closed;
        }

        #region Message Processors

        #region Requests

        #region Send once

        /// <summary>
        /// Pass-through: the message is returned unchanged, which is the same behaviour as the
        /// other send-once handlers that only return p_request.
        /// </summary>
        public ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
        {
            //No need to authenticate for mazak
            return p_request;
        } public ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
        {
            // Builds the CNC program response. The response is created before connecting, and its
            // Paths is set to the paths list object, so entries added later in the try or catch
            // appear in it without reassignment. For every selected path the program named in the
            // request is read; when the request names none, the path's main program is used, and
            // one program type is rejected by throwing. Contents are sent as UTF-8 bytes.
            var reqV = p_request as IDCIMessageProperties;
            List<CNCProgramPath> paths = new List<CNCProgramPath>();
            ADCIMessage response =
               new CNCProgramResponseFactory(p_version)
               .Create(p_request.MachineID, p_request.MachineName,
               p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            (response as CNCProgramResponse).Paths = paths;
            // Copying the origin id and endpoint before any controller call means the fallback
            // response, built when a non-connection error occurs, still routes back to the caller.
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;
            CNCProgramPathFactory cppF = new CNCProgramPathFactory(p_version);
            // Starts as null so that the finally block's CloseNew call does nothing when OpenNew
            // itself throws.
            IMazakWrapper wrapper = null;
            try
            {
                // Uses the on-demand credentials and a new connection that lives only for this
                // request; it is closed in the finally block below.
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                // The subscription slot is null, so only the request's own Paths narrow the
                // wrapper's path list; an empty request path list means all paths.
                foreach (string path in GetPathNames(new List<object>() { null, wrapper, p_request }))
                {
                    UInt16 pathNum;
                    // Numeric path names become zero-based indexes: "1" gives 0 and "2" gives 1. A
                    // name that does not parse leaves pathNum at 0, and "0" wraps to 65535 in an
                    // unchecked context.
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    string programName;
                    if (string.IsNullOrEmpty(p_request.ProgramIdentifier))
                    {
                        KeyValuePair<string, MazakProgramType> mainPro = wrapper.GetMainPro(pathNum);
                        programName = mainPro.Key;
                        // The exception leaves the loop, so paths already added stay in the list
                        // and the catch block below appends its entries after them.
                        if (mainPro.Value == MazakProgramType.MAZATROL)
                            throw new Exception("Mazatrol programs are not supported by DataXchange");
                    }
                    else
                        programName = p_request.ProgramIdentifier;
                    // The program is fetched by name alone; the path index is used only to find
                    // the main program name.
                    string text = wrapper.GetProgramContents(programName);
                    paths.Add(cppF.Create(path, programName, Encoding.UTF8.GetBytes(text)));
                }

            }
            catch (Exception ex)
            {
                // When the handler returns a message it replaces the whole response. Otherwise one
                // entry with null contents is appended for every path the request named, under the
                // request's program identifier; a request with no paths gets no placeholder
                // entries.
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    if (p_request?.Paths != null && p_request.Paths.Any())
                    {
                        foreach (string path in p_request?.Paths)
                        {
                            paths.Add(cppF.Create(path, p_request.ProgramIdentifier, null));
                        }
                    }
                }
                else
                {
                    response = error;
                }
                // Logged in both branches, so every failure leaves an equipment log entry whether
                // or not the client gets an error message.
                DXLogger.Equipment("Error returning CNC program: " + ex.Message, m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                // Runs on success and failure, so on-demand connections are never reused across
                // requests.
                CloseNew(wrapper);
            }
            return response;
        }

        /// <summary>
        /// Same flow as ProcessCncProgram but only reports the main program name per path. The
        /// request's program identifier is not consulted, and contents are always an empty string,
        /// which encodes to a zero-length byte array.
        /// </summary>
        public ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
        {
            var reqV = p_request as IDCIMessageProperties;
            List<CNCProgramPath> paths = new List<CNCProgramPath>();
            ADCIMessage response =
               new CNCProgramNumberResponseFactory(p_version)
               .Create(p_request.MachineID, p_request.MachineName,
               p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            (response as CNCProgramNumberResponse).Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;
            CNCProgramPathFactory cppF = new CNCProgramPathFactory(p_version);
            IMazakWrapper wrapper = null;
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                foreach (string path in GetPathNames(new List<object>() { null, wrapper, p_request }))
                {
                    UInt16 pathNum;
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    // Only the name (the key) is used; unlike ProcessCncProgram no program type is
                    // rejected here.
                    KeyValuePair<string, MazakProgramType> mainPro = wrapper.GetMainPro(pathNum);
                    string programName = mainPro.Key;
                    string text = "";
                    paths.Add(cppF.Create(path, programName, Encoding.UTF8.GetBytes(text)));
                }

            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    if (p_request?.Paths != null && p_request.Paths.Any())
                    {
                        foreach (string path in p_request?.Paths)
                        {
                            // Fallback entries carry an empty name and null contents for every
                            // path the request listed.
                            paths.Add(cppF.Create(path, "", null));
                        }
                    }
                }
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning CNC program number: " + ex.Message, m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            return response;
        }

        /// <summary>
        /// Pass-through: returns the request unchanged.
        /// </summary>
        public ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }


        public ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Returns the incoming message unchanged; p_message is not used.
        /// </summary>
        public ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessKeyEventList(v1_3_0_0.Message.KeyEventListRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Always answers with an error response built from REQUEST_NOT_SUPPORTED and the request
        /// type; no connection is opened.
        /// </summary>
        public ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
        {
            return
                new ErrorFactory(p_version)
                .Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Reads every requested parameter once per selected path with GetRangedParam(name, 1,
        /// axis) and keeps the first result. The call does not take the path, so each path entry is
        /// filled from calls with the same arguments. The response object holds the paths list by
        /// reference, so entries added during the loop appear in it.
        /// </summary>
        public ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
        {
            List<ParameterResponsePath> paths = new List<ParameterResponsePath>();
            ParameterResponseFactory prF = new ParameterResponseFactory(p_version);
            ParameterResponsePathFactory prpF = new ParameterResponsePathFactory(p_version);
            var reqV = p_request as IDCIMessageProperties;
            ADCIMessage response =
               prF.Create(p_request.MachineID, p_request.MachineName,
               p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            (response as ParameterResponse).Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;
            IMazakWrapper wrapper = null;
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                foreach (string path in GetPathNames(new List<object>() { null, wrapper, p_request }))
                {
                    // A new dictionary per path; a parameter name listed twice in the request
                    // makes Add throw, which sends the whole request to the catch block below.
                    Dictionary<string, string> pathParams = new Dictionary<string, string>();
                    foreach (Parameter param in p_request.Parameters)
                    {
                        // A null or empty result leaves val null, and the dereference on the next
                        // line then throws into the catch block below, so one unreadable parameter
                        // turns the response into the fallback form.
                        IParameterValue val = wrapper.GetRangedParam(param.Name, 1, param.Axis)?.FirstOrDefault();

                        pathParams.Add(param.Name, val.Value.ToString());
                    }
                    paths.Add(prpF.Create(path, pathParams));
                }
            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    // Fallback entry: one path named with the unknown marker, holding every
                    // requested parameter with the unknown marker as value. It is appended after
                    // any path entries already filled before the failure.
                    Dictionary<string, string> pathParams = new Dictionary<string, string>();
                    foreach (Parameter p in p_request.Parameters)
                    {
                        pathParams.Add(p.Name, Constants.UNKNOWN_VALUE);
                    }
                    paths.Add(prpF.Create(Constants.UNKNOWN_VALUE, pathParams));
                }
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning parameters: " + ex.Message, m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            return response;
        }

        public ADCIMessage ProcessPing(Ping p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlayback(v1_2_0_0.Message.Playback p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlaybackBuffered(v1_2_0_0.Message.PlaybackBuffered p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlaybackStop(v1_2_0_0.Message.PlaybackStopRequest p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Builds the axis-position response. Unlike the other handlers, Paths is assigned after
        /// the finally block, so either the fetched list or the fallback list replaces the empty
        /// one. That assignment goes to posResp, which still refers to the response created here
        /// even when the catch block has replaced response with an error message.
        /// </summary>
        public ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
        {
            List<PositionsPath> paths = new List<PositionsPath>();
            AxisPositionsFactory apF = new AxisPositionsFactory(p_version);
            PositionDataFactory posdF = new PositionDataFactory(p_version);
            PositionsPathFactory ppF = new PositionsPathFactory(p_version);
            PositionsResponseFactory prF = new PositionsResponseFactory(p_version);
            var reqV = p_request as IDCIMessageProperties;
            ADCIMessage response =
               prF.Create(p_request.MachineID, p_request.MachineName,
               p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            PositionsResponse posResp = response as PositionsResponse;
            posResp.OriginMessageId = p_request.MessageId;
            posResp.RemoteEndpoint = p_request.RemoteEndpoint;
            IMazakWrapper wrapper = null;
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                // Passing the per-request wrapper in the list stops getAxisPositions from opening
                // a thread wrapper. A request without paths passes null, which keeps every
                // controller path.
                paths = getAxisPositions(new List<object>() { wrapper }, p_request?.Paths?.ToList(), p_version);
            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    // Fallback: one path and one axis, both named with the unknown marker,
                    // carrying one position datum whose fields are all the unknown marker.
                    AxisPositions pos = apF.Create();
                    pos.Axis = Constants.UNKNOWN_VALUE;
                    var posData = posdF.Create();
                    posData.Name = Constants.UNKNOWN_VALUE;
                    posData.Unit = Constants.UNKNOWN_VALUE;
                    posData.Value = Constants.UNKNOWN_VALUE;
                    pos.PositionsData = new List<PositionData>() { posData };
                    List<AxisPositions> positions = new List<AxisPositions>() { pos };
                    PositionsPath path = ppF.Create(positions, Constants.UNKNOWN_VALUE);
                    paths = new List<PositionsPath>() { path };
                }
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning axis positions: " + ex.Message, m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            posResp.Paths = paths;
            return response;
        }

        public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
        {
            //Nothing to do :)
            return p_request;
        }

        public ADCIMessage ProcessResult(Result p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
        {
            //Nothing to do :) ?
            return p_request;
        }

        /// <summary>
        /// Builds the system-info response. Unlike the other handlers, the response is only created
        /// after the machine type, NC version, axis and spindle data have all been read, so any
        /// failure before that point leaves it null until the catch block builds one. PathInfo is
        /// set to the paths list by reference before the loop fills it.
        /// </summary>
        public ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
        {
            List<PathInfo> paths = new List<PathInfo>();
            PathInfoFactory psF = new PathInfoFactory(p_version);
            SystemInfoResponseFactory sifF = new SystemInfoResponseFactory(p_version);
            ADCIMessage response = null;
            IMazakWrapper wrapper = null;
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                // The selected paths come from the request's Paths, intersected with the wrapper's
                // path list.
                List<string> paths1 = GetPathNames(new List<object> { null, wrapper, p_request });
                KeyValuePair<int, string> machineType = wrapper.GetMachineType();
                Dictionary<MazakVersionInfoType, string> versions = wrapper.GetNCVersionInfo();
                List<IAxisPathInfo> axisPathInfo;
                List<IAxisPositions> axisPositions = wrapper.GetAxisInfo(out axisPathInfo);
                List<ISpindleInfo> spindles = wrapper.GetSpindleInfo();
                // The version is sent as the NC serial and the main version A joined by "-". Both keys
                // must be present in the returned dictionary.
                response = sifF.Create(p_request.MachineID, p_request.MachineName, machineType.Value, versions[MazakVersionInfoType.NcSerial] + "-" + versions[MazakVersionInfoType.MainA], "Mazak") as ADCIMessage;
                (response as SystemInfoResponse).OriginMessageId = p_request.MessageId;
                (response as SystemInfoResponse).RemoteEndpoint = p_request.RemoteEndpoint;
                (response as SystemInfoResponse).PathInfo = paths;
                // Each path entry gets a count and a list of names. The value passed as numAxes is
                // the number of spindle entries whose Path equals this path, while the names come
                // from the axis entries of the same path.
                foreach (string path in paths1)
                {
                    short numAxes = 0;
                    List<string> axisNames = null;
                    try
                    {
                        numAxes = (short)spindles.Where(x => x.Path == path).Count();
                        axisNames = axisPositions.Where(x => x.Path == path).Select(x => x.Name).ToList();
                    }
                    catch (Exception ex)
                    {
                        // A failure here affects only this path: its names become the single
                        // unknown marker, and the count stays at whatever it held before the
                        // failure. Connection errors are rethrown to the outer catch so the whole
                        // request becomes an error message.
                        axisNames = new List<string>() { Constants.UNKNOWN_VALUE };
                        DXLogger.Equipment("Error returning system info for path \"" + path + "\": " + ex.Message + ".", m_sParentName,
                            LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                            throw ex;
                    }

                    paths.Add(psF.Create(path, numAxes, axisNames));
                }
            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    // Fallback: one path with the unknown marker, zero count and a single unknown
                    // name, and a response whose machine type, version and vendor fields are all
                    // the unknown marker.
                    paths.Add(psF.Create(Constants.UNKNOWN_VALUE, 0, new List<string>() { Constants.UNKNOWN_VALUE }));
                    response = sifF.Create(p_request.MachineID, p_request.MachineName, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE) as ADCIMessage;
                }
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning system info: " + ex.Message + ".", m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            return response;
        }

        /// <summary>
        /// Answers system-variable requests from the controller's common variables. For every
        /// selected path the layout type is read, two numbered ranges are fetched and merged into
        /// one lookup, and each requested variable is matched by number. Example for TypeB: "101"
        /// falls in 100–199 and is found, while "600" and "abc" get the unknown marker. The
        /// response holds the paths list by reference.
        /// </summary>
        public ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
        {
            List<SystemVariablePath> paths = new List<SystemVariablePath>();
            SystemVariablePathFactory svpF = new SystemVariablePathFactory(p_version);
            SystemVariableResponseFactory svrF = new SystemVariableResponseFactory(p_version);
            var reqV = p_request as IDCIMessageProperties;
            ADCIMessage response =
               svrF.Create(p_request.MachineID, p_request.MachineName,
               p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            (response as SystemVariableResponse).Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;
            IMazakWrapper wrapper = null;
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                foreach (string path in GetPathNames(new List<object>() { null, wrapper, p_request }))
                {
                    UInt16 pathNum;
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    // The variable layout type sets the upper bound of two ranges that start at
                    // 100 and 500. For TypeB these are 100–199 and 500–599, and for TypeD they are
                    // 100–199 and 500–999. A type not listed leaves both upper bounds at 0.
                    MazakCommonVariablesType cmnVarType = wrapper.GetCmnVarInfo();
                    short first1 = 100;
                    short second1 = 500;
                    short first2 = 0;
                    short second2 = 0;
                    switch (cmnVarType)
                    {
                        case MazakCommonVariablesType.TypeA:
                            first2 = 149;
                            second2 = 549;
                            break;
                        case MazakCommonVariablesType.TypeB:
                            first2 = 199;
                            second2 = 599;
                            break;
                        case MazakCommonVariablesType.TypeC:
                            first2 = 199;
                            second2 = 699;
                            break;
                        case MazakCommonVariablesType.TypeD:
                            first2 = 199;
                            second2 = 999;
                            break;
                    }
                    // Both ranges are read for the same path index and merged. Union only drops
                    // pairs that are equal in both key and value, and ToDictionary then keys the
                    // lookup by variable number.
                    var dictCmnVars = wrapper.GetRangedCmnVar(pathNum, first1, first2)
                        .Union(wrapper.GetRangedCmnVar(pathNum, second1, second2))
                        .ToDictionary(x => x.Key, y => y.Value);
                    Dictionary<string, string> pathVars = new Dictionary<string, string>();
                    // A variable name listed twice in the request makes the Add below throw
                    // outside the inner try, which sends the whole request to the outer catch.
                    foreach (string var in p_request.Variables)
                    {
                        string val;
                        try
                        {
                            short varNum;
                            // Only names that parse as a 16-bit number and exist in the lookup get
                            // a value; appending an empty string turns the stored value into text.
                            val = Int16.TryParse(var, out varNum) && dictCmnVars.ContainsKey(varNum) ? dictCmnVars[varNum] + "" : Constants.UNKNOWN_VALUE;
                        }
                        catch (Exception ex)
                        {
                            val = Constants.UNKNOWN_VALUE;
                            DXLogger.Equipment("Error returning system variable \"" + var + "\" value for path \"" + path + "\": " + ex.Message, m_sParentName,
                            LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            // Non-connection errors only affect this variable; connection errors
                            // leave the loop so the whole request becomes the connection-error
                            // message.
                            if (DCIMessageErrorHandler.IsConnectionError(ex))
                                throw ex;
                        }
                        pathVars.Add(var, val);
                    }
                    paths.Add(svpF.Create(path, pathVars));
                }
            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    // Fallback entry: one path named with the unknown marker, holding every
                    // requested variable with the unknown marker as value, appended after any
                    // paths already filled.
                    Dictionary<string, string> pathVars = new Dictionary<string, string>();
                    foreach (string var in p_request.Variables)
                    {
                        pathVars.Add(var, Constants.UNKNOWN_VALUE);
                    }
                    paths.Add(svpF.Create(Constants.UNKNOWN_VALUE, pathVars));
                }
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning system variables: " + ex.Message + ".", m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            return response;
        }

        /// <summary>
        /// Answers work-offset requests. All offset systems are read once, optionally narrowed to
        /// the names in a v1.3 request's WorkOffsetList, then grouped per selected path and per
        /// offset name. The wos list is a prebuilt fallback: one offset named with the unknown
        /// marker and one measurement with unknown axis and unit and value 0.
        /// </summary>
        public ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
        {
            List<WorkOffsetPath> paths = new List<WorkOffsetPath>();
            OffsetMeasurementFactory omF = new OffsetMeasurementFactory(p_version);
            WorkOffsetFactory woF = new WorkOffsetFactory(p_version);
            WorkOffsetPathFactory wopF = new WorkOffsetPathFactory(p_version);
            WorkOffsetsResponseFactory wofrF = new WorkOffsetsResponseFactory(p_version);
            var reqV = p_request as IDCIMessageProperties;
            // Null for requests older than v1.3, which turns off the name filter below.
            var req1_3 = p_request as v1_3_0_0.Message.WorkOffsetsRequest;
            ADCIMessage response =
               wofrF.Create(p_request.MachineID, p_request.MachineName,
               p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            (response as WorkOffsetsResponse).Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;
            IMazakWrapper wrapper = null;
            List<WorkOffset> wos = new List<WorkOffset>() {
                woF.Create(
                   Constants.UNKNOWN_VALUE,
                   new List<OffsetMeasurement>() {
                        omF.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0)
                    })
            };
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                int addSys = wrapper.GetAddWorkCoordSysNum();
                // The unit is the enum name of the machine-wide unit, or an empty string when it
                // is NONE, and the same text is used for every measurement.
                string unit = wrapper.MachineUnit == MazakPositionUnit.NONE ? string.Empty : wrapper.MachineUnit.ToString();
                List<string> paths1 = GetPathNames(new List<object>() { null, wrapper, p_request });
                List<IWorkOffset> workOffsets = new List<IWorkOffset>();
                // Loops over every value of MazakWorkOffsetType, reading the range between that
                // type's minimum and maximum numbers. The type is passed to the wrapper as an
                // sbyte.
                foreach (var sys in Enum.GetValues(typeof(MazakWorkOffsetType)))
                {
                    short numOfSys = (short)((MazakWorkOffsetType)sys).GetMinValue();
                    short maxOfSys = (short)((MazakWorkOffsetType)sys).GetMaxValue();
                    workOffsets.AddRange(wrapper.GetRangedWorkCoordSys((sbyte)(MazakWorkOffsetType)sys, numOfSys, maxOfSys));
                    // The name filter runs after each AddRange, so earlier entries are filtered
                    // again on every pass; the final list equals filtering once at the end.
                    if (req1_3 != null && req1_3.WorkOffsetList != null && req1_3.WorkOffsetList.Any())
                    {
                        workOffsets = workOffsets.Where(x => req1_3.WorkOffsetList.Contains(x.Name)).ToList();
                    }
                }
                foreach (string path in paths1)
                {
                    List<WorkOffset> offsets = new List<WorkOffset>();
                    // Within a path, entries are grouped by Name and ordered by Number. Example:
                    // two entries named "A" with numbers 2 and 1 become one offset "A" whose
                    // measurements list number 1 first, then number 2.
                    foreach (var wot in workOffsets.Where(x => x.Path == path).GroupBy(a => a.Name).Select(g => new { Key = g.Key, workOffsets = g.OrderBy(x => x.Number) }))
                    {
                        List<OffsetMeasurement> meas = new List<OffsetMeasurement>();
                        foreach (IWorkOffset wo in wot.workOffsets)
                        {
                            meas.Add(
                                omF.Create(wo.Axis, unit, wo.Value)
                                );
                        }

                        offsets.Add(
                           woF.Create(wot.Key, meas)
                           );
                    }
                    paths.Add(wopF.Create(path, offsets));
                }
            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    // Fallback: one path named with the unknown marker carrying the prebuilt
                    // placeholder offset.
                    paths.Add(wopF.Create(Constants.UNKNOWN_VALUE, wos));
                }
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning work offsets: " + ex.Message, m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            return response;
        }

        /// <summary>
        /// Answers tool-offset requests. The oms, offsetTypes and tos lists form a prebuilt
        /// fallback: one tool numbered 0 with one offset type and one measurement, all named with
        /// the unknown marker and valued 0. A machine parameter bit chooses between two ways of
        /// reading the tool data, and a v1.3 request may narrow the tools by number.
        /// </summary>
        public ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
        {
            List<ToolOffsetPath> paths = new List<ToolOffsetPath>();
            OffsetMeasurementFactory omF = new OffsetMeasurementFactory(p_version);
            OffsetTypeFactory otF = new OffsetTypeFactory(p_version);
            ToolOffsetFactory toF = new ToolOffsetFactory(p_version);
            ToolOffsetPathFactory topF = new ToolOffsetPathFactory(p_version);
            ToolOffsetsResponseFactory tofF = new ToolOffsetsResponseFactory(p_version);
            var reqV = p_request as IDCIMessageProperties;
            var req1_3 = p_request as v1_3_0_0.Message.ToolOffsetsRequest;
            ADCIMessage response =
                tofF.Create(p_request.MachineID, p_request.MachineName,
                p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            ((ToolOffsetsResponse)response).Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;
            IMazakWrapper wrapper = null;
            List<OffsetMeasurement> oms = new List<OffsetMeasurement>()
           {
               omF.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0)
           };
            List<OffsetType> offsetTypes = new List<OffsetType>()
           {
               otF.Create(oms, Constants.UNKNOWN_VALUE)
           };
            List<ToolOffset> tos = new List<ToolOffset>()
            {
                toF.Create(0, offsetTypes)
            };
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                List<string> paths1 = GetPathNames(new List<object>() { null, wrapper, p_request });
                // Reads one parameter with the fixed arguments 2, 0, 94 and 1 and keeps the first
                // result; bit 7 of its byte value selects the read method below. A missing result
                // counts as the bit being clear.
                var rangeEnableBit = wrapper.GetRangedParam(2, 0, 94, 1)?.FirstOrDefault();
                bool toolDataRangingEnabled = rangeEnableBit != null ? rangeEnableBit.ByteValue.Value.GetBit(7) : false;
                foreach (string path in paths1)
                {
                    List<ToolOffset> tools = new List<ToolOffset>();
                    UInt16 pathNum;
                    // Only paths whose name parses as a number are read; other path names produce
                    // no entry in the response.
                    if (UInt16.TryParse(path, out pathNum))
                    {
                        UInt16 pathIndex = (UInt16)(pathNum - 1);
                        List<MazakToolOffset> toolsForPath;
                        if (toolDataRangingEnabled)
                        {
                            // With the bit set, the tool-data count for this path is read first,
                            // and a path with a count of 0 is skipped without an entry.
                            int dataCountPerPath = wrapper.GetToolDataNum(pathIndex);
                            if (dataCountPerPath == 0)
                                continue;
                            toolsForPath = wrapper.GetAllToolData(pathIndex, dataCountPerPath);
                        }
                        else
                        {
                            // With the bit clear, the offset counts are read, and offsets 1 up to
                            // this path's count are fetched. The count is looked up by the path
                            // name string, and a path is skipped only when no counts are reported
                            // at all.
                            MazakToolOffsetInfo toolOffsetCounts = wrapper.GetToolOffsetInfo();
                            if (!toolOffsetCounts.OffsetCountsPerPath.Any())
                                continue;
                            toolsForPath = wrapper.GetRangedToolOffsetComp(pathIndex, 1, (short)toolOffsetCounts.OffsetCountsPerPath[path]);
                        }
                        if (req1_3 != null && req1_3.ToolOffsetList != null && req1_3.ToolOffsetList.Any())
                        {
                            // Compares against Number.ToString(), so the request must give the
                            // number in its plain form: "5" matches tool 5, while "05" does not.
                            toolsForPath = toolsForPath.Where(x => req1_3.ToolOffsetList.Contains(x.Number.ToString())).ToList();
                        }
                        // A path whose tool list ends up empty, after reading or after the number
                        // filter, gets no entry in the response.
                        if (toolsForPath.Any())
                        {
                            foreach (MazakToolOffset to in toolsForPath)
                            {
                                // Tools with no data items are left out. Each data item becomes
                                // its own offset type carrying exactly one measurement, named by
                                // the descriptions of its measurement and type enums.
                                if (to.Data.Any())
                                {
                                    List<OffsetType> offsetTypes2 = new List<OffsetType>();
                                    foreach (MazakToolOffsetData toData in to.Data)
                                    {
                                        List<OffsetMeasurement> oms2 = new List<OffsetMeasurement>();
                                        // The unit is the enum name of the position unit, or an
                                        // empty string when it is NONE.
                                        var unit = toData.Position.Unit == MazakPositionUnit.NONE ? string.Empty : toData.Position.Unit.ToString();
                                        oms2.Add(
                                            omF.Create(toData.Measurement.GetDescription(), unit, (decimal)toData.Position.Data)
                                            );
                                        offsetTypes2.Add(
                                            otF.Create(oms2, toData.Type.GetDescription())
                                            );
                                    }
                                    tools.Add(
                                        toF.Create(to.Number, offsetTypes2)
                                        );
                                }
                            }
                            paths.Add(topF.Create(path, tools));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                // Fallback: one path named with the unknown marker carrying the prebuilt
                // placeholder tool.
                if (error == null)
                    paths.Add(topF.Create(Constants.UNKNOWN_VALUE, tos));
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning tool offsets: " + ex.Message, m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            return response;
        }

        /// <summary>
        /// Same flow as ProcessSystemVariables but returns VariablePath entries. The range table
        /// below gives, for example, 100–149 and 500–549 for TypeA and 100–199 and 500–699 for
        /// TypeC; an unlisted type leaves both upper bounds at 0.
        /// </summary>
        public ADCIMessage ProcessVariables(VariableRequest p_request, string p_version)
        {
            List<VariablePath> paths = new List<VariablePath>();
            VariablePathFactory vpF = new VariablePathFactory(p_version);
            VariableResponseFactory vrF = new VariableResponseFactory(p_version);
            IDCIMessageProperties reqV = p_request as IDCIMessageProperties;
            ADCIMessage response =
               vrF.Create(p_request.MachineID, p_request.MachineName,
               p_request.Paths, reqV?.AssociatedId, reqV?.ClientId);
            (response as VariableResponse).Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            response.RemoteEndpoint = p_request.RemoteEndpoint;
            IMazakWrapper wrapper = null;
            try
            {
                wrapper = OpenNew(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                // The request's Paths narrow the wrapper's path list; an empty list means every
                // path.
                foreach (string path in GetPathNames(new List<object>() { null, wrapper, p_request }))
                {
                    UInt16 pathNum;
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    MazakCommonVariablesType cmnVarType = wrapper.GetCmnVarInfo();
                    short first1 = 100;
                    short second1 = 500;
                    short first2 = 0;
                    short second2 = 0;
                    switch (cmnVarType)
                    {
                        case MazakCommonVariablesType.TypeA:
                            first2 = 149;
                            second2 = 549;
                            break;
                        case MazakCommonVariablesType.TypeB:
                            first2 = 199;
                            second2 = 599;
                            break;
                        case MazakCommonVariablesType.TypeC:
                            first2 = 199;
                            second2 = 699;
                            break;
                        case MazakCommonVariablesType.TypeD:
                            first2 = 199;
                            second2 = 999;
                            break;
                    }
                    var dictCmnVars = wrapper.GetRangedCmnVar(pathNum, first1, first2)
                        .Union(wrapper.GetRangedCmnVar(pathNum, second1, second2))
                        .ToDictionary(x => x.Key, y => y.Value);
                    Dictionary<string, string> pathVars = new Dictionary<string, string>();
                    foreach (string var in p_request.Variables)
                    {
                        string val;
                        try
                        {
                            short varNum;
                            // A name that is not a 16-bit number, or a number outside both fetched
                            // ranges, gets the unknown marker.
                            val = Int16.TryParse(var, out varNum) && dictCmnVars.ContainsKey(varNum) ? dictCmnVars[varNum] + "" : Constants.UNKNOWN_VALUE;
                        }
                        catch (Exception ex)
                        {
                            val = Constants.UNKNOWN_VALUE;
                            DXLogger.Equipment("Error returning variable \"" + var + "\" value for path \"" + path + "\": " + ex.Message, m_sParentName,
                            LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            // Connection errors leave the loop so the whole request becomes the
                            // error message; other errors affect only this variable.
                            if (DCIMessageErrorHandler.IsConnectionError(ex))
                                throw ex;
                        }
                        pathVars.Add(var, val);
                    }
                    paths.Add(vpF.Create(path, pathVars));
                }
            }
            catch (Exception ex)
            {
                ADCIMessage error = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (error == null)
                {
                    // Fallback entry: one path named with the unknown marker, with every requested
                    // variable set to the unknown marker, appended after any paths already filled.
                    Dictionary<string, string> pathVars = new Dictionary<string, string>();
                    foreach (string var in p_request.Variables)
                    {
                        pathVars.Add(var, Constants.UNKNOWN_VALUE);
                    }
                    paths.Add(vpF.Create(Constants.UNKNOWN_VALUE, pathVars));
                }
                else
                {
                    response = error;
                }
                DXLogger.Equipment("Error returning variables: " + ex.Message + ".", m_sParentName,
                    LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            finally
            {
                CloseNew(wrapper);
            }
            return response;
        }

        #endregion

        #region Send on subscription update

        /// <summary>
        /// No notification is produced; the method always returns null.
        /// </summary>
        public DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
        {
            //Nothing to do
            return null;
        }

        /// <summary>
        /// Builds one DiscreteData per path for a subscription poll. It first reads shared data
        /// once, then gathers per-path values into dictionaries keyed by path, and finally walks
        /// each subscribed item and copies the matching values into the per-path objects. Any
        /// exception, including one from a single item, reaches the outer catch, which replaces
        /// every path's data with subscribed-only placeholders from getEmptyDiscrete.
        /// </summary>
        public Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, DiscreteData> data = new Dictionary<string, DiscreteData>();
            DiscreteDataFactory ddF = new DiscreteDataFactory(p_version);
            try
            {
                // Uses the calling thread's long-lived wrapper with the continuous credentials.
                // When the probe in GetWrapperForThread finds a dead link it returns null, and the
                // first wrapper call below then throws into the outer catch.
                IMazakWrapper wrapper = GetWrapperForThread(MazakWrapper.MAZAK_VENDOR_CODE,
                    MazakWrapper.MAZAK_APP_DXIQ_CONTINUOUS_NAME,
                    MazakWrapper.MAZAK_APP_DXIQ_CONTINUOUS_PWD);
                List<DCIStreamedDataSubscription> subscriptions = p_subscription.StreamedDataSubscriptions;
                // A deferred query: every Contains call and every loop over subs re-runs the
                // m_maps filter. Items without a matching key in m_maps are ignored entirely.
                IEnumerable<DCIStreamedDataSubscription> subs = subscriptions?.Where(x => m_maps.Any(y => y.Key.Equals(x.GetDescription())));
                if (subs != null && subs.Any())
                {
                    // When the caller gives no paths, the subscription's own paths narrow the
                    // wrapper's path list.
                    if (p_paths == null || !p_paths.Any())
                        p_paths = GetPathNames(new List<object> { p_subscription, wrapper });
                    List<MazakRunningInfo> runningInfo = null;
                    List<ISpindleInfo> spindles = null;
                    List<IAxisPositions> axisPositions = null;
                    List<IAxisPathInfo> axisPathInfo = null;

                    // Per-path results gathered in the loop below.
                    // dictSingleDryRunOptionalStopProgramStopsInfo holds one raw signal word per
                    // path, dictBlockNums holds the modal M value, and dictProgBlockNums holds the
                    // block number from the running program.
                    Dictionary<string, int> dictBlockNums = new Dictionary<string, int>();
                    Dictionary<string, short> dictSingleDryRunOptionalStopProgramStopsInfo = new Dictionary<string, short>();
                    Dictionary<string, int> dictLines = new Dictionary<string, int>();
                    Dictionary<string, string> dictMainProgs = new Dictionary<string, string>();
                    Dictionary<string, int> dictProgBlockNums = new Dictionary<string, int>();
                    Dictionary<string, string> dictSubProgs = new Dictionary<string, string>();
                    Dictionary<string, MazakRunningInfo> dictRunningInfo = new Dictionary<string, MazakRunningInfo>();
                    Dictionary<string, MazakStatus> dictModes = new Dictionary<string, MazakStatus>();
                    Dictionary<string, List<ISpindleInfo>> dictSpindles = new Dictionary<string, List<ISpindleInfo>>();
                    Dictionary<string, string> dictFeedrates = new Dictionary<string, string>();
                    Dictionary<string, List<AxisFeedrate>> dictAxisFeedrates = new Dictionary<string, List<AxisFeedrate>>();

                    // Running info covers every path and is read once here; each path later takes
                    // its own entry by index.
                    if (subs.Contains(DCIStreamedDataSubscription.ToolId) ||
                        subs.Contains(DCIStreamedDataSubscription.ControllerMode) ||
                        subs.Contains(DCIStreamedDataSubscription.FeedRateOverrides) ||
                        subs.Contains(DCIStreamedDataSubscription.RapidOverride) ||
                        subs.Contains(DCIStreamedDataSubscription.SpindleOverrides) ||
                        subs.Contains(DCIStreamedDataSubscription.ActiveAlarms))
                    {
                        runningInfo = wrapper.GetRunningInfo();
                    }
                    // Axis data is read once for all paths; axisPathInfo receives the per-path
                    // feedrates through the out parameter.
                    if (subs.Contains(DCIStreamedDataSubscription.AxisPositions) ||
                        subs.Contains(DCIStreamedDataSubscription.AxisFeedRates) ||
                        subs.Contains(DCIStreamedDataSubscription.PathFeedRates))
                    {
                        axisPositions = wrapper.GetAxisInfo(out axisPathInfo);
                    }

                    foreach (string path in p_paths)
                    {
                        // A path name listed twice makes Add throw, which sends the whole poll to
                        // the outer catch.
                        data.Add(path, ddF.Create());
                        UInt16 pathNum;
                        if (UInt16.TryParse(path, out pathNum))
                            pathNum = (UInt16)(pathNum - 1);
                        if (p_subscription != null && subscriptions != null)
                        {
                            if (subs.Contains(DCIStreamedDataSubscription.MainProgram) ||
                                subs.Contains(DCIStreamedDataSubscription.SubProgram) ||
                                subs.Contains(DCIStreamedDataSubscription.BlockNumber) ||
                                subs.Contains(DCIStreamedDataSubscription.LineNumber))
                            {
                                string progName = wrapper.GetMainPro(pathNum).Key;
                                string subProgName = wrapper.GetRunningPro2(pathNum, out int blockNum, out int lineNum);
                                // The sub-program is reported only when the running program
                                // differs from the main program; otherwise it is an empty string.
                                string subProg = progName != subProgName ? subProgName : "";
                                dictMainProgs.Add(path, progName);
                                dictSubProgs.Add(path, subProg);
                                dictProgBlockNums.Add(path, blockNum);
                                dictLines.Add(path, lineNum);
                            }
                            if (subs.Contains(DCIStreamedDataSubscription.DryRun) ||
                                subs.Contains(DCIStreamedDataSubscription.SingleBlock))
                            {
                                // Only path indexes 0 and 1 read a signal word, at 528 and 1296
                                // respectively. Any other index stores 0, so the bits tested later
                                // report "0".
                                Int16 singleDryRunOptionalStop = 0;
                                switch (pathNum)
                                {
                                    case 0:
                                        singleDryRunOptionalStop = wrapper.GetRangedPLCDevSignal(1, 528, 1).First().Value;
                                        break;
                                    case 1:
                                        singleDryRunOptionalStop = wrapper.GetRangedPLCDevSignal(1, 1296, 1).First().Value;
                                        break;
                                }
                                dictSingleDryRunOptionalStopProgramStopsInfo.Add(path, singleDryRunOptionalStop);

                            }
                            if (subs.Contains(DCIStreamedDataSubscription.CycleStatus) ||
                                subs.Contains(DCIStreamedDataSubscription.ProgramStop) ||
                                subs.Contains(DCIStreamedDataSubscription.OptionalStop) ||
                                subs.Contains(DCIStreamedDataSubscription.OptionalStopState))
                            {
                                dictModes.Add(path, wrapper.GetRunningSts(pathNum));
                            }
                            // The modal M value is stored per path; the program-stop helpers
                            // compare it with 0 and the optional-stop helpers with 1.
                            if (subs.Contains(DCIStreamedDataSubscription.ProgramStop) ||
                                subs.Contains(DCIStreamedDataSubscription.OptionalStop) ||
                                subs.Contains(DCIStreamedDataSubscription.OptionalStopState))
                            {
                                IModal modal = wrapper.GetModal(pathNum);
                                dictBlockNums.Add(path, modal.ModalM);
                            }
                            // Spindle info is read inside the per-path loop, so it is fetched
                            // again for each path; each path then keeps only the spindles whose
                            // Path matches.
                            if (subs.Contains(DCIStreamedDataSubscription.SpindleLoads) ||
                                subs.Contains(DCIStreamedDataSubscription.SpindleSpeeds) ||
                                subs.Contains(DCIStreamedDataSubscription.SpindleDirections) ||
                                subs.Contains(DCIStreamedDataSubscription.SpindleOverrides))
                                spindles = wrapper.GetSpindleInfo();
                            // The running-info list is indexed by the zero-based path index, so a
                            // non-numeric path name reads the entry at index 0.
                            if (runningInfo != null)
                                dictRunningInfo.Add(path, runningInfo[pathNum]);
                            if (spindles != null)
                                dictSpindles.Add(path, spindles.Where(x => x.Path == path).ToList());
                            if (axisPathInfo != null)
                                dictFeedrates.Add(path, axisPathInfo[pathNum].FeedRate.ToString());
                            if (axisPositions != null)
                            {
                                // Every axis feed is reported with a fixed " mm/min" suffix; the
                                // unit is not read from the controller here.
                                dictAxisFeedrates.Add(path,
                                axisPositions.Where(x => x.Path == path).Select(x => new AxisFeedrate()
                                {
                                    Axis = x.Name,
                                    Feedrate = $"{x.Feed} mm/min",
                                }).ToList());
                            }
                        }
                    }
                    // Each subscribed item is handled independently, but the catch below rethrows,
                    // so one failing item discards the whole poll.
                    if (p_subscription?.StreamedDataSubscriptions?.Count > 0)
                    {
                        foreach (DCIStreamedDataSubscription sub in subs)
                        {
                            string subString = sub.ToString();
                            try
                            {
                                switch (sub)
                                {
                                    case DCIStreamedDataSubscription.ActiveAlarms:
                                        var alarmsDict = GetActiveAlarmsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        alarmsDict.ForEach(x => data[x.Key].ActiveAlarms = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.AxisFeedRates:
                                        dictAxisFeedrates.ToList().ForEach(x => data[x.Key].AxisFeedRates = x.Value);
                                        break;
                                    // GetAxisFeedTypesForPaths returns an empty dictionary, so
                                    // this field stays as DiscreteDataFactory created it. The same
                                    // holds for CoolantOnOff, Line, ProgramName, RunningState,
                                    // SpindleLoadPercents and ToolOffsets below, whose helpers
                                    // also return empty dictionaries.
                                    case DCIStreamedDataSubscription.AxisFeedType:
                                        List<KeyValuePair<string, string>> feedTypesDict = GetAxisFeedTypesForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        feedTypesDict.ForEach(x => data[x.Key].AxisFeedType = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.AxisPositions:
                                        // The subscription goes in the tool list as well;
                                        // getAxisPositions only picks the wrapper out of it.
                                        List<KeyValuePair<string, List<AxisPositions>>> positionsDict = GetAxisPositionsForPaths(new List<object>() { wrapper, p_subscription }, p_paths, p_version).ToList();
                                        positionsDict.ForEach(x => data[x.Key].AxisPositions = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.BlockNumber:
                                        // The cast to the v1.2 DiscreteData type throws when the
                                        // factory built an older type for p_version, which sends
                                        // the poll to the fallback.
                                        dictProgBlockNums.ToList().ForEach(x => ((v1_2_0_0.Message.DiscreteData)data[x.Key]).BlockNumber = x.Value + "");
                                        break;
                                    case DCIStreamedDataSubscription.BlockSkip:
                                        List<KeyValuePair<string, string>> blockValsDict = GetBlockSkipsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        blockValsDict.ForEach(x => data[x.Key].BlockSkip = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.ControllerMode:
                                        dictRunningInfo.ToList().ForEach(x => data[x.Key].ControllerMode = x.Value.NcMode.ToString());
                                        break;
                                    case DCIStreamedDataSubscription.CoolantOnOff:
                                        List<KeyValuePair<string, string>> coolantDict = GetCoolantOnOffsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        coolantDict.ForEach(x => data[x.Key].CoolantOnOff = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.CycleStatus:
                                        // "1" only when the path's status is
                                        // RunningInAutomaticOperation; every other status gives
                                        // "0".
                                        dictModes.ToList().ForEach(x => data[x.Key].CycleStatus = x.Value == MazakStatus.RunningInAutomaticOperation ? "1" : "0");
                                        break;
                                    case DCIStreamedDataSubscription.DryRun:
                                        // Dry run is bit 13 and single block is bit 10 of the same
                                        // signal word read per path above.
                                        dictSingleDryRunOptionalStopProgramStopsInfo.ToList().ForEach(x => data[x.Key].DryRun = x.Value.GetBit(13) ? "1" : "0");
                                        break;
                                    case DCIStreamedDataSubscription.EstopState:
                                        List<KeyValuePair<string, string>> estopsDict = GetEstopStatesForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        estopsDict.ForEach(x => data[x.Key].EstopState = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.FeedRateOverrides:
                                        dictRunningInfo.ToList().ForEach(x => data[x.Key].FeedRateOverride = x.Value.FeedOverride + "");
                                        break;
                                    case DCIStreamedDataSubscription.Line:
                                        List<KeyValuePair<string, string>> linesDict = GetLinesForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        linesDict.ForEach(x => data[x.Key].Line = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.LineNumber:
                                        dictLines.ToList().ForEach(x => data[x.Key].LineNumber = x.Value + "");
                                        break;
                                    case DCIStreamedDataSubscription.MainProgram:
                                        dictMainProgs.ToList().ForEach(x => data[x.Key].MainProgram = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.OptionalStop:
                                        // The gathered status and modal dictionaries are passed in
                                        // the tool list; the helper finds them by their runtime
                                        // types.
                                        List<KeyValuePair<string, string>> optStopsDict = GetOptionalStopsForPaths(new List<object>() { wrapper, dictModes, dictBlockNums }, p_paths, p_version).ToList();
                                        optStopsDict.ForEach(x => data[x.Key].OptionalStop = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.OptionalStopButtonEngaged:
                                        List<KeyValuePair<string, string>> optStopsBtnsDict = GetOptionalStopButtonEngagedsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        optStopsBtnsDict.ForEach(x => ((v1_3_0_0.Message.DiscreteData)data[x.Key]).OptionalStopButtonEngaged = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.OptionalStopState:
                                        List<KeyValuePair<string, string>> optStopsEngagedsDict = GetOptionalStopStatesForPaths(new List<object>() { wrapper, dictModes, dictBlockNums }, p_paths, p_version).ToList();
                                        optStopsEngagedsDict.ForEach(x => ((v1_3_0_0.Message.DiscreteData)data[x.Key]).OptionalStopState = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.PathFeedRates:
                                        dictFeedrates.ToList().ForEach(x => data[x.Key].PathFeedRate = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.ProgramName:
                                        List<KeyValuePair<string, string>> pnDict = GetProgramNamesForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        pnDict.ForEach(x => data[x.Key].ProgramName = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.ProgramStop:
                                        List<KeyValuePair<string, string>> programStopsDict = GetProgramStopsForPaths(new List<object>() { wrapper, dictModes, dictBlockNums }, p_paths, p_version).ToList();
                                        programStopsDict.ForEach(x => data[x.Key].ProgramStop = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.RapidOverride:
                                        dictRunningInfo.ToList().ForEach(x => data[x.Key].RapidOverride = x.Value.RapidFeedOverride + "");
                                        break;
                                    case DCIStreamedDataSubscription.RunningState:
                                        List<KeyValuePair<string, string>> runningStatesDict = GetRunningStatesForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        runningStatesDict.ForEach(x => data[x.Key].RunningState = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.SingleBlock:
                                        // Uses bit 10 of the signal word gathered for DryRun and
                                        // SingleBlock.
                                        dictSingleDryRunOptionalStopProgramStopsInfo.ToList().ForEach(x => data[x.Key].SingleBlock = x.Value.GetBit(10) ? "1" : "0");
                                        break;
                                    case DCIStreamedDataSubscription.SpindleDirections:
                                        // The per-path spindle lists are passed in so the helper
                                        // sizes each path's direction list by its spindle count.
                                        var spindlesDirDict = GetSpindleDirectionsForPaths(new List<object>() { wrapper, dictSpindles }, p_paths, p_version).ToList();
                                        spindlesDirDict.ForEach(x => data[x.Key].SpindleDirections = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.SpindleLoads:
                                        dictSpindles.ToList().ForEach(x => data[x.Key].SpindleLoads = x.Value.Select(y => y.Load + "").ToList());
                                        break;
                                    case DCIStreamedDataSubscription.SpindleLoadPercents:
                                        List<KeyValuePair<string, List<string>>> spindleLoadPercentsDict = GetSpindleLoadPercentsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        spindleLoadPercentsDict.ForEach(x => ((v1_2_0_0.Message.DiscreteData)data[x.Key]).SpindleLoadPercents = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.SpindleOverrides:
                                        // The Select is not materialised, so the running-info
                                        // lookup by each spindle's path happens whenever the list
                                        // is enumerated, which may be after this method returns.
                                        dictSpindles.ToList().ForEach(x => data[x.Key].SpindleOverrides = x.Value.Select(y => dictRunningInfo[y.Path].SpindleOverride + ""));
                                        break;
                                    case DCIStreamedDataSubscription.SpindleSpeeds:
                                        dictSpindles.ToList().ForEach(x => data[x.Key].SpindleSpeeds = x.Value.Select(y => y.RotationSpeed + "").ToList());
                                        break;
                                    case DCIStreamedDataSubscription.SubProgram:
                                        dictSubProgs.ToList().ForEach(x => data[x.Key].SubProgram = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.ToolId:
                                        dictRunningInfo.ToList().ForEach(x => data[x.Key].ToolId = x.Value.ToolId + "");
                                        break;
                                    case DCIStreamedDataSubscription.ToolOffsets:
                                        List<KeyValuePair<string, string>> toolDiaOffsDict = GetToolDiameterOffsetsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        toolDiaOffsDict.ForEach(x => data[x.Key].ToolDiameterOffset = x.Value);
                                        List<KeyValuePair<string, string>> toolLenOffsDict = GetToolLengthOffsetsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        toolLenOffsDict.ForEach(x => data[x.Key].ToolLengthOffset = x.Value);
                                        break;
                                    case DCIStreamedDataSubscription.WorkOffsets:
                                        List<KeyValuePair<string, string>> workOffsDict = GetWorkOffsetsForPaths(new List<object>() { wrapper }, p_paths, p_version).ToList();
                                        workOffsDict.ForEach(x => data[x.Key].WorkOffset = x.Value);
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The item name is logged before rethrowing, so the log shows
                                // which subscribed item broke the poll.
                                DXLogger.Equipment(new Exception("ERROR: Discrete \"" + subString + "\": " + ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                throw ex;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fallback: with no known paths a single unknown-marker key is used, and every
                // path's entry is overwritten, so values filled before the failure are discarded.
                if (p_paths == null)
                    p_paths = new List<string>();
                if (p_paths.Count == 0)
                    p_paths.Add(Constants.UNKNOWN_VALUE);
                foreach (string path in p_paths)
                {
                    data[path] = getEmptyDiscrete(p_subscription, p_version);
                }
                DXLogger.Equipment("Error occurred getting subscribed discrete data: " + ex.Message + Environment.NewLine + ex.StackTrace, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        /// <summary>
        /// Returns the active alarms of the machine for every path
        /// </summary>
        /// <param name="p_lstTools"></param>
        /// <param name="p_lstPaths"></param>
        /// <param name="p_version"></param>
        /// <returns></returns>
        public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // The alarms are read once for the whole machine, and every path gets its own copy of
            // the same list, converted to Alarm with the number as text.
            Dictionary<string, List<Alarm>> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                data = new Dictionary<string, List<Alarm>>();
                IEnumerable<IAlarm> alarms = wrapper.GetAlarm();
                foreach (string path in p_lstPaths)
                {
                    List<Alarm> alarms2 = alarms.Select(x => new Alarm(x.AlarmNumber.ToString(), x.Message)).ToList();
                    data.Add(path, alarms2);
                }
            }
            catch (Exception ex)
            {
                AlarmFactory alF = new AlarmFactory(p_version);
                data = new Dictionary<string, List<Alarm>>();
                foreach (string path in p_lstPaths)
                {
                    // On failure each path gets one alarm numbered "UNAVAILABLE" with the unknown
                    // marker as message.
                    data.Add(path, new List<Alarm>() { alF.Create("UNAVAILABLE", Constants.UNKNOWN_VALUE) });
                }
                DXLogger.Equipment("Error returning active alarms: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, List<AxisFeedrate>>();
        }

        public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns an empty dictionary, so the AxisFeedType item is never filled.
        /// </summary>
        public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Converts getAxisPositions output into a per-path dictionary. Results are paired with the
        /// requested paths by their position in the list, and when fewer path entries come back
        /// than paths were requested, the remaining paths get an empty list.
        /// </summary>
        public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<AxisPositions>> data = new Dictionary<string, List<AxisPositions>>();
            AxisPositionsFactory apF = new AxisPositionsFactory(p_version);
            PositionsRequestFactory prF = new PositionsRequestFactory(p_version);
            // The one-axis placeholder is built up front and shared by every path in the fallback
            // dictionary.
            AxisPositions pos = apF.Create();
            pos.Axis = Constants.UNKNOWN_VALUE;
            List<AxisPositions> positions = new List<AxisPositions>() { pos };
            try
            {
                var wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper);
                List<PositionsPath> lstPathPos = getAxisPositions(p_lstTools, p_lstPaths, p_version);

                for (int i = 0; i < p_lstPaths.Count; i++)
                {
                    string path = p_lstPaths[i];
                    List<AxisPositions> lstAxPosPath = new List<AxisPositions>();
                    if (lstPathPos.Count >= (i + 1))
                    {
                        lstAxPosPath = lstPathPos[i].AxisPositions.ToList();
                    }

                    data.Add(path, lstAxPosPath);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, List<AxisPositions>>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, positions);
                }
                DXLogger.Equipment("Error returning axis feed type: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        /// <summary>
        /// Nummer des aktuell ausgeführen Programmblocks. 
        /// </summary>
        /// <param name="p_lstTools"></param>
        /// <param name="p_lstPaths"></param>
        /// <param name="p_version"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // Returns an empty dictionary; block numbers are filled from dictProgBlockNums in
            // GetSubscribedDiscreteData.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// A block containing the “/” mark will not be executed when Block delete is ON. 
        /// In operations such as not to execute machining programs on tapes, signals that activate the Block delete function are applied, and blocks such as tool presetting are prevented from executing.
        /// </summary>
        /// <param name="p_lstTools"></param>
        /// <param name="p_lstPaths"></param>
        /// <param name="p_version"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // Reports "1" for a path when bit 15 of the first signal word or any of bits 0 to 7 of
            // the second word is set, otherwise "0". Failures from any path fall into the catch,
            // which marks every path with the unknown marker.
            Dictionary<string, string> data;
            try
            {
                data = new Dictionary<string, string>();
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                foreach (string path in p_lstPaths)
                {
                    string blockVal;
                    UInt16 pathNum;
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    Int16 tmp1 = 0;
                    Int16 tmp2 = 0;
                    // Only path indexes 0 and 1 are read. Index 0 reads at 560, and index 1 reads
                    // at 1328. Other paths keep both words at 0 and report "0".
                    if (pathNum <= 1)
                    {
                        int hexAddr = pathNum == 0 ? 560 : 1328;
                        // Two words are requested, and the result is keyed by address: the second
                        // word sits at the start address plus 16. Example: path "2" gives index 1,
                        // so words 1328 and 1344 are read.
                        var rangedReg = wrapper.GetRangedPLCDevSignal(1, hexAddr, 2);
                        tmp1 = rangedReg[hexAddr];
                        tmp2 = rangedReg[hexAddr + 16];
                    }
                    blockVal = ((tmp1.GetBit(15) ||
                        tmp2.GetBit(0) ||
                        //Initial bit of Y Register (UM100/130/150)
                        tmp2.GetBit(1) ||
                        //Initial bit of Y Register (UM100/130 5-AXIS, UM150 5-AXIS, UM300/350) 
                        tmp2.GetBit(2) ||
                        //Initial bit of Y Register (UM100/130/150)
                        tmp2.GetBit(3) ||
                        //Initial bit of Y Register (UM100/130 5-AXIS, UM150 5-AXIS, UM300/350)
                        tmp2.GetBit(4) ||
                        //Initial bit of Y Register (UM100/130 5-AXIS, UM150 5-AXIS, UM300/350)
                        tmp2.GetBit(5) ||
                        //Initial bit of Y Register (UM100/130 5-AXIS, UM150 5-AXIS, UM300/350)
                        tmp2.GetBit(6) ||
                        //Initial bit of Y Register (UM100/130 5-AXIS, UM150 5-AXIS, UM300/350)
                        tmp2.GetBit(7))) ? "1" : "0";
                    data.Add(path, blockVal);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning block skip: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return data;
        }

        public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        /// <summary>
        /// Returns an empty dictionary, so the CoolantOnOff item is never filled.
        /// </summary>
        public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }
        /// <summary>
        /// Non-numeric path names are skipped and get no entry. Numeric ones report "1" only while
        /// the path is RunningInAutomaticOperation. A failure on one path gives that path the
        /// unknown marker and leaves the others untouched.
        /// </summary>
        public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    string cycleStatus;
                    try
                    {
                        UInt16 pathNum;
                        if (!UInt16.TryParse(path, out pathNum))
                            continue;
                        // Here "1" gives index 0 and "0" wraps to 65535 in an unchecked context.
                        pathNum = (UInt16)(pathNum - 1);
                        cycleStatus = wrapper.GetRunningSts(pathNum) == MazakStatus.RunningInAutomaticOperation ? "1" : "0";
                    }
                    catch (Exception ex)
                    {
                        cycleStatus = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning cycle status for path \"" + path + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    data.Add(path, cycleStatus);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning cycle status: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return data;
        }
        public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        /// <summary>
        /// A single signal word at 656 is read for the whole machine, and bit 15 of it gives the
        /// same "1" or "0" to every path.
        /// </summary>
        public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                Int16 val = wrapper.GetRangedPLCDevSignal(1, 656, 1)[656];
                bool emergency = val.GetBit(15);
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, emergency ? "1" : "0");
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning controller mode: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// A path reports "1" only when its status is StoppingInAutomaticOperation and its modal M
        /// value is 1. Both dictionaries are found in p_lstTools by runtime type. A path missing
        /// from either dictionary, or a dictionary not supplied, makes that path's lookup throw and
        /// gives it the unknown marker.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                var dictModes = p_lstTools.FirstOrDefault(x => x is Dictionary<string, MazakStatus>) as Dictionary<string, MazakStatus>;
                var dictBlockNums = p_lstTools.FirstOrDefault(x => x is Dictionary<string, int>) as Dictionary<string, int>;
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    string progStopVal;
                    try
                    {
                        if (dictModes[path] == MazakStatus.StoppingInAutomaticOperation && dictBlockNums[path] == 1)
                            progStopVal = "1";
                        else
                            progStopVal = "0";
                    }
                    catch (Exception ex)
                    {
                        progStopVal = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning optional stops for path \"" + path + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    data.Add(path, progStopVal);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning optional stop: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        /// <summary>
        /// Reads one signal word of type 2 per path: 13088 with bit 13 for index 0, and 13104 with
        /// bit 6 for index 1. Paths with any other index report "0" without a read. Any read
        /// failure marks every path with the unknown marker.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    UInt16 pathNum;
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    Int16 swBox1 = 0;
                    bool val = false;
                    if (pathNum <= 1)
                    {
                        int hex = pathNum == 0 ? 13088 : 13104;


                        var rangedParam = wrapper.GetRangedPLCDevSignal(2, hex, 1);
                        swBox1 = rangedParam.First().Value;
                        if (pathNum == 0)
                            val = swBox1.GetBit(13);
                        else
                            val = swBox1.GetBit(6);
                    }
                    string opStopEngaged = val ? "1" : "0";
                    data.Add(path, opStopEngaged);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning block skip: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;

        }

        /// <summary>
        /// Reports the same values as GetOptionalStopsForPaths.
        /// </summary>
        public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return GetOptionalStopsForPaths(p_lstTools, p_lstPaths, p_version);
        }

        /// <summary>
        /// Reads the rapid override once per path; a failure on one path gives only that path the
        /// unknown marker.
        /// </summary>
        public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    string rapidOverrideVal;
                    UInt16 pathNum;
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    try
                    {
                        rapidOverrideVal = wrapper.GetRapidOverRide(pathNum) + "";
                    }
                    catch (Exception ex)
                    {
                        rapidOverrideVal = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning rapid override for path \"" + path + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    data.Add(path, rapidOverrideVal);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning rapid override: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Same as GetOptionalStopsForPaths except that the modal M value must be 0: status
        /// StoppingInAutomaticOperation with value 0 gives "1", anything else gives "0", and a
        /// missing entry gives the unknown marker.
        /// </summary>
        public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                var dictModes = p_lstTools.FirstOrDefault(x => x is Dictionary<string, MazakStatus>) as Dictionary<string, MazakStatus>;
                var dictBlockNums = p_lstTools.FirstOrDefault(x => x is Dictionary<string, int>) as Dictionary<string, int>;
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    string progStopVal;
                    try
                    {
                        if (dictModes[path] == MazakStatus.StoppingInAutomaticOperation && dictBlockNums[path] == 0)
                            progStopVal = "1";
                        else
                            progStopVal = "0";
                    }
                    catch (Exception ex)
                    {
                        progStopVal = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning program stops for path \"" + path + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    data.Add(path, progStopVal);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning program stop: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        /// <summary>
        /// Builds one direction per spindle of each path. The R-register range read once here is
        /// searched as a whole, so every path sees the same values. The first spindle is "CW" if
        /// any value equals 3 or 203 and "CCW" if any equals 4 or 204; the second spindle checks
        /// 303 and 304. Other spindles, and spindles with no match, are "Idle". A path missing from
        /// the spindle dictionary gets an empty list.
        /// </summary>
        public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                var dictSpindles = p_lstTools.FirstOrDefault(x => x is Dictionary<string, List<ISpindleInfo>>) as Dictionary<string, List<ISpindleInfo>>;
                data = new Dictionary<string, List<string>>();
                var ranged = wrapper.GetRangedRRegister(20, 7);
                foreach (string path in p_lstPaths)
                {
                    List<string> dirs = new List<string>();
                    List<ISpindleInfo> spindles = dictSpindles.ContainsKey(path) ? dictSpindles[path] : new List<ISpindleInfo>();
                    if (spindles.Any())
                    {
                        for (int i = 0; i < spindles.Count; i++)
                        {
                            ISpindleInfo spindle = spindles[i];
                            string dir = "Idle";
                            if (i == 0)
                            {
                                if (ranged.ContainsValue(3) || ranged.ContainsValue(203))
                                    dir = "CW";
                                else if (ranged.ContainsValue(4) || ranged.ContainsValue(204))
                                    dir = "CCW";
                            }
                            else if (i == 1)
                            {
                                if (ranged.ContainsValue(303))
                                    dir = "CW";
                                else if (ranged.ContainsValue(304))
                                    dir = "CCW";
                            }
                            dirs.Add(dir);
                        }
                    }
                    data.Add(path, dirs);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, List<string>>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, new List<string>() { Constants.UNKNOWN_VALUE });
                }
                DXLogger.Equipment("Error returning spindle directions: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, List<string>>();
        }

        public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, List<string>>();
        }

        public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, List<string>>();
        }

        public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, List<string>>();
        }

        public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }
        public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns an empty dictionary, so the tool-offset fields are never filled from here.
        /// </summary>
        public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            //No need for it, since we already have it with GetSubscribedDiscreteData
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Reports the current work coordinate system value per path; a failure on one path gives
        /// only that path the unknown marker.
        /// </summary>
        public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> data;
            try
            {
                IMazakWrapper wrapper = p_lstTools.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    string workVal;
                    UInt16 pathNum;
                    if (UInt16.TryParse(path, out pathNum))
                        pathNum = (UInt16)(pathNum - 1);
                    try
                    {
                        workVal = wrapper.GetCurWorkCoordSys(pathNum).Value;
                    }
                    catch (Exception ex)
                    {
                        workVal = Constants.UNKNOWN_VALUE;
                        DXLogger.Equipment("Error returning work offset for path \"" + path + "\": " + ex.Message + ".", m_sParentName,
                            LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    data.Add(path, workVal);
                }
            }
            catch (Exception ex)
            {
                data = new Dictionary<string, string>();
                foreach (string path in p_lstPaths)
                {
                    data.Add(path, Constants.UNKNOWN_VALUE);
                }
                DXLogger.Equipment("Error returning work offset: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        /// <summary>
        /// Returns an empty dictionary for every call; the same holds for the other GetSubscribed
        /// methods below, so those subscription kinds produce no data.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        public Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        public Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        public Dictionary<string, Dictionary<string, string>> GetSubscribedToolOffsetList(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        public Dictionary<string, Dictionary<string, string>> GetSubscribedWorkOffsetList(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        public Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        #endregion

        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// Disconnects only the calling thread's connection and drops its dictionary entry, so the
        /// thread's next GetWrapperForThread opens a new one.
        /// </summary>
        public void CloseWrapper()
        {
            IMazakWrapper wr = null;
            m_dictWrappers.TryRemove(Thread.CurrentThread, out wr);

            if (wr != null)
            {
                CloseNew(wr);
                wr = null;
            }
        }

        /// <summary>
        /// Under the lock, disconnects the wrapper of every thread and empties the dictionary, so
        /// each thread's next GetWrapperForThread call opens a new connection.
        /// </summary>
        public void CloseWrappers()
        {
            lock (m_openWrapperLock)
            {
                foreach (IMazakWrapper wr in m_dictWrappers.Values)
                {
                    CloseNew(wr);
                }
                m_dictWrappers.Clear();
            }
        }

        /// <summary>
        /// Disconnect failures are logged and swallowed, and a null wrapper does nothing. The outer
        /// catch only sees exceptions from the logging call, and CExceptionHandler.HandleException
        /// decides whether those are rethrown.
        /// </summary>
        public void CloseNew(IMazakWrapper p_wrapper)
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
            catch (Exception e)
            {
                if (CExceptionHandler.HandleException(e, m_sParentName, m_sParentGuid))
                    throw;
            }
        }

        /// <summary>
        /// Returns the calling thread's shared wrapper, creating it with the given credentials when
        /// missing. Under the lock it first disconnects and removes the wrappers of threads that
        /// are no longer alive, then probes the wrapper with GetPartsCount(0). When OpenNew throws,
        /// nothing is stored, the lock is released and the CConnectionException reaches the caller.
        /// </summary>
        public IMazakWrapper GetWrapperForThread(string p_sVendorCode = "", string p_sAppName = "", string p_sPwd = "")
        {
            IMazakWrapper wrapper = null;
            lock (m_openWrapperLock)
            {
                // ToList takes a snapshot first, so entries can be removed while the snapshot is
                // walked.
                m_dictWrappers.Where(x => !x.Key.IsAlive).ToList().ForEach(x =>
                {
                    IMazakWrapper wr;
                    if (m_dictWrappers.TryRemove(x.Key, out wr))
                        CloseNew(wr);
                });
                if (!m_dictWrappers.ContainsKey(Thread.CurrentThread))
                    m_dictWrappers[Thread.CurrentThread] = OpenNew(p_sVendorCode, p_sAppName, p_sPwd);
                wrapper = m_dictWrappers[Thread.CurrentThread];
                if (wrapper != null)
                {
                    try
                    {
                        // The result is not used; the call only tests whether the connection still
                        // answers.
                        wrapper.GetPartsCount(0);
                    }
                    catch (Exception ex)
                    {
                        // Only a connection exception, or a message starting with "ERROR -
                        // Allocation", counts as a dead link. Any other probe failure is ignored
                        // and the wrapper is still returned. In the dead-link case the wrapper is
                        // disconnected and dropped from the dictionary, so the thread's next call
                        // opens a new one, and null is returned, so the caller's next wrapper call
                        // throws and falls into its own fallback handling.
                        if (ex is CConnectionException || ex.Message.StartsWith("ERROR - Allocation"))
                        {
                            m_dictWrappers.TryRemove(Thread.CurrentThread, out _);
                            CloseNew(wrapper);
                            wrapper = null;
                        }
                    }
                }
            }
            return wrapper;
        }

        /// <summary>
        /// Creates and connects a new wrapper. The credentialed connect is used only when vendor
        /// code, app name and password are all non-empty; otherwise the plain connect is used.
        /// After a successful connect, SetupDCI runs and then the broker reads MACHINE_TYPE through
        /// the new wrapper. When ConnectEthernet returns false the wrapper is still returned, but
        /// without those two setup steps.
        /// </summary>
        public IMazakWrapper OpenNew(string p_sVendorCode = "", string p_sAppName = "", string p_sPwd = "")
        {
            MazakWrapper newWrapper = null;
            try
            {
                newWrapper = new MazakWrapper(m_sParentName);
                bool ok = false;
                if (!string.IsNullOrEmpty(p_sVendorCode) &&
                    !string.IsNullOrEmpty(p_sAppName) &&
                    !string.IsNullOrEmpty(p_sPwd))
                {
                    ok = newWrapper.ConnectEthernet(m_sHost, m_ushPort, (UInt16)m_iConnectionTimeout,
                        p_sVendorCode, p_sAppName, p_sPwd);
                }
                else
                {
                    ok = newWrapper.ConnectEthernet(m_sHost, m_ushPort, (UInt16)m_iConnectionTimeout);
                }
                if (ok)
                {
                    newWrapper.SetupDCI();
                    CVPLCVariable variable = new CVPLCVariable() { VariableName = MazakVariable.MACHINE_TYPE.ToString() };
                    m_broker.GetValue(MazakVariable.MACHINE_TYPE, variable, variable.Parameters, newWrapper);
                }
                return newWrapper;
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a CConnectionException after the shared handler has
                // seen it. This is what lets DCIMessageErrorHandler.CheckForConnectionError in the
                // callers turn an open failure into an error message rather than into "unknown"
                // placeholders. A connection made before the failure is disconnected first, since
                // the caller never gets the wrapper to close.
                CloseNew(newWrapper);
                CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
                throw new CConnectionException("Could not connect to DCI socket: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one PositionsPath per selected path, each axis carrying two entries named
        /// "Absolute" and "Machine" with their own units, or an empty unit for NONE. Paths come
        /// from the wrapper's list narrowed by p_lstPaths, keeping the wrapper's order. A failure
        /// on one axis logs it and leaves that axis out of its path's list. Any other failure
        /// returns a single path named with the unknown marker.
        /// </summary>
        private List<PositionsPath> getAxisPositions(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            List<PositionsPath> paths = new List<PositionsPath>();
            AxisPositionsFactory apF = new AxisPositionsFactory(p_version);
            PositionDataFactory posdF = new PositionDataFactory(p_version);
            PositionsPathFactory ppF = new PositionsPathFactory(p_version);
            var emptyData = posdF.Create();
            emptyData.Name = Constants.UNKNOWN_VALUE;
            emptyData.Unit = Constants.UNKNOWN_VALUE;
            emptyData.Value = Constants.UNKNOWN_VALUE;
            AxisPositions emptyPos = apF.Create(Constants.UNKNOWN_VALUE, new List<PositionData>() { emptyData }, "", "");
            List<AxisPositions> positions = new List<AxisPositions>() { emptyPos };
            IMazakWrapper wrapper = null;
            try
            {
                // Uses a wrapper from the tool list when one is given; otherwise it falls back to
                // the calling thread's shared wrapper with the on-demand credentials.
                wrapper = p_lstTools?.FirstOrDefault(x => x is IMazakWrapper) as IMazakWrapper;
                if (wrapper == null)
                    wrapper = GetWrapperForThread(MazakWrapper.MAZAK_VENDOR_CODE,
                        MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_NAME,
                        MazakWrapper.MAZAK_APP_DXIQ_ONDEMAND_PWD);
                var paths1 = GetPathNames(new List<object>() { null, wrapper });
                if (p_lstPaths != null && p_lstPaths.Any())
                {
                    paths1 = paths1.Intersect(p_lstPaths).ToList();
                }
                // An empty intersection yields an empty result without reading any axis data.
                if (paths1 != null && paths1.Any())
                {

                    List<IAxisPathInfo> axisPathInfo;
                    var axisPositions = wrapper.GetAxisInfo(out axisPathInfo);

                    foreach (string path in paths1)
                    {
                        List<AxisPositions> listAxis = new List<AxisPositions>();

                        foreach (IAxisPositions axPos in axisPositions.Where(x => x.Path == path))
                        {
                            AxisPositions axisPosition;
                            try
                            {
                                axisPosition = apF.Create();
                                axisPosition.Axis = axPos.Name;
                                var absUnit = axPos.AbsolutePosition.Unit == MazakPositionUnit.NONE ? string.Empty : axPos.AbsolutePosition.Unit.ToString();
                                var machUnit = axPos.MachinePosition.Unit == MazakPositionUnit.NONE ? string.Empty : axPos.MachinePosition.Unit.ToString();
                                axisPosition.PositionsData = new List<PositionData>()
                                {
                                    posdF.Create("Absolute", axPos.AbsolutePosition.Data + "", absUnit ),
                                    posdF.Create("Machine", axPos.MachinePosition.Data + "", machUnit)
                                };
                                listAxis.Add(axisPosition);
                            }
                            catch (Exception ex)
                            {
                                axisPosition = emptyPos;
                                DXLogger.Equipment("Error returning axis positions for axis \"" + axPos.Name + "\" for path \"" + path + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            }
                        }

                        // Every selected path gets an entry, even one with no axes, in which case
                        // its axis list is empty.
                        paths.Add(ppF.Create(listAxis, path));
                    }
                }
            }
            catch (Exception ex)
            {
                paths.Add(ppF.Create(positions.ToList(), Constants.UNKNOWN_VALUE));
                DXLogger.Equipment("Error returning axis positions: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return paths;
        }

        /// <summary>
        /// Builds the fallback DiscreteData used when a poll fails. Each field gets a placeholder
        /// only when its item is in the subscription and stays null otherwise. Lists get
        /// one-element placeholders, spindle lists use EmptyList, and the ToolOffsets item drives
        /// both the diameter and the length field. Version-specific fields such as BlockNumber and
        /// OptionalStopState are left as the factory created them.
        /// </summary>
        private DiscreteData getEmptyDiscrete(DCIClientMachineSubscription p_subscription, string p_version)
        {
            DiscreteDataFactory ddF = new DiscreteDataFactory(p_version);
            DiscreteData dis = ddF.Create();
            dis.ActiveAlarms =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ActiveAlarms) ?
                EmptyActiveAlarms(p_version) : null;
            dis.AxisFeedRates =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedRates) ?
                EmptyAxisFeedrates(p_version) : null;
            dis.AxisFeedType =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedType) ?
                Constants.UNKNOWN_VALUE : null;
            dis.AxisPositions =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisPositions) ?
                EmptyAxisPositions(p_version) : null;
            dis.BlockSkip =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.BlockSkip) ?
                Constants.UNKNOWN_VALUE : null;
            dis.ControllerMode =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ControllerMode) ?
                Constants.UNKNOWN_VALUE : null;
            dis.CoolantOnOff =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CoolantOnOff) ?
                Constants.UNKNOWN_VALUE : null;
            dis.CycleStatus =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CycleStatus) ?
                Constants.UNKNOWN_VALUE : null;
            dis.DryRun =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.DryRun) ?
                Constants.UNKNOWN_VALUE : null;
            dis.EstopState =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.EstopState) ?
                Constants.UNKNOWN_VALUE : null;
            dis.FeedRateOverride =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.FeedRateOverrides) ?
                Constants.UNKNOWN_VALUE : null;
            dis.Line =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.Line) ?
                Constants.UNKNOWN_VALUE : null;
            dis.LineNumber =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.LineNumber) ?
                Constants.UNKNOWN_VALUE : null;
            dis.MainProgram =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.MainProgram) ?
                Constants.UNKNOWN_VALUE : null;
            dis.OptionalStop =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.OptionalStop) ?
                Constants.UNKNOWN_VALUE : null;
            dis.PathFeedRate =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.PathFeedRates) ?
                Constants.UNKNOWN_VALUE : null;
            dis.ProgramName =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramName) ?
                Constants.UNKNOWN_VALUE : null;
            dis.ProgramStop =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramStop) ?
                Constants.UNKNOWN_VALUE : null;
            dis.RapidOverride =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RapidOverride) ?
                Constants.UNKNOWN_VALUE : null;
            dis.RunningState =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RunningState) ?
                Constants.UNKNOWN_VALUE : null;
            dis.SingleBlock =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SingleBlock) ?
                Constants.UNKNOWN_VALUE : null;
            dis.SpindleDirections =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleDirections) ?
                EmptyList : null;
            dis.SpindleLoads =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleLoads) ?
                EmptyList : null;
            dis.SpindleOverrides =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleOverrides) ?
                EmptyList : null;
            dis.SpindleSpeeds =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleSpeeds) ?
                EmptyList : null;
            dis.SubProgram =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SubProgram) ?
                Constants.UNKNOWN_VALUE : null;
            dis.ToolDiameterOffset =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ?
                Constants.UNKNOWN_VALUE : null;
            dis.ToolId =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolId) ?
                Constants.UNKNOWN_VALUE : null;
            dis.ToolLengthOffset =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ?
                Constants.UNKNOWN_VALUE : null;
            dis.WorkOffset =
                p_subscription.StreamedDataSubscriptions != null &&
                p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.WorkOffsets) ?
                Constants.UNKNOWN_VALUE : null;
            return dis;
        }

        /// <summary>
        /// Maps each given name to the unknown marker; a null or empty input gives an empty
        /// dictionary, and a name given twice makes Add throw.
        /// </summary>
        private Dictionary<string, string> getEmptyVars(IEnumerable<string> p_vars)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            if (p_vars != null && p_vars.Count() > 0)
            {
                foreach (string var in p_vars)
                {
                    data.Add(var, Constants.UNKNOWN_VALUE);
                }
            }
            return data;
        }

        #endregion

        #endregion
    }
}
