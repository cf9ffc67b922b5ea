/*
 * Answers DCI protocol requests and streamed-data subscriptions for a machine by reading values
 * through an OPC UA broker and packing them into version-specific protocol messages. Open runs
 * under a shared lock: it loads the connection settings, saves them when loading succeeds, and
 * opens the broker. Close undoes this unless asked to keep the link. Each Process method builds
 * its reply from factories chosen by the protocol version and fills one entry per requested path.
 * On failure it either inserts placeholder values or swaps the whole reply for a connection-error
 * message. Paths are channel numbers counted by the broker, and the subscription getters return
 * dictionaries keyed by those path names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.OPC;
using Elleza.IXRORIO.Service.OPC.UA.Siemens;
using System.Net;
using Elleza.IXRORIO.Service.OPC.UA;
using Constants = Elleza.IXRORIO.Service.DXCommon.Constants;
using DCIMessageErrorHandler = Elleza.IXRORIO.Service.DXCommon.DCI.Communication.DCIMessageErrorHandler;
using OPCUASettingsHelper = Elleza.IXRORIO.Service.DXService.Communication.OPC.OPCUASettingsHelper;
using ErrorHelper = Elleza.IXRORIO.Service.DXService.Communication.OPC.ErrorHelper;
using CExceptionHandler = Elleza.DX.Common.ExceptionHandling.CExceptionHandler;
using Path = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Path1_1 = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using DiscreteData = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DiscreteData;
using DiscreteData1_2 = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData;
using DiscreteData1_3 = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData;
using WorkOffsetsRequest = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.WorkOffsetsRequest;
using WorkOffsetsRequest1_3 = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.WorkOffsetsRequest;
using ToolOffsetsRequest = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ToolOffsetsRequest;
using ToolOffsetsRequest1_3 = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.ToolOffsetsRequest;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using KeyEventListRequest = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest;
using PlaybackBuffered = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered;
using PlaybackStopRequest = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using VariableRequest = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest;
using VariableResponse = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableResponse;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.SiemensOPCUA.Strategies
{
    public partial class SiemensOPCUADCIStrategy : IDCIMessageProcess
    {
        /// <summary>
        /// Settings entries whose keys act as the enabled set. A request is handled, and a streamed
        /// subscription item is served, only when its category or item description equals one of
        /// these keys.
        /// </summary>
        private IEnumerable<CStringDictionaryWDC> m_maps;
        /// <summary>
        /// Raw connection settings. Open converts them with OPCUASettingsHelper.ToOPCUASettings
        /// before loading the broker connection, so this is the only source of connection details
        /// for the strategy.
        /// </summary>
        private IEnumerable<CStringDictionaryWDC> m_connectionItems;
        /// <summary>
        /// Equipment name used as the log target for the DXLogger.Equipment calls. It is also
        /// handed to the certificate helper and to the settings saved after a successful load.
        /// </summary>
        private string m_sParentName;
        /// <summary>
        /// Identifier passed with most log calls, to the certificate helper and to the exception
        /// handler in Close, alongside m_sParentName.
        /// </summary>
        private string m_sParentGuid;
        private int m_iTimeoutMilliseconds;
        private int m_iConnectionTimeout;
        /// <summary>
        /// Source of every machine value read here. Only the constructor and Close check it for
        /// null; GetPathNames, Open and the read methods dereference it directly, so they need a
        /// broker to have been supplied.
        /// </summary>
        private IOPCUASiemensBroker m_broker;
        /// <summary>
        /// Instance-private lock taken by Open and Close, so a connect and a disconnect on the same
        /// strategy cannot interleave. The read methods use m_broker without taking it.
        /// </summary>
        private object m_lock;
        /// <summary>
        /// Set to true when the Open sequence throws; nothing in this file sets it back to false.
        /// </summary>
        protected bool m_bConnectionFail;
        /// <summary>
        /// Backing field for ConnectionState. Open moves it to Opened, or to Closed when connecting
        /// fails. Close moves it to Closed unless the caller asks to keep the connection.
        /// </summary>
        protected VPLCCommunicationState m_enumConnectionState;
        protected bool m_firstOpen = true;
        /// <summary>
        /// Created in the constructor and used only by onInvalidCertificate, which hands it
        /// certificates the broker reports as invalid.
        /// </summary>
        private Helpers.CertificateHelper m_oCertificateHelper;
        private readonly string MANAGER_PREFIX = "Siemens OPC UA DCI:";

        /// <summary>
        /// The public setter lets callers change the state directly. Setting Opened makes Open skip
        /// the broker entirely, and setting Closed makes Close skip closing the broker; only the
        /// finally block in Close still runs.
        /// </summary>
        public VPLCCommunicationState ConnectionState { get { return m_enumConnectionState; } set { m_enumConnectionState = value; } }

        public IOPCUASiemensBroker Broker { get { return m_broker; } }

        /// <summary>
        /// Placeholder used by getEmptyDiscrete: a one-item list whose alarm fields both hold
        /// Constants.UNKNOWN_VALUE. A subscriber then gets an explicit unknown value instead of
        /// null after a failed read.
        /// </summary>
        protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
        {
            return new List<Alarm>() { new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE) };
        }

        /// <summary>
        /// Same pattern for feed rates: a one-item list holding a single AxisFeedrate whose axis
        /// and feed rate are both unknown.
        /// </summary>
        protected IEnumerable<AxisFeedrate> EmptyAxisFeedrates(string p_version)
        {
            AxisFeedrate axisFeedrate = new AxisFeedrateFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
            return new List<AxisFeedrate>() { axisFeedrate };
        }

        /// <summary>
        /// One AxisPositions entry whose axis name, and the name, unit and value of its single
        /// position, are all Constants.UNKNOWN_VALUE. The position object is created directly
        /// rather than through PositionDataFactory.
        /// </summary>
        protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
        {
            AxisPositions axisPositions = new AxisPositionsFactory(p_version).Create();
            axisPositions.Axis = Constants.UNKNOWN_VALUE;
            axisPositions.PositionsData = new List<PositionData>() { new PositionData() { Name = Constants.UNKNOWN_VALUE, Unit = Constants.UNKNOWN_VALUE, Value = Constants.UNKNOWN_VALUE } };
            return new List<AxisPositions>() { axisPositions };
        }

        /// <summary>
        /// A new single-item list is built on every read, so a caller that changes the returned
        /// list does not affect the next caller. getEmptyDiscrete uses it for the four spindle
        /// fields.
        /// </summary>
        public static IEnumerable<string> EmptyList { get { return new List<string>() { Constants.UNKNOWN_VALUE }; } }

        // Methods
        public SiemensOPCUADCIStrategy(IEnumerable<CStringDictionaryWDC> p_maps,
                                       IEnumerable<CStringDictionaryWDC> p_connectionItems,
                                       string p_sParentName,
                                       string p_sParentGuid,
                                       int p_iTimeoutMilliseconds,
                                       int iConnectionTimeout,
                                       IOPCUASiemensBroker p_broker)
        {
            // Stores the collaborators without validating them. Only the broker is null-checked,
            // and the certificate handler is attached only when a broker is supplied.
            this.m_maps = p_maps;
            this.m_connectionItems = p_connectionItems;
            this.m_sParentName = p_sParentName;
            this.m_sParentGuid = p_sParentGuid;
            this.m_iTimeoutMilliseconds = p_iTimeoutMilliseconds;
            this.m_iConnectionTimeout = iConnectionTimeout;
            this.m_broker = p_broker;
            this.m_lock = new object();
            if (m_broker != null)
            {
                // When the broker raises InvalidCertificate, onInvalidCertificate passes the
                // event's certificate to the certificate helper. Close detaches this handler
                // again, and the constructor is the only place that attaches it.
                m_broker.InvalidCertificate += onInvalidCertificate;
            }
            // The helper receives the equipment name, the identifier and MANAGER_PREFIX. It is
            // created here, at construction, so it is in place for any later invalid-certificate
            // event.
            m_oCertificateHelper = new Helpers.CertificateHelper(p_sParentName, p_sParentGuid, MANAGER_PREFIX);
        }

        /// <summary>
        /// Both conditions must hold: the request must be one of the listed types, and its category
        /// description must appear as a key in m_maps. Example: a PositionsRequest is refused when
        /// no map key equals its category description, even though ProcessPositions exists. Because
        /// `is` is used, subclasses of the listed types also pass the type test.
        /// </summary>
        public bool HandlesRequest(ADCIMessage p_request)
        {
            return ((p_request is CNCProgramRequest
                  || p_request is CNCProgramNumberRequest
                  || p_request is ParameterFileRequest
                  || p_request is ParameterRequest
                  || p_request is PositionsRequest
                  || p_request is SystemInfoRequest
                  || p_request is SystemVariableRequest
                  || p_request is ToolOffsetsRequest
                  || p_request is VariableRequest
                  || p_request is WorkOffsetsRequest) && this.m_maps.Any(x => x.Key.Equals(p_request.MsgCategory.GetDescription())));
        }

        /// <summary>
        /// Paths are channel numbers as decimal strings, starting at 1. Example: ChannelCount 3
        /// gives "1", "2", "3". A count of zero or less gives an empty list, and then every
        /// getRequestedPaths call returns nothing, so no path is processed. The parameter is not
        /// read.
        /// </summary>
        public List<string> GetPathNames(List<object> p_params)
        {
            List<string> paths = new List<string>();
            Int16 channelCount = m_broker.ChannelCount;
            if (channelCount > 0)
            {
                for (int i = 1; i <= channelCount; i++)
                {
                    paths.Add(i.ToString());
                }
            }
            return paths;
        }

        public void Open()
        {
            // Serializes the whole connect sequence with Close; a second caller waits here until
            // the first finishes connecting or fails.
            lock (m_lock)
            {
                try
                {
                    // When ConnectionState is already Opened the body is skipped, so repeated
                    // calls, such as the one made for each subscription poll, cost only the lock.
                    if (this.ConnectionState != VPLCCommunicationState.Opened)
                    {
                        // Points the OPC UA library's trace output at a file under the process's
                        // working directory, on each connect attempt.
                        Opc.Ua.Utils.SetTraceLog(".\\logs\\OPCTraceLogging.log", false);
                        // A broker that already reports a connection is reused as it is; only the
                        // state flag below changes.
                        if (!m_broker.IsConnected)
                        {
                            // The broker is closed before settings are loaded and Open is called
                            // again, so the connect starts from a closed broker.
                            m_broker.Close();
                            bool success;
                            // Converts the configured items into OPC UA settings and loads them
                            // against the broker. The success flag and the certificate come back
                            // through out parameters.
                            var dict = OPCUASettingsHelper.LoadOPCConnectionSettings(OPCUASettingsHelper.ToOPCUASettings(m_connectionItems), m_broker, out success, out System.Security.Cryptography.X509Certificates.X509Certificate2 certificate);
                            // Settings are saved only after a successful load, and twice. The
                            // first save goes under the DCI provider with the
                            // communication-protocol setting name. The second goes under the OPC
                            // UA provider with the security-type setting name and this strategy's
                            // source name.
                            if (success)
                            {
                                OPCUASettingsHelper.SaveOPCUASettings(dict, certificate, VPLCCommunicationProvider.DCI, EquipmentCommunicationSettingNames.CommProtocol, null, m_sParentName);
                                OPCUASettingsHelper.SaveOPCUASettings(dict, certificate, VPLCCommunicationProvider.SiemensOPCUA, EquipmentCommunicationSettingNames.OPCUASecurityType, DCISources.SiemensOPCUADCI.ToString(), m_sParentName);
                            }
                            // Called even when loading failed. The success flag is handed to the
                            // broker along with whatever dictionary loading produced.
                            m_broker.Open(dict, success);
                        }
                        // Reached only when nothing above threw, whether the broker was newly
                        // opened or was already connected.
                        this.ConnectionState = VPLCCommunicationState.Opened;
                    }
                }
                catch (Exception exception)
                {
                    // A failure leaves the strategy Closed, so the next Open call repeats the full
                    // connect sequence. Exceptions do not leave this method; callers see the
                    // failure only through ConnectionState and m_bConnectionFail.
                    m_bConnectionFail = true;
                    this.ConnectionState = VPLCCommunicationState.Closed;
                    exception.GetType().ToString();
                    // ErrorHelper may supply a readable message for the exception. When it returns
                    // null or empty, the whole exception is logged instead.
                    string localizedText = ErrorHelper.GetMessageForException(exception);
                    if (!string.IsNullOrEmpty(localizedText))
                    {
                        DXLogger.Equipment(localizedText, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    else
                    {
                        DXLogger.Equipment(exception, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                }
            }
        }

        /// <summary>
        /// With p_bKeepOpen true nothing changes: the broker stays open and ConnectionState keeps
        /// its value. Otherwise the broker is closed unless the state is already Closed, and the
        /// state ends Closed even when closing threw.
        /// </summary>
        public void Close(bool p_bKeepOpen = false)
        {
            lock (m_lock)
            {
                try
                {
                    if (this.ConnectionState != VPLCCommunicationState.Closed && !p_bKeepOpen)
                    {
                        if (m_broker != null)
                        {
                            // Detached before closing, so certificate events raised from here on
                            // no longer reach this instance.
                            m_broker.InvalidCertificate -= onInvalidCertificate;
                            m_broker.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    // HandleException decides whether the error goes back to the caller. When it
                    // returns true the exception is rethrown, and the finally block still sets the
                    // state to Closed first.
                    if (CExceptionHandler.HandleException(e, m_sParentName, m_sParentGuid))
                    {
                        throw;
                    }
                }
                finally
                {
                    // The state is cleared even when the close above threw, but only when the
                    // caller did not ask to keep the connection.
                    if (!p_bKeepOpen)
                    {
                        this.ConnectionState = VPLCCommunicationState.Closed;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the request object itself as the reply, without touching the broker.
        /// ProcessAuthenticate, the subscription stop and update handlers, ProcessError,
        /// ProcessKeyEventList, ProcessPing, the playback handlers, ProcessPollRate,
        /// ProcessProtocolVersions, ProcessResult and ProcessSupportedMachines follow the same
        /// pattern.
        /// </summary>
        public ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Builds the reply first with an empty path list attached, then adds one CNCProgramPath
        /// per requested path holding the program identifier and the program text as UTF-8 bytes.
        /// associatedId is the request viewed through the v1.1 properties interface; for a request
        /// that does not implement it, the associated id and client id given to the factory are
        /// both null.
        /// </summary>
        public ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
        {
            var associatedId = p_request as IDCIMessageProperties;

            List<Path.CNCProgramPath> paths = new List<Path.CNCProgramPath>();
            ADCIMessage response = new CNCProgramResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            (response as CNCProgramResponse).Paths = paths;
            // OriginMessageId ties the reply to the request's MessageId, and RemoteEndpoint copies
            // the request's endpoint onto the reply. The other Process methods that build a reply
            // repeat this step.
            response.OriginMessageId = p_request.MessageId;
            (response as CNCProgramResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            CNCProgramPathFactory cncProgramPathFactory = new CNCProgramPathFactory(p_version);

            try
            {
                // The paths the request named that the broker also reports as channels, or every
                // channel when the request named none. Unknown names are dropped here rather than
                // producing an error entry.
                var requestedPaths = getRequestedPaths(p_request.Paths);
                DXLogger.Equipment($"ProcessCncProgram: path count = {requestedPaths?.Count ?? 0}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                foreach (string path in requestedPaths)
                {
                    DXLogger.Equipment($"ProcessCncProgram: Attempting to get CNC program for path \"{path}\"...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    // When the request gives no program identifier, the identifier written into
                    // the reply falls back to the path's main program name from the broker.
                    string sPID = p_request.ProgramIdentifier;
                    if (string.IsNullOrEmpty(sPID))
                    {
                        sPID = m_broker.GetMainProgram(path);
                    }

                    // Broker-side error messages come back through the out list and are only
                    // logged; they do not stop the path from being added.
                    string programContent = m_broker.GetProgram(path, p_request.ProgramIdentifier, out List<string> lstErrorMsgs);
                    if (lstErrorMsgs != null && lstErrorMsgs.Count > 0)
                    {
                        lstErrorMsgs.ForEach(x => DXLogger.Equipment(x, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid));
                    }
                    // Encoding.GetBytes throws ArgumentNullException on a null string. A null
                    // program text therefore sends control to the catch below instead of adding an
                    // entry for this path.
                    paths.Add(cncProgramPathFactory.Create(path, sPID, Encoding.UTF8.GetBytes(programContent)));
                }
            }
            catch (Exception x)
            {
                // When CheckForConnectionError returns null, the reply keeps any paths already
                // added and gains one entry for each path named in the request, with null content.
                // A request that named no paths gains nothing. A non-null result replaces the
                // whole reply with that message.
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    foreach (string path in p_request?.Paths ?? Enumerable.Empty<string>())
                    {
                        paths.Add(cncProgramPathFactory.Create(path, p_request.ProgramIdentifier, null));
                    }
                }
                else
                {
                    response = errMsg;
                }
                DXLogger.Equipment("Error returning CNC program: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return response;
        }

        /// <summary>
        /// Same flow as ProcessCncProgram, but only the main program name is read for each path. On
        /// a non-connection failure, entries named after the request's paths are added with an
        /// empty identifier and null content.
        /// </summary>
        public ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
        {
            var associatedId = p_request as IDCIMessageProperties;

            List<Path.CNCProgramPath> paths = new List<Path.CNCProgramPath>();
            ADCIMessage response = new CNCProgramNumberResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            (response as CNCProgramNumberResponse).Paths = paths;
            response.OriginMessageId = p_request.MessageId;
            (response as CNCProgramNumberResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            CNCProgramPathFactory cncProgramPathFactory = new CNCProgramPathFactory(p_version);

            try
            {
                var requestedPaths = getRequestedPaths(p_request.Paths);
                DXLogger.Equipment($"ProcessCncProgramNumber: path count = {requestedPaths?.Count ?? 0}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                foreach (string path in requestedPaths)
                {
                    DXLogger.Equipment($"ProcessCncProgram: Attempting to get CNC program number for path \"{path}\"...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    // Unlike ProcessCncProgram, a ProgramIdentifier in the request is not
                    // consulted; the main program name is read for every path.
                    string sPID = m_broker.GetMainProgram(path);
                    // Encoding.UTF8.GetBytes("") yields a zero-length array, not null. A
                    // successful entry can therefore be told apart from the null content used in
                    // the failure branch.
                    paths.Add(cncProgramPathFactory.Create(path, sPID, Encoding.UTF8.GetBytes("")));
                }
            }
            catch (Exception x)
            {
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    foreach (string path in p_request?.Paths ?? Enumerable.Empty<string>())
                    {
                        paths.Add(cncProgramPathFactory.Create(path, "", null));
                    }
                }
                else
                {
                    response = errMsg;
                }
                DXLogger.Equipment("Error returning CNC program number: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return response;
        }

        public ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessKeyEventList(KeyEventListRequest p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
        {
            // Parameter files are refused outright. The reply is an Error message built from
            // DCIShared.REQUEST_NOT_SUPPORTED formatted with the request's Type, and the broker is
            // not touched.
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Each parameter name is read as a zero-based index into the broker's parameter list for
        /// the path. Example: with broker list ["10", "20", "30"], the names "1", "7" and "x" give
        /// "20", "" and "". Out-of-range and non-numeric names fall back to an empty string rather
        /// than unknown.
        /// </summary>
        public ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
        {
            List<Path.ParameterResponsePath> lstPaths = new List<Path.ParameterResponsePath>();
            ParameterResponseFactory baresp = new ParameterResponseFactory(p_version);
            ParameterResponsePathFactory bdrpathf = new ParameterResponsePathFactory(p_version);
            var associatedId = p_request as IDCIMessageProperties;
            // The factory receives the request's own Paths, while lstPaths is filled only from the
            // channel-filtered list below.
            ADCIMessage resp = baresp.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            (resp as ParameterResponse).Paths = lstPaths;
            (resp as ParameterResponse).OriginMessageId = p_request.MessageId;
            (resp as ParameterResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            try
            {
                foreach (string sPath in getRequestedPaths(p_request.Paths))
                {
                    // Fetched once per path; each requested parameter is then looked up by its
                    // position in this sequence.
                    IEnumerable<string> lstParams = m_broker.GetParameters(sPath);

                    Dictionary<string, string> values = new Dictionary<string, string>();
                    foreach (Parameter param in p_request.Parameters)
                    {
                        string paramValue = string.Empty;
                        try
                        {
                            if (int.TryParse(param.Name, out int iParamIndex) && iParamIndex >= 0 && iParamIndex < lstParams.Count())
                            {
                                paramValue = lstParams.ElementAt(iParamIndex);
                            }
                        }
                        catch (Exception x)
                        {
                            paramValue = Constants.UNKNOWN_VALUE;
                            DXLogger.Equipment("Error returning parameter \"" + param.Name + "\" value for path \"" + sPath + "\": " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            // Connection failures are rethrown so the outer catch can turn the
                            // whole reply into an error message. Other failures only mark this one
                            // parameter as unknown and the loop goes on.
                            if (DCIMessageErrorHandler.IsConnectionError(x))
                            {
                                throw x;
                            }
                        }
                        values.Add(param.Name, paramValue);
                    }
                    lstPaths.Add(bdrpathf.Create(sPath, values));
                }
            }
            catch (Exception x)
            {
                // In the non-connection case the paths already built stay. One extra path named
                // Constants.UNKNOWN_VALUE is appended with every requested parameter set to
                // unknown.
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    foreach (Parameter param in p_request.Parameters)
                    {
                        values.Add(param.Name, Constants.UNKNOWN_VALUE);
                    }
                    lstPaths.Add(bdrpathf.Create(Constants.UNKNOWN_VALUE, values));
                }
                else
                {
                    resp = errMsg;
                }
                DXLogger.Equipment("Error returning parameters: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return resp;
        }

        public ADCIMessage ProcessPing(Ping p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
        {
            return p_request;
        }
        public ADCIMessage ProcessPlaybackBuffered(PlaybackBuffered p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlaybackStop(PlaybackStopRequest p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Hands the per-path work to getAxisPositions. On a non-connection failure the reply
        /// carries a single placeholder path whose one axis has one position with name, unit and
        /// value all unknown.
        /// </summary>
        public ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
        {
            List<Path.PositionsPath> lstPaths = new List<Path.PositionsPath>();
            AxisPositionsFactory axf = new AxisPositionsFactory(p_version);
            PositionDataFactory pdataf = new PositionDataFactory(p_version);
            PositionsPathFactory posPathFactory = new PositionsPathFactory(p_version);
            PositionsResponseFactory posRespFactory = new PositionsResponseFactory(p_version);

            var associatedId = p_request as IDCIMessageProperties;

            ADCIMessage resp = posRespFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            PositionsResponse posResp = resp as PositionsResponse;
            posResp.OriginMessageId = p_request.MessageId;
            posResp.RemoteEndpoint = p_request.RemoteEndpoint;
            try
            {
                // The request's paths are copied to a list. A null Paths gives null, which
                // getRequestedPaths treats the same as naming every channel.
                lstPaths = getAxisPositions(null, p_request?.Paths?.ToList(), p_version);
            }
            catch (Exception x)
            {
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    AxisPositions axisPositions = axf.Create();
                    axisPositions.Axis = Constants.UNKNOWN_VALUE;
                    PositionData pos = pdataf.Create();
                    pos.Name = Constants.UNKNOWN_VALUE;
                    pos.Unit = Constants.UNKNOWN_VALUE;
                    pos.Value = Constants.UNKNOWN_VALUE;
                    axisPositions.PositionsData = new List<PositionData>() { pos };
                    List<AxisPositions> lstAxisPositions = new List<AxisPositions>() { axisPositions };

                    Path.PositionsPath posPath = posPathFactory.Create(lstAxisPositions, Constants.UNKNOWN_VALUE);
                    lstPaths = new List<Path.PositionsPath>() { posPath };
                }
                else
                {
                    resp = errMsg;
                }
                DXLogger.Equipment("Error returning axis positions: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            // Set on the original reply object after the try, so it runs in both outcomes. When
            // resp was replaced by an error message, this assignment does not change what is
            // returned.
            posResp.Paths = lstPaths;

            return resp;
        }

        public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessResult(Result p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Reports one PathInfo per channel from GetPathNames, with that channel's spindle count
        /// and geometry axis names. The machine type, model and vendor strings passed to the
        /// factory are fixed literals, not values read from the broker.
        /// </summary>
        public ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
        {
            List<Path.PathInfo> lstPaths = new List<Path.PathInfo>();
            PathInfoFactory pifa = new PathInfoFactory(p_version);
            SystemInfoResponseFactory bsirespfa = new SystemInfoResponseFactory(p_version);
            ADCIMessage resp = null;
            SystemInfoResponse sysInfoResp = null;
            try
            {
                resp = bsirespfa.Create(p_request.MachineID, p_request.MachineName, "CNC", "840d", "Siemens");
                sysInfoResp = resp as SystemInfoResponse;
                sysInfoResp.OriginMessageId = p_request.MessageId;
                sysInfoResp.RemoteEndpoint = p_request.RemoteEndpoint;
                sysInfoResp.PathInfo = lstPaths;

                // The channel list comes from the broker count, not from the request.
                foreach (string path in GetPathNames(null))
                {
                    short iSpindleCount = 0;
                    List<string> lstGeoAxes;
                    try
                    {
                        // The spindle count is read before the axes. If only the axis read fails,
                        // the path still reports the real spindle count together with an unknown
                        // axis.
                        iSpindleCount = m_broker.GetSpindleCount(path);

                        lstGeoAxes = m_broker.GetGeoAxes(path).Values.ToList();
                        // An empty axis map becomes a single unknown entry, so each reported path
                        // lists at least one axis.
                        if (lstGeoAxes.Count == 0)
                        {
                            lstGeoAxes = new List<string>() { Constants.UNKNOWN_VALUE };
                        }
                    }
                    catch (Exception x)
                    {
                        lstGeoAxes = new List<string>() { Constants.UNKNOWN_VALUE };
                        DXLogger.Equipment("Error returning system info for path \"" + path + "\": " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        if (DCIMessageErrorHandler.IsConnectionError(x))
                        {
                            throw x;
                        }
                    }
                    // Added after both the success and the non-connection failure branches, so
                    // every channel gets an entry unless a connection error ends the loop.
                    lstPaths.Add(pifa.Create(path, iSpindleCount, lstGeoAxes));
                }
            }
            catch (Exception x)
            {
                // In the non-connection case a placeholder path with zero spindles and one unknown
                // axis is appended after any real paths. MachineType and Model are overwritten
                // with unknown, and the vendor passed to the factory stays.
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    lstPaths.Add(pifa.Create(Constants.UNKNOWN_VALUE, 0, new List<string>() { Constants.UNKNOWN_VALUE }));
                    (resp as SystemInfoResponse).MachineType = Constants.UNKNOWN_VALUE;
                    (resp as SystemInfoResponse).Model = Constants.UNKNOWN_VALUE;
                }
                else
                {
                    resp = errMsg;
                }
                DXLogger.Equipment("Error returning system info: " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return resp;
        }

        /// <summary>
        /// Each requested path gets the broker's name-to-value map for the requested variable
        /// names, stored as returned, with no per-variable fallback. A failure on any path goes to
        /// the catch, which keeps the finished paths and appends one unknown path holding every
        /// requested variable as unknown.
        /// </summary>
        public ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
        {
            List<Path.SystemVariablePath> lstPaths = new List<Path.SystemVariablePath>();
            SystemVariablePathFactory bdrpathf = new SystemVariablePathFactory(p_version);
            SystemVariableResponseFactory ba3resp = new SystemVariableResponseFactory(p_version);
            var associatedId = p_request as IDCIMessageProperties;
            ADCIMessage resp = ba3resp.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            (resp as SystemVariableResponse).Paths = lstPaths;
            (resp as SystemVariableResponse).OriginMessageId = p_request.MessageId;
            (resp as SystemVariableResponse).RemoteEndpoint = p_request.RemoteEndpoint;


            try
            {
                foreach (string sPath in getRequestedPaths(p_request.Paths))
                {
                    Dictionary<string, string> lstVariableValues = m_broker.GetVariables(sPath, p_request.Variables);
                    lstPaths.Add(bdrpathf.Create(sPath, lstVariableValues));
                }
            }
            catch (Exception x)
            {
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    foreach (string strVariable in p_request.Variables)
                    {
                        values.Add(strVariable, Constants.UNKNOWN_VALUE);
                    }
                    lstPaths.Add(bdrpathf.Create(Constants.UNKNOWN_VALUE, values));
                }
                else
                {
                    resp = errMsg;
                }
                DXLogger.Equipment("Error returning variables: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return resp;
        }

        /// <summary>
        /// Work offsets come from one flat value array per path, laid out as consecutive rows of
        /// sAxisCount values, one row per work offset. Values are picked from each row for the
        /// geometry axes only, and each offset takes its name from the broker's mapping of the loop
        /// index.
        /// </summary>
        public ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
        {
            List<Path.WorkOffsetPath> lstPaths = new List<Path.WorkOffsetPath>();
            OffsetMeasurementFactory omf = new OffsetMeasurementFactory(p_version);
            WorkOffsetFactory wof = new WorkOffsetFactory(p_version);
            WorkOffsetPathFactory wopf = new WorkOffsetPathFactory(p_version);
            WorkOffsetsResponseFactory wrf = new WorkOffsetsResponseFactory(p_version);
            var associatedId = p_request as IDCIMessageProperties;
            // Null for requests that are not v1.3. The null-conditional checks below then treat
            // the filter as absent, so every work offset is returned.
            WorkOffsetsRequest1_3 request = p_request as WorkOffsetsRequest1_3;
            ADCIMessage resp = wrf.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            (resp as WorkOffsetsResponse).Paths = lstPaths;
            (resp as WorkOffsetsResponse).OriginMessageId = p_request.MessageId;
            (resp as WorkOffsetsResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            // Placeholder list shared by both failure branches: one work offset named unknown,
            // holding one unknown measurement with value 0.
            List<WorkOffset> lstWOs = new List<WorkOffset>() { wof.Create(Constants.UNKNOWN_VALUE, new List<OffsetMeasurement>() { omf.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0) }) };
            try
            {
                List<string> requestedPaths = getRequestedPaths(p_request.Paths);

                // Read once and used as the unit for every measurement on every path.
                string sGlobalUnit = m_broker.GlobalUnit;
                foreach (string sourceName in requestedPaths)
                {
                    List<WorkOffset> sourceWOs = new List<WorkOffset>();
                    try
                    {
                        // Copied to an array so the index arithmetic below can address any
                        // position in the row data directly.
                        string[] workOffsetRowData = m_broker.GetWorkOffsetItems(sourceName).ToArray();
                        if (workOffsetRowData != null && workOffsetRowData.Length > 0)
                        {
                            DXLogger.Equipment("Siemens OPC UA - Work Offsets axis values: " + string.Join(" | ", workOffsetRowData), m_sParentName, LogHelper.EquipmentAppenderType.DCI);
                        }

                        // With a count of zero or less, or with no geometry axes, the path is
                        // still added below, but with an empty work-offset list.
                        short sWoCount = m_broker.GetWorkOffsetCount(sourceName);
                        if (sWoCount > 0)
                        {
                            // Machine axis count, not geometry axis count, gives the row width,
                            // because the broker's row holds a value for every machine axis.
                            short sAxisCount = m_broker.GetMachineAxisCount(sourceName);

                            Dictionary<int, string> geoAxes = m_broker.GetGeoAxes(sourceName);
                            if (geoAxes != null && geoAxes.Count > 0)
                            {
                                // Log the active axes
                                var sbGeo = new StringBuilder();
                                sbGeo.Append("Siemens OPC UA - Active Axes: ");
                                foreach (string sActiveAxis in geoAxes.Values)
                                {
                                    sbGeo.Append("\"" + sActiveAxis + "\" ");
                                }
                                DXLogger.Equipment(sbGeo.ToString(), m_sParentName, LogHelper.EquipmentAppenderType.DCI);

                                // Loop through each work offset
                                for (short i = 0; i < sWoCount; i++)
                                {
                                    // The loop index is turned into the reported name by the
                                    // broker, and the v1.3 filter compares against that mapped
                                    // name, not the index. Example: if the broker maps "1" to
                                    // "W2", offset 1 is kept only when the filter is missing,
                                    // empty, or contains "W2".
                                    string sWOName = m_broker.GetMappedWorkOffsetName(i.ToString());
                                    if (request?.WorkOffsetList == null || !request.WorkOffsetList.Any() || request.WorkOffsetList.Any(x => x == sWOName))
                                    {
                                        List<OffsetMeasurement> lstOffsetMeasurements = new List<OffsetMeasurement>();
                                        foreach (KeyValuePair<int, string> geo in geoAxes)
                                        {
                                            try
                                            {
                                                string sAxisName = geo.Value;
                                                // Geometry axis keys are taken as 1-based axis
                                                // numbers, hence the minus one before indexing into
                                                // the row.
                                                int iAxisIndex = geo.Key - 1;

                                                // [axis count] * [work offset] + [0-indexed axis]
                                                int index = (sAxisCount * i) + iAxisIndex;

                                                // Convert.ToDecimal parses with the current thread
                                                // culture and throws on text it cannot read. Any
                                                // throw here, including an index past the end of the
                                                // array, is swallowed below, and that axis is simply
                                                // missing from this offset.
                                                decimal value = Convert.ToDecimal(workOffsetRowData[index]);
                                                DXLogger.Equipment($"Siemens OPC UA - WO value[({i} x {sAxisCount}) + {iAxisIndex}] = [{index}] = {value}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI);

                                                OffsetMeasurement oSmpl = omf.Create(sAxisName, sGlobalUnit, value);
                                                lstOffsetMeasurements.Add(oSmpl);
                                            }
                                            catch
                                            {
                                                //NOP to continue for completeness
                                            }
                                        }

                                        // An offset whose axis reads all failed is still added,
                                        // with an empty measurement list.
                                        WorkOffset oWO = wof.Create(sWOName, lstOffsetMeasurements);
                                        DXLogger.Equipment($"Siemens OPC UA - Work Offset name: \"{sWOName}\".", m_sParentName, LogHelper.EquipmentAppenderType.DCI);
                                        sourceWOs.Add(oWO);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        // A non-connection failure for one path gives that path the shared
                        // placeholder list and moves on to the next path. Connection failures
                        // escape to the outer catch.
                        sourceWOs = lstWOs;
                        DXLogger.Equipment("Error returning work offsets for path \"" + sourceName + "\": " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        if (DCIMessageErrorHandler.IsConnectionError(x))
                        {
                            throw x;
                        }
                    }
                    lstPaths.Add(wopf.Create(sourceName, sourceWOs));
                }
            }
            catch (Exception x)
            {
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    // The outer fallback appends one unknown path after any paths already added.
                    lstPaths.Add(wopf.Create(Constants.UNKNOWN_VALUE, lstWOs));
                }
                else
                {
                    resp = errMsg;
                }
                DXLogger.Equipment("Error returning work offsets: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return resp;
        }

        /// <summary>
        /// Tool numbers run from 1 to the broker's ToolCount, which is read once and used for every
        /// path. Each tool row yields two offset types, cutter radius and tool length, each with a
        /// geometry value and a wear value in the global unit.
        /// </summary>
        public ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
        {
            List<Path.ToolOffsetPath> lstPaths = new List<Path.ToolOffsetPath>();
            OffsetMeasurementFactory omf = new OffsetMeasurementFactory(p_version);
            OffsetTypeFactory otf = new OffsetTypeFactory(p_version);
            ToolOffsetFactory po = new ToolOffsetFactory(p_version);
            ToolOffsetPathFactory topf = new ToolOffsetPathFactory(p_version);
            ToolOffsetsResponseFactory tpf = new ToolOffsetsResponseFactory(p_version);
            var associatedId = p_request as IDCIMessageProperties;
            ToolOffsetsRequest1_3 request = p_request as ToolOffsetsRequest1_3;
            ADCIMessage resp = tpf.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            (resp as ToolOffsetsResponse).Paths = lstPaths;
            (resp as ToolOffsetsResponse).OriginMessageId = p_request.MessageId;
            (resp as ToolOffsetsResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            // Placeholder chain shared by both failure branches: one ToolOffset numbered 0,
            // holding one unknown-named offset type with one unknown measurement of value 0.
            List<OffsetMeasurement> om = new List<OffsetMeasurement>() { omf.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0) };
            List<OffsetType> ot = new List<OffsetType>() { otf.Create(om, Constants.UNKNOWN_VALUE) };
            ToolOffset offset = po.Create(0, ot);
            List<ToolOffset> lstOffsets = new List<ToolOffset>() { offset };
            try
            {
                List<string> requestedPaths = getRequestedPaths(p_request.Paths);
                string sGlobalUnit = m_broker.GlobalUnit;
                short sToolCount = m_broker.ToolCount;
                foreach (string sourceName in requestedPaths)
                {
                    List<ToolOffset> sourceOffsets = new List<ToolOffset>();
                    for (short toolNum = 1; toolNum <= sToolCount; toolNum++)
                    {
                        ToolOffset sourceOffset = null;
                        // With a v1.3 request and a non-empty ToolOffsetList, only tools whose
                        // number as a decimal string appears in the list are read. Example: list
                        // ["2", "4"] with ToolCount 5 reads tools 2 and 4. Any other request
                        // version reads every tool.
                        if (request?.ToolOffsetList == null || !request.ToolOffsetList.Any() || request.ToolOffsetList.Any(x => x == toolNum.ToString()))
                        {
                            try
                            {
                                string[] toolEdgeRowData = m_broker.GetToolEdgeItems(sourceName, toolNum).ToArray();
                                // Rows shorter than 35 entries produce no offset values, and
                                // sourceOffset stays null for that tool. Columns 5 and 14 give the
                                // radius geometry and wear; columns 2 and 11 give the length
                                // geometry and wear. Decimal.Parse uses the current culture and
                                // throws on unreadable text, which lands in the catch below.
                                if (toolEdgeRowData != null && toolEdgeRowData.Length >= 35) //Magic of Siemens OPC UA - to determine if an invalid index was requested...
                                {
                                    sourceOffset = po.Create(toolNum, new List<OffsetType>()
                                    {
                                        otf.Create(new List<OffsetMeasurement>()
                                        {
                                            omf.Create("Geometry", sGlobalUnit, Decimal.Parse(toolEdgeRowData[5])),
                                            omf.Create("Wear", sGlobalUnit, Decimal.Parse(toolEdgeRowData[14])),
                                        },"Cutter radius"),
                                        otf.Create(new List<OffsetMeasurement>()
                                        {
                                            omf.Create("Geometry", sGlobalUnit, Decimal.Parse(toolEdgeRowData[2])),
                                            omf.Create("Wear", sGlobalUnit, Decimal.Parse(toolEdgeRowData[11])),
                                        },"Tool length")
                                    });
                                }
                            }
                            catch (Exception x)
                            {
                                // A non-connection failure gives this tool the shared placeholder
                                // offset, whose tool number is 0 rather than toolNum.
                                sourceOffset = offset;
                                DXLogger.Equipment("Error returning tool offsets for path \"" + sourceName + "\": " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                if (DCIMessageErrorHandler.IsConnectionError(x))
                                {
                                    throw x;
                                }
                            }
                            sourceOffsets.Add(sourceOffset);
                        }
                    }
                    // One ToolOffsetPath per requested path, holding an entry for each tool that
                    // passed the filter.
                    lstPaths.Add(topf.Create(sourceName, sourceOffsets));
                }
            }
            catch (Exception x)
            {
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    // The outer fallback appends one unknown path with the placeholder offset
                    // after any paths already added.
                    lstPaths.Add(topf.Create(Constants.UNKNOWN_VALUE, lstOffsets));
                }
                else
                {
                    resp = errMsg;
                }
                DXLogger.Equipment("Error returning tool offsets: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return resp;
        }

        /// <summary>
        /// Same flow as ProcessSystemVariables, but the reply uses the v1.1 VariableResponse and
        /// VariablePath types.
        /// </summary>
        public ADCIMessage ProcessVariables(VariableRequest p_request, string p_version)
        {
            List<Path1_1.VariablePath> lstPaths = new List<Path1_1.VariablePath>();
            VariablePathFactory bcp1pathf = new VariablePathFactory(p_version);
            VariableResponseFactory bcp1resp = new VariableResponseFactory(p_version);
            var associatedId = p_request as IDCIMessageProperties;
            ADCIMessage resp = bcp1resp.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, associatedId?.AssociatedId, associatedId?.ClientId);
            (resp as VariableResponse).Paths = lstPaths;
            (resp as VariableResponse).OriginMessageId = p_request.MessageId;
            (resp as VariableResponse).RemoteEndpoint = p_request.RemoteEndpoint;


            try
            {
                foreach (string sPath in getRequestedPaths(p_request.Paths))
                {
                    Dictionary<string, string> lstVariableValues = m_broker.GetVariables(sPath, p_request.Variables);
                    lstPaths.Add(bcp1pathf.Create(sPath, lstVariableValues));
                }
            }
            catch (Exception x)
            {
                var errMsg = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, x);
                if (errMsg == null)
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    foreach (string strVariable in p_request.Variables)
                    {
                        values.Add(strVariable, Constants.UNKNOWN_VALUE);
                    }
                    lstPaths.Add(bcp1pathf.Create(Constants.UNKNOWN_VALUE, values));
                }
                else
                {
                    resp = errMsg;
                }
                DXLogger.Equipment("Error returning variables: " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return resp;
        }

        //Data Subscriptions
        //-----------------------------

        public DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
        {
            // No notification object is produced here; the caller receives null.
            return null;
        }

        /// <summary>
        /// Opens the connection first, then fills one DiscreteData per requested path for each
        /// streamed item enabled in m_maps. If any item fails, the catch overwrites the entry for
        /// each path the caller passed with a placeholder from getEmptyDiscrete.
        /// </summary>
        public Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription,
                                                                          List<string> p_paths,
                                                                          string p_version)
        {
            Dictionary<string, DiscreteData> data = new Dictionary<string, DiscreteData>();
            DiscreteDataFactory df = new DiscreteDataFactory(p_version);
            try
            {
                // Open does nothing when already Opened. If connecting fails, Open logs and
                // returns without throwing, and the reads below then go to a broker that may not
                // be connected.
                this.Open();

                // Keeps only the subscribed items whose description is a key in m_maps. A null
                // subscription list leaves set null, and the method then returns an empty
                // dictionary.
                IEnumerable<DCIStreamedDataSubscription> set = p_subscription.StreamedDataSubscriptions?.Where(x => m_maps.Any(y => y.Key.Equals(x.GetDescription())));
                if (set != null && set.Count() > 0)
                {
                    // getRequestedPaths yields each path once, so the Add calls below cannot
                    // collide on a key.
                    List<string> lstPathNames = getRequestedPaths(p_paths);
                    // Each requested path starts with a fresh DiscreteData from the version's
                    // factory. A path left out of a helper's result keeps that object's default
                    // for the field.
                    lstPathNames.ForEach(x => data.Add(x, df.Create()));

                    #region Loop over requested discrete data
                    // Loop over each of the requested discrete data subscription items
                    // ----------------------------
                    if (p_subscription?.StreamedDataSubscriptions?.Count > 0)
                    {
                        // Each Get…ForPaths call below covers all of lstPathNames at once, so the
                        // values stored for a path come from the last pass of this outer loop.
                        foreach (string sPath in lstPathNames)
                        {
                            foreach (DCIStreamedDataSubscription discrete in set)
                            {
                                string sDiscreteStr = discrete.ToString();
                                try
                                {
                                    switch (discrete)
                                    {
                                        case DCIStreamedDataSubscription.ActiveAlarms:
                                            DXLogger.Equipment("Getting subscription ActiveAlarms...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            // Results are written back by key into the pre-seeded
                                            // entries. The helpers key their results by the same
                                            // lstPathNames, so every key they return exists in
                                            // data.
                                            GetActiveAlarmsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].ActiveAlarms = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.AxisFeedRates:
                                            DXLogger.Equipment("Getting subscription AxisFeedRates...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetAxisFeedRatesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].AxisFeedRates = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.AxisFeedType:
                                            DXLogger.Equipment("Getting subscription AxisFeedType...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetAxisFeedTypesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].AxisFeedType = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.AxisPositions:
                                            DXLogger.Equipment("Getting subscription AxisPositions...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetAxisPositionsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].AxisPositions = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.BlockNumber:
                                            DXLogger.Equipment("Getting subscription BlockNumber...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            // BlockNumber exists only on the v1.2 data type. When
                                            // the factory built an older type, the cast yields
                                            // null and the assignment throws; the catch below logs
                                            // and rethrows it. SpindleLoadPercents works the same
                                            // way, and the two optional-stop button fields need
                                            // the v1.3 type.
                                            GetBlockNumbersForPaths(null, lstPathNames, p_version).ToList().ForEach(x => (data[x.Key] as DiscreteData1_2).BlockNumber = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.BlockSkip:
                                            DXLogger.Equipment("Getting subscription BlockSkip...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetBlockSkipsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].BlockSkip = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.ControllerMode:
                                            DXLogger.Equipment("Getting subscription ControllerMode...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetControllerModesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].ControllerMode = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.CoolantOnOff:
                                            DXLogger.Equipment("Getting subscription CoolantOnOff...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetCoolantOnOffsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].CoolantOnOff = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.CycleStatus:
                                            DXLogger.Equipment("Getting subscription CycleStatus...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            // The raw cycle status text is translated by the
                                            // broker's GetMappedCycleStatus before it is stored.
                                            GetCycleStatusesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].CycleStatus = m_broker.GetMappedCycleStatus(x.Value));
                                            break;

                                        case DCIStreamedDataSubscription.DryRun:
                                            DXLogger.Equipment("Getting subscription DryRun...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetDryRunsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].DryRun = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.EstopState:
                                            DXLogger.Equipment("Getting subscription EstopState...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetEstopStatesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].EstopState = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.FeedRateOverrides:
                                            DXLogger.Equipment("Getting subscription FeedRateOverrides...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetFeedrateOverridesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].FeedRateOverride = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.Line:
                                            DXLogger.Equipment("Getting subscription Line...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetLinesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].Line = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.LineNumber:
                                            DXLogger.Equipment("Getting subscription LineNumber...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetLineNumbersForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].LineNumber = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.MainProgram:
                                            DXLogger.Equipment("Getting subscription MainProgram...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetMainProgramsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].MainProgram = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.OptionalStop:
                                            DXLogger.Equipment("Getting subscription OptionalStop...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetOptionalStopsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].OptionalStop = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.OptionalStopButtonEngaged:
                                            DXLogger.Equipment("Getting subscription OptionalStopButtonEngaged...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetOptionalStopButtonEngagedsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => (data[x.Key] as DiscreteData1_3).OptionalStopButtonEngaged = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.OptionalStopState:
                                            DXLogger.Equipment("Getting subscription OptionalStopState...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetOptionalStopStatesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => (data[x.Key] as DiscreteData1_3).OptionalStopState = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.PathFeedRates:
                                            DXLogger.Equipment("Getting subscription PathFeedRates...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetPathFeedRatesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].PathFeedRate = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.ProgramName:
                                            GetProgramNamesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].ProgramName = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.ProgramStop:
                                            DXLogger.Equipment("Getting subscription ProgramStop...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetProgramStopsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].ProgramStop = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.RapidOverride:
                                            DXLogger.Equipment("Getting subscription RapidOverride...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetRapidOverridesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].RapidOverride = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.RunningState:
                                            DXLogger.Equipment("Getting subscription RunningState...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetRunningStatesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].RunningState = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.SingleBlock:
                                            DXLogger.Equipment("Getting subscription SingleBlock...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetSingleBlocksForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].SingleBlock = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.SpindleDirections:
                                            DXLogger.Equipment("Getting subscription SpindleDirections...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetSpindleDirectionsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].SpindleDirections = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.SpindleLoads:
                                            DXLogger.Equipment("Getting subscription SpindleLoads...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetSpindleLoadsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].SpindleLoads = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.SpindleLoadPercents:
                                            DXLogger.Equipment("Getting subscription SpindleLoadPercents...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetSpindleLoadPercentsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => (data[x.Key] as DiscreteData1_2).SpindleLoadPercents = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.SpindleOverrides:
                                            DXLogger.Equipment("Getting subscription SpindleOverrides...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetSpindleOverridesForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].SpindleOverrides = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.SpindleSpeeds:
                                            DXLogger.Equipment("Getting subscription SpindleSpeeds...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetSpindleSpeedsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].SpindleSpeeds = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.SubProgram:
                                            DXLogger.Equipment("Getting subscription SubProgram...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetSubProgramsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].SubProgram = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.ToolId:
                                            DXLogger.Equipment("Getting subscription ToolId...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetToolIdsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].ToolId = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.ToolOffsets:
                                            DXLogger.Equipment("Getting subscription ToolOffsets...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            // One ToolOffsets subscription fills two fields, the
                                            // tool length offset and the tool diameter offset,
                                            // from the active tool's length and diameter readers.
                                            GetToolLengthOffsetsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].ToolLengthOffset = x.Value);
                                            GetToolDiameterOffsetsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].ToolDiameterOffset = x.Value);
                                            break;

                                        case DCIStreamedDataSubscription.WorkOffsets:
                                            DXLogger.Equipment("Getting subscription WorkOffsets...", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                            GetWorkOffsetsForPaths(null, lstPathNames, p_version).ToList().ForEach(x => data[x.Key].WorkOffset = x.Value);
                                            break;
                                    }
                                }
                                catch (Exception x)
                                {
                                    // The failing item's name is logged and the exception is
                                    // rethrown. One failed item therefore abandons the whole
                                    // collection and sends control to the outer catch.
                                    DXLogger.Equipment(new Exception($"ERROR: Discrete \"{sDiscreteStr}\": {x.Message}"), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                    throw x;
                                }
                            }// foreach (DCIStreamedDataSubscription discrete in set)
                        }// foreach (string sPath in lstPathNames)
                    }

                    #endregion
                }

            }
            catch (Exception ex)
            {
                // When the caller passed no paths, a single Constants.UNKNOWN_VALUE entry is used
                // instead. An empty list passed in receives that entry in place.
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }

                foreach (string sPath in p_paths)
                {
                    // The indexer overwrites any entry already built for the path instead of
                    // throwing on an existing key.
                    data[sPath] = getEmptyDiscrete(p_subscription, p_version);
                }

                DXLogger.Equipment("Error occurred getting subscribed discrete data: " + ex.Message + Environment.NewLine + ex.StackTrace, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return data;
        }

        /// <summary>
        /// Builds a placeholder DiscreteData in which only the fields of subscribed items hold
        /// unknown values: a plain unknown string, a one-item unknown list, or one of the Empty…
        /// helper objects. Fields of items not subscribed are null. BlockNumber,
        /// SpindleLoadPercents and the two optional-stop button fields are not set here and keep
        /// the factory's defaults.
        /// </summary>
        private DiscreteData getEmptyDiscrete(DCIClientMachineSubscription p_subscription, string p_version)
        {
            DiscreteData d = new DiscreteDataFactory(p_version).Create();

            d.ActiveAlarms = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ActiveAlarms) ? this.EmptyActiveAlarms(p_version) : null;
            d.AxisFeedRates = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedRates) ? this.EmptyAxisFeedrates(p_version) : null;
            d.AxisFeedType = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedType) ? Constants.UNKNOWN_VALUE : null;
            d.AxisPositions = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisPositions) ? EmptyAxisPositions(p_version) : null;
            d.BlockSkip = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.BlockSkip) ? Constants.UNKNOWN_VALUE : null;
            d.ControllerMode = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ControllerMode) ? Constants.UNKNOWN_VALUE : null;
            d.CoolantOnOff = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CoolantOnOff) ? Constants.UNKNOWN_VALUE : null;
            d.CycleStatus = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CycleStatus) ? Constants.UNKNOWN_VALUE : null;
            d.DryRun = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.DryRun) ? Constants.UNKNOWN_VALUE : null;
            d.EstopState = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.EstopState) ? Constants.UNKNOWN_VALUE : null;
            d.FeedRateOverride = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.FeedRateOverrides) ? Constants.UNKNOWN_VALUE : null;
            d.Line = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.Line) ? Constants.UNKNOWN_VALUE : null;
            d.LineNumber = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.LineNumber) ? Constants.UNKNOWN_VALUE : null;
            d.MainProgram = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.MainProgram) ? Constants.UNKNOWN_VALUE : null;
            d.OptionalStop = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.OptionalStop) ? Constants.UNKNOWN_VALUE : null;
            d.PathFeedRate = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.PathFeedRates) ? Constants.UNKNOWN_VALUE : null;
            d.ProgramName = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramName) ? Constants.UNKNOWN_VALUE : null;
            d.ProgramStop = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramStop) ? Constants.UNKNOWN_VALUE : null;
            d.RapidOverride = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RapidOverride) ? Constants.UNKNOWN_VALUE : null;
            d.RunningState = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RunningState) ? Constants.UNKNOWN_VALUE : null;
            d.SingleBlock = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SingleBlock) ? Constants.UNKNOWN_VALUE : null;
            d.SpindleDirections = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleDirections) ? SiemensOPCUADCIStrategy.EmptyList : null;
            d.SpindleLoads = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleLoads) ? SiemensOPCUADCIStrategy.EmptyList : null;
            d.SpindleOverrides = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleOverrides) ? SiemensOPCUADCIStrategy.EmptyList : null;
            d.SpindleSpeeds = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleSpeeds) ? SiemensOPCUADCIStrategy.EmptyList : null;
            d.SubProgram = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SubProgram) ? Constants.UNKNOWN_VALUE : null;
            // The single ToolOffsets item drives both the diameter field here and the length field
            // below.
            d.ToolDiameterOffset = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
            d.ToolId = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolId) ? Constants.UNKNOWN_VALUE : null;
            d.ToolLengthOffset = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
            d.WorkOffset = p_subscription.StreamedDataSubscriptions != null && p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.WorkOffsets) ? Constants.UNKNOWN_VALUE : null;

            return d;
        }

        /// <summary>
        /// The broker's GetAlarms takes no path, so every path receives the same alarm set. Each
        /// alarm is built from the broker value with an empty string as the second argument. A path
        /// whose read fails gets the single unknown alarm, and all such paths share that same list
        /// instance.
        /// </summary>
        public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            AlarmFactory af = new AlarmFactory(p_version);
            Alarm unk = af.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
            List<Alarm> lst = new List<Alarm>() { unk };
            Dictionary<string, List<Alarm>> dict;
            try
            {
                dict = new Dictionary<string, List<Alarm>>();

                foreach (string sPath in p_lstPaths)
                {
                    List<Alarm> value;
                    try
                    {
                        // ToList runs inside the try, so an error raised while the broker's
                        // sequence is enumerated is caught here for this path, not later by the
                        // caller.
                        value = m_broker.GetAlarms().Select(x => new Alarm(x, string.Empty)).ToList();
                    }
                    catch (Exception x)
                    {
                        value = lst;
                        DXLogger.Equipment("Error returning active alarms for path \"" + sPath + "\": " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    dict.Add(sPath, value);
                }
            }
            catch (Exception x)
            {
                dict = new Dictionary<string, List<Alarm>>();
                foreach (string p in p_lstPaths)
                {
                    dict.Add(p, lst);
                }
                DXLogger.Equipment("Error returning active alarms: " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return dict;
        }

        /// <summary>
        /// Feed rates are read per geometry axis: the keys of the axis map go to the broker as
        /// handles, and its values become the axis names. Axes with an empty name are skipped, so a
        /// path with only unnamed axes gets an empty list rather than the placeholder.
        /// </summary>
        public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            AxisFeedrateFactory affi = new AxisFeedrateFactory(p_version);
            AxisFeedrate afi = affi.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
            List<AxisFeedrate> lst1 = new List<AxisFeedrate>() { afi };
            Dictionary<string, List<AxisFeedrate>> dict;
            try
            {
                dict = new Dictionary<string, List<AxisFeedrate>>();
                foreach (string sPath in p_lstPaths)
                {
                    List<AxisFeedrate> value;
                    try
                    {
                        Dictionary<int, string> axes = m_broker.GetGeoAxes(sPath);
                        value = new List<AxisFeedrate>();
                        foreach (int axHandl in axes.Keys)
                        {
                            string axName = axes[axHandl];
                            if (!string.IsNullOrEmpty(axName))
                            {
                                value.Add(new AxisFeedrate()
                                {
                                    Axis = axName,
                                    Feedrate = m_broker.GetAxisFeedrate(sPath, axHandl),
                                });
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        // A failing path gets the shared one-item unknown list, and the loop
                        // continues with the next path.
                        value = lst1;
                        DXLogger.Equipment("Error returning axis feed rates for path \"" + sPath + "\": " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    dict.Add(sPath, value);
                }
            }
            catch (Exception x)
            {
                dict = new Dictionary<string, List<AxisFeedrate>>();
                foreach (string p in p_lstPaths)
                {
                    dict.Add(p, lst1);
                }
                DXLogger.Equipment("Error returning axis feed rates: " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return dict;
        }

        public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // No reader is passed, so each path maps to an empty string rather than to a value
            // from the broker.
            return getValuesFromPaths(p_lstTools, p_lstPaths, null, "axis feed type");
        }

        /// <summary>
        /// Unlike getAxisPositions, every axis gets both Absolute and Machine entries, even when
        /// the broker returns empty text. Any exception replaces the results of all paths,
        /// including ones already filled, with a shared placeholder list, and logs one line per
        /// path.
        /// </summary>
        public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<AxisPositions>> dict = new Dictionary<string, List<AxisPositions>>();

            AxisPositionsFactory axisPosFact = new AxisPositionsFactory(p_version);
            PositionDataFactory posDataFact = new PositionDataFactory(p_version);

            AxisPositions axisPosition = axisPosFact.Create();
            axisPosition.Axis = Constants.UNKNOWN_VALUE;
            // The placeholder list keeps the first object created above; reassigning axisPosition
            // inside the loop does not change what the list holds.
            List<AxisPositions> lstAxisPositions = new List<AxisPositions>() { axisPosition };

            try
            {
                foreach (string pathName in p_lstPaths)
                {
                    List<AxisPositions> lstPathAxis = new List<AxisPositions>();
                    // The axis map is fetched from the broker separately for each path.
                    foreach (KeyValuePair<int, string> axes in m_broker.GetGeoAxes(pathName))
                    {
                        int iAxisHandle = axes.Key;
                        string sAxisName = axes.Value;
                        axisPosition = axisPosFact.Create();
                        lstPathAxis.Add(axisPosition);
                        axisPosition.Axis = sAxisName;
                        List<PositionData> lstPosDatas = new List<PositionData>();
                        axisPosition.PositionsData = lstPosDatas;

                        //ABSOLUTE
                        string sUnit = m_broker.GetToolBaseAbsolutePositionUnit(pathName, iAxisHandle);
                        string sValue = m_broker.GetToolBaseAbsolutePositionValue(pathName, iAxisHandle);
                        PositionData posData = posDataFact.Create("Absolute", sValue, sUnit);
                        lstPosDatas.Add(posData);

                        //MACHINE
                        sUnit = m_broker.GetToolBaseMachinePositionUnit(pathName, iAxisHandle);
                        sValue = m_broker.GetToolBaseMachinePositionValue(pathName, iAxisHandle);
                        posData = posDataFact.Create("Machine", sValue, sUnit);
                        lstPosDatas.Add(posData);
                    }
                    // The indexer assignment overwrites an earlier result for a repeated path name
                    // instead of throwing.
                    dict[pathName] = lstPathAxis;
                }
            }
            catch (Exception ex)
            {
                foreach (string pathName in p_lstPaths)
                {
                    dict[pathName] = lstAxisPositions;
                    DXLogger.Equipment($"Error returning axis positions for path: \"{pathName}\": {ex.Message}.", this.m_sParentName, LogHelper.EquipmentAppenderType.DCI, this.m_sParentGuid);
                }
            }

            return dict;
        }

        public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // Each single-value wrapper hands a broker getter to the string overload of
            // getValuesFromPaths, which calls it once per path. The final text only names the
            // value in error log lines.
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetBlockNumber, "block numbers");
        }

        public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetBlockSkip, "block skips");
        }

        public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetControllerMode, "controller modes");
        }

        public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetCoolantOnOff, "coolant on/offs");
        }

        public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // The raw broker status is returned here; GetSubscribedDiscreteData maps it through
            // GetMappedCycleStatus before storing it.
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetCycleStatus, "cycle statuses");
        }

        public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetDryRun, "dry runs");
        }

        public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetEmergencyStop, "estop states");
        }

        public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetFeedrateOverride, "feed rate overrides");
        }

        public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetLine, "lines");
        }

        public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetLineNumber, "line numbers");
        }

        public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetMainProgram, "main programs");
        }

        public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetOptionalStop, "optional stops");
        }

        public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetOptionalStopButtonEngaged, "optional stop buttons engaged");
        }

        public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetOptionalStopState, "optional stop states");
        }

        public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetPathFeedrate, "path feed rates");
        }

        public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // Program names come from the broker's main-program-path getter, not the main-program
            // getter that GetMainProgramsForPaths uses.
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetMainProgramPath, "program names");
        }

        public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetProgramStop, "program stops");
        }

        public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetRapidOverride, "rapid overrides");
        }

        public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetRunningState, "running states");
        }

        public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetSingleBlock, "single blocks");
        }

        public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetSubProgram, "sub programs");
        }

        public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetActiveToolNumber, "tool ids");
        }

        public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetActiveToolDiameter, "tool diameter offsets");
        }

        public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetActiveToolLength, "tool length offsets");
        }

        public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetActiveWorkOffset, "work offsets");
        }

        public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // The spindle wrappers use the list overload. The first getter gives the spindle count
            // for a path, and the second is called for spindles 1 through that count.
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetSpindleCount, m_broker.GetSpindleDirection, "spindle directions");
        }

        public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetSpindleCount, m_broker.GetSpindleLoad, "spindle loads");
        }

        public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetSpindleCount, m_broker.GetSpindleLoad, "spindle load percents");
        }

        public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetSpindleCount, m_broker.GetSpindleOverride, "spindle overrides");
        }

        public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return getValuesFromPaths(p_lstTools, p_lstPaths, m_broker.GetSpindleCount, m_broker.GetSpindleSpeed, "spindle speeds");
        }

        /// <summary>
        /// Macro variables are not read from the broker: each requested path maps every subscribed
        /// name to an empty string.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription,
                                                                                          List<string> p_paths,
                                                                                          string p_version)
        {
            return this.getEmptySubscribedVars(p_subscription.MacroVariables, p_paths, p_version, "Macro Variable");
        }

        /// <summary>
        /// Uses the same zero-based index lookup as ProcessParameters, so a name that is not an
        /// in-range integer gives an empty string. A null subscription or a null Parameters list
        /// returns an empty dictionary without touching the broker.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription,
                                                                                          List<string> p_paths,
                                                                                          string p_version)
        {
            Dictionary<string, Dictionary<string, string>> vars = new Dictionary<string, Dictionary<string, string>>();

            if (p_subscription?.Parameters == null)
            {
                return vars;
            }

            try
            {
                foreach (string sPath in getRequestedPaths(p_paths))
                {
                    Dictionary<string, string> paramValues = new Dictionary<string, string>();
                    // Turned into an array once per path, so the index lookups for every parameter
                    // read the same snapshot.
                    string[] lstParams = m_broker.GetParameters(sPath).ToArray();

                    foreach (Parameter param in p_subscription.Parameters)
                    {
                        string paramValue = string.Empty;
                        try
                        {
                            if (int.TryParse(param.Name, out int iParamIndex) && iParamIndex >= 0 && iParamIndex < lstParams.Count())
                            {
                                paramValue = lstParams[iParamIndex];
                            }
                        }
                        catch (Exception x)
                        {
                            paramValue = Constants.UNKNOWN_VALUE;
                            DXLogger.Equipment("Error returning parameter \"" + param.Name + "\" value for path \"" + sPath + "\": " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            // Connection failures leave the loop so the outer catch fills unknown
                            // values. Other failures mark only this parameter as unknown.
                            if (DCIMessageErrorHandler.IsConnectionError(x))
                            {
                                throw x;
                            }
                        }
                        paramValues.Add(param.Name, paramValue);
                    }
                    vars.Add(sPath, paramValues);
                }
            }
            catch (Exception x)
            {
                // Without caller paths the fallback uses a single unknown path, and an empty list
                // passed in receives that entry in place. Each fallback path maps every subscribed
                // parameter name to unknown.
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }

                foreach (string sPath in p_paths)
                {
                    vars.Add(sPath, this.getEmptyVars(p_subscription?.Parameters?.Select(y => y.Name)));
                }
                DXLogger.Equipment("Error returning subscribed parameters: " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return vars;
        }

        /// <summary>
        /// The broker's name-to-value map is stored per requested path as returned. A null
        /// subscription or a null SystemVariables returns an empty dictionary. On failure, each
        /// caller-supplied path, or a single unknown path, maps every name to unknown.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription,
                                                                                           List<string> p_paths,
                                                                                           string p_version)
        {
            Dictionary<string, Dictionary<string, string>> vars = new Dictionary<string, Dictionary<string, string>>();

            if (p_subscription?.SystemVariables == null)
            {
                return vars;
            }

            try
            {
                foreach (string sPath in getRequestedPaths(p_paths))
                {
                    Dictionary<string, string> lstVariableValues = m_broker.GetVariables(sPath, p_subscription.SystemVariables);
                    vars.Add(sPath, lstVariableValues);
                }
            }
            catch (Exception x)
            {
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }

                foreach (string sPath in p_paths)
                {
                    vars.Add(sPath, this.getEmptyVars(p_subscription?.SystemVariables?.Select(y => y)));
                }
                DXLogger.Equipment("Error returning subscribed system variables: " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return vars;
        }

        /// <summary>
        /// Same flow as GetSubscribedSystemVariables, but reads the subscription's Variables list.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription,
                                                                                     List<string> p_paths,
                                                                                     string p_version)
        {
            Dictionary<string, Dictionary<string, string>> vars = new Dictionary<string, Dictionary<string, string>>();

            if (p_subscription?.Variables == null)
            {
                return vars;
            }

            try
            {
                foreach (string sPath in getRequestedPaths(p_paths))
                {
                    Dictionary<string, string> lstVariableValues = m_broker.GetVariables(sPath, p_subscription.Variables);
                    vars.Add(sPath, lstVariableValues);
                }
            }
            catch (Exception x)
            {
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }

                foreach (string sPath in p_paths)
                {
                    vars.Add(sPath, this.getEmptyVars(p_subscription?.Variables?.Select(y => y)));
                }
                DXLogger.Equipment("Error returning subscribed variables: " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return vars;
        }

        public Dictionary<string, Dictionary<string, string>> GetSubscribedToolOffsetList(DCIClientMachineSubscription p_subscription,
                                                                                          List<string> p_paths,
                                                                                          string p_version)
        {
            // No tool offset list data is produced; callers receive an empty dictionary. The work
            // offset list getter below behaves the same way.
            return new Dictionary<string, Dictionary<string, string>>();
        }

        public Dictionary<string, Dictionary<string, string>> GetSubscribedWorkOffsetList(DCIClientMachineSubscription p_subscription,
                                                                                          List<string> p_paths,
                                                                                          string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        private string boolToInt(string p_sValue)
        {
            // Returns "1" for text Boolean.TryParse reads as true, and "0" for false, for
            // unparsable text and for null.
            string returnValue = "0";
            if (Boolean.TryParse(p_sValue, out bool result))
            {
                returnValue = result ? "1" : "0";
            }
            return returnValue;
        }

        private void onInvalidCertificate(object sender, InvalidCertificateArgs e)
        {
            // Passes the certificate carried by the event to the certificate helper to be added as
            // trusted.
            m_oCertificateHelper.AddTrustedCertificateIfNotExists(e.Certificate);
        }

        /// <summary>
        /// Returns empty variables for the specified variable names
        /// </summary>
        private Dictionary<string, string> getEmptyVars(IEnumerable<string> p_vars)
        {
            // Null or empty input gives an empty map. Otherwise each name maps to
            // Constants.UNKNOWN_VALUE, and a repeated name makes Add throw ArgumentException.
            Dictionary<string, string> rtn = new Dictionary<string, string>();

            if (p_vars != null && p_vars.Count() > 0)
            {
                foreach (string sVar in p_vars)
                {
                    rtn.Add(sVar, Constants.UNKNOWN_VALUE);
                }
            }

            return rtn;
        }

        /// <summary>
        /// Returns empty variables for the specified variable names
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> getEmptySubscribedVars(List<string> p_lst, List<string> p_paths, string p_version, string p_sLabel)
        {
            // Produces, for each requested path, a map from every name in p_lst to an empty
            // string; nothing is read from the broker. A null p_lst returns an empty dictionary.
            // Paths follow getRequestedPaths, so a null or empty p_paths means every channel.
            Dictionary<string, Dictionary<string, string>> vars = new Dictionary<string, Dictionary<string, string>>();

            if (p_lst == null)
            {
                return vars;
            }

            try
            {
                foreach (string sPath in getRequestedPaths(p_paths))
                {
                    Dictionary<string, string> lstVariableValues = new Dictionary<string, string>();

                    foreach (string sVariableName in p_lst)
                    {
                        string sValue = null;
                        try
                        {
                            sValue = string.Empty;
                        }
                        catch (Exception x)
                        {
                            sValue = $"ERROR: {p_sLabel} \"{sVariableName}\": {x.Message}";
                            DXLogger.Equipment(new Exception($"ERROR: {p_sLabel} \"{sVariableName}\": {x.Message}"), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        }
                        lstVariableValues.Add(sVariableName, sValue);
                    }
                    vars.Add(sPath, lstVariableValues);
                }
            }
            catch (Exception x)
            {
                if (p_paths == null) { p_paths = new List<string>(); }
                if (p_paths.Count == 0) { p_paths.Add(Constants.UNKNOWN_VALUE); }

                foreach (string sPath in p_paths)
                {
                    vars.Add(sPath, this.getEmptyVars(p_lst));
                }
                DXLogger.Equipment($"Error returning subscribed {p_sLabel}s: {x.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return vars;
        }

        /// <summary>
        /// Builds one PositionsPath per requested path, with Absolute and Machine entries for each
        /// geometry axis. When no axis map is passed, as from ProcessPositions, it is fetched with
        /// GetGeoAxes. Exceptions are not caught here; ProcessPositions handles them.
        /// </summary>
        private List<Path.PositionsPath> getAxisPositions(Dictionary<int, string> p_dictActiveAxes, List<string> p_lstPaths, string p_version)
        {
            List<Path.PositionsPath> paths = new List<Path.PositionsPath>();
            AxisPositionsFactory axisPosFact = new AxisPositionsFactory(p_version);
            PositionDataFactory posDataFact = new PositionDataFactory(p_version);
            PositionsPathFactory posPathFact = new PositionsPathFactory(p_version);

            foreach (string pathName in getRequestedPaths(p_lstPaths))
            {
                List<AxisPositions> posLst = new List<AxisPositions>();
                if (p_dictActiveAxes == null || p_dictActiveAxes.Count == 0)
                {
                    p_dictActiveAxes = m_broker.GetGeoAxes(pathName);
                }

                if (p_dictActiveAxes != null || p_dictActiveAxes.Count > 0)
                {
                    foreach (KeyValuePair<int, string> geoX in p_dictActiveAxes)
                    {
                        int iAxisHandl = geoX.Key;
                        string axisName = geoX.Value;
                        string strValue;
                        string strUnit = string.Empty;
                        List<PositionData> posData = new List<PositionData>();

                        strValue = m_broker.GetToolBaseAbsolutePositionValue(pathName, iAxisHandl);
                        strUnit = m_broker.GetToolBaseAbsolutePositionUnit(pathName, iAxisHandl);
                        // Value and unit are both read, but the entry is kept only when the value
                        // text is non-empty. An axis whose reads are all empty still appears, with
                        // an empty position list.
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            posData.Add(posDataFact.Create("Absolute", strValue, strUnit));
                        }

                        strValue = m_broker.GetToolBaseMachinePositionValue(pathName, iAxisHandl);
                        strUnit = m_broker.GetToolBaseMachinePositionUnit(pathName, iAxisHandl);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            posData.Add(posDataFact.Create("Machine", strValue, strUnit));
                        }

                        posLst.Add(axisPosFact.Create(axisName, posData));
                    }
                }

                // A path is added even when it has no axes, with an empty axis list.
                paths.Add(posPathFact.Create(posLst, pathName));
            }


            return paths;
        }


        /// <summary>
        /// Returns the broker's channel names when p_paths is null or empty. Otherwise it returns
        /// the requested names that are also channels, in request order with repeats removed,
        /// because Intersect yields distinct items. Example: channels "1" and "2" with request
        /// ["2", "5", "2"] give ["2"]. A request naming only unknown paths gives an empty list, and
        /// the caller then processes no path.
        /// </summary>
        private List<string> getRequestedPaths(IEnumerable<string> p_paths)
        {
            List<string> pathList = this.GetPathNames(null);
            if (p_paths == null || !p_paths.Any())
            {
                return pathList;
            }
            return p_paths.Intersect(pathList).ToList();
        }

        private delegate string SpindleQuery(string p_sPath, int p_iSpindleNum);

        /// <summary>
        /// Collects a list for each path. p_fListFunc gives the item count, p_fAction is called for
        /// items 1 through that count, and empty results are dropped. Example: count 3 with values
        /// "100", "", "200" gives ["100", "200"]. A path whose list ends up empty, including a
        /// count of zero, is left out of the dictionary, so GetSubscribedDiscreteData keeps that
        /// path's default field.
        /// </summary>
        private Dictionary<string, List<string>> getValuesFromPaths(List<object> p_lstTools, List<string> p_lstPaths, Func<string, short> p_fListFunc, Func<string, int, string> p_fAction, string p_sName = "", bool p_bConvertBoolToInt = false, bool p_bSourceHasPaths = true)
        {
            Dictionary<string, List<string>> dict;
            List<string> lst = new List<string>() { Constants.UNKNOWN_VALUE };
            try
            {
                dict = new Dictionary<string, List<string>>();
                for (int iPath = 0; iPath < p_lstPaths.Count; iPath++)
                {
                    string pathName = p_lstPaths[iPath];
                    List<string> value = new List<string>();
                    try
                    {
                        short iCount = p_fListFunc(pathName);
                        for (int iSpindleNum = 1; iSpindleNum <= iCount; iSpindleNum++)
                        {
                            string sValue = p_fAction != null ? p_fAction(pathName, iSpindleNum) : string.Empty;
                            if (!string.IsNullOrEmpty(sValue))
                            {
                                // Boolean.TryParse accepts "true" or "false" in any letter case
                                // and turns them into "1" or "0"; other text passes through
                                // unchanged.
                                if (p_bConvertBoolToInt && Boolean.TryParse(sValue, out bool result))
                                {
                                    sValue = result ? "1" : "0";
                                }
                                value.Add(sValue);
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        // A failing path gets the shared one-item unknown list, and the loop
                        // continues with the next path.
                        value = lst;
                        DXLogger.Equipment("Error returning " + p_sName + " for path \"" + pathName + "\": " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    if (value.Count > 0) { dict.Add(pathName, value); }
                }
            }
            catch (Exception x)
            {
                // The outer catch discards every result gathered so far and rebuilds the
                // dictionary with the shared unknown list for each path.
                dict = new Dictionary<string, List<string>>();
                foreach (string p in p_lstPaths)
                {
                    dict.Add(p, lst);
                }
                DXLogger.Equipment("Error returning " + p_sName + ": " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return dict;
        }

        /// <summary>
        /// Single-value counterpart of the list overload. Every path gets an entry, even when the
        /// value is null or empty, because no emptiness check guards the Add. A null reader yields
        /// an empty string, and a reader that throws yields Constants.UNKNOWN_VALUE for that path
        /// only.
        /// </summary>
        private Dictionary<string, string> getValuesFromPaths(List<object> p_lstTools, List<string> p_lstPaths, Func<string, string> p_fAction, string p_sName = "", bool p_bConvertBoolToInt = false, bool p_bSourceHasPaths = true)
        {
            Dictionary<string, string> dict;
            string sErrorValue = Constants.UNKNOWN_VALUE;
            try
            {
                dict = new Dictionary<string, string>();
                foreach (var pathName in p_lstPaths)
                {
                    string value;
                    try
                    {
                        string sValue = p_fAction != null ? p_fAction(pathName) : string.Empty;
                        if (!string.IsNullOrEmpty(sValue))
                        {
                            if (p_bConvertBoolToInt && Boolean.TryParse(sValue, out bool result))
                            {
                                sValue = result ? "1" : "0";
                            }
                        }
                        value = sValue;
                    }
                    catch (Exception x)
                    {
                        value = sErrorValue;
                        DXLogger.Equipment("Error returning " + p_sName + " for path \"" + pathName + "\": " + x.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    dict.Add(pathName, value);
                }
            }
            catch (Exception x)
            {
                // As in the list overload, a failure outside the per-path try discards everything
                // and gives every path the unknown value.
                dict = new Dictionary<string, string>();
                foreach (string p in p_lstPaths)
                {
                    dict.Add(p, sErrorValue);
                }
                DXLogger.Equipment("Error returning " + p_sName + ": " + x.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return dict;
        }

        private Dictionary<string, string> toOPCUASettings(IEnumerable<CStringDictionaryWDC> p_items)
        {
            // Translates each known connection key into its OPC UA setting name; items with other
            // keys are dropped.
            Dictionary<string, string> rtn = new Dictionary<string, string>();

            if (p_items != null)
            {
                foreach (var item in p_items)
                {
                    string sKey = null;
                    if (item.Key == VPLCConnectionKey.AAUse.ToString()) { sKey = OPCUASettings.AAUse.ToString(); }
                    else if (item.Key == VPLCConnectionKey.AAPassword.ToString()) { sKey = OPCUASettings.AAPassword.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUASWLGCLOCATION.ToString()) { sKey = OPCUASettings.misc.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUAAPPNAME.ToString()) { sKey = OPCUASettings.appname.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUASERVERURI.ToString()) { sKey = OPCUASettings.servername.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUAAPPURI.ToString()) { sKey = OPCUASettings.appuri.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUASERVERDISCOVERYURL.ToString()) { sKey = OPCUASettings.discoveryUrl.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUATRUSTEDCERTLOCATION.ToString()) { sKey = OPCUASettings.TrustedCertificateStorePath.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUATRUSTEDISSUERCERTLOCATION.ToString()) { sKey = OPCUASettings.TrustedIssuerCertificateStorePath.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUATRUSTLIST.ToString()) { sKey = OPCUASettings.TrustedList.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUAREJECTLIST.ToString()) { sKey = OPCUASettings.RejectedCertificateStorePath.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUAMESSAGESL.ToString()) { sKey = OPCUASettings.MessageSL.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUALOADTYPES.ToString()) { sKey = OPCUASettings.LoadTypes.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUASTRUCTUREDTYPES.ToString()) { sKey = OPCUASettings.structTypes.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUAENUMERATEDTYPES.ToString()) { sKey = OPCUASettings.EnumTypes.ToString(); }
                    else if (item.Key == VPLCConnectionKey.SIEMENSOPCUAOPTIONALFIELDS.ToString()) { sKey = OPCUASettings.OptionalFields.ToString(); }

                    // The first item with a given setting name wins; later items with the same
                    // name are ignored rather than overwriting it.
                    if (!string.IsNullOrEmpty(sKey) && !rtn.ContainsKey(sKey)) { rtn.Add(sKey, item.Value); }
                }
            }

            return rtn;
        }
    }
}
