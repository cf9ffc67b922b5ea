using Newtonsoft.Json;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.License;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.WCF.ServiceContracts;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using DataSubscriptionsUpdate = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DataSubscriptionsUpdate;
using DataSubscriptionsUpdate_v1_1 = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.DataSubscriptionsUpdate;
using DataSubscriptionsUpdate_v1_3 = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DataSubscriptionsUpdate;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using KeyEventListRequest = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest;
using MessageResult = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.MessageResult;
using PlaybackBuffered = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered;
using PlaybackStopRequest = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using VariableRequest = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
    /// <summary>
    /// Holds message processing methods for server
    /// </summary>
    public class DCIServerMessageProcess : IDCIMessageProcess
    {
        #region fields

        /// <summary>
        /// Proxy used only by ProcessAuthenticate to run the login.
        /// </summary>
        private readonly IDxProxy m_dxProxy;
        private List<CStringDictionaryWDC> m_lstMappings;

        #endregion fields

        #region constructors

        /// <summary>
        /// Create new instance of message process class
        /// </summary>
        public DCIServerMessageProcess()
        {
            // Each instance creates its own proxy, so login calls never share a proxy between
            // instances.
            m_dxProxy = new Elleza.IXRORIO.Service.DXService.WCF.DxProxyService();
        }
        #endregion
        #region IDCIMessageProcess implementation

        /// <summary>
        /// Property Mappings
        /// </summary>
        public List<CStringDictionaryWDC> Mappings
        {
            get { return m_lstMappings; }
            set { m_lstMappings = value; }
        }

        /// <summary>
        /// Checks whether IDCIMessageProcess instance can handle request.
        /// </summary>
        /// <param name="p_request">DCI message request</param>
        /// <returns>True if request can be handled, otherwise false.</returns>
        public bool HandlesRequest(ADCIMessage p_request)
        {
            // DataSubscriptionsUpdate here is the v1.0 type brought in by the alias at the top of
            // the file.
            return
                p_request is Authenticate
                || p_request is AssociatedId
                || p_request is DataSubscriptionsStopRequest
                || p_request is DataSubscriptionsUpdate
                || p_request is KeyEventListRequest
                || p_request is Ping
                || p_request is Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback
                || p_request is PlaybackBuffered
                || p_request is PlaybackStopRequest
                || p_request is PollRateRequest
                || p_request is ProtocolVersions
                || p_request is Result
                || p_request is SupportedMachines;
        }

        /// <summary>
        /// Returns specified machine paths from supplied methods params.
        /// </summary>
        /// <param name="p_params">Method's params.</param>
        /// <returns>List of machine paths.</returns>
        public List<string> GetPathNames(List<object> p_params)
        {
            return new List<string>();
        }

        public void Close(bool p_bKeepOpen = false)
        {
            
        }

        public void Open()
        {
           
        }
        #endregion IDCIMessageProcess implementation

        #region public methods

        /// <summary>
        /// Handles adapters association.
        /// </summary>
        /// <param name="p_request">AssociatedId message received from client/adapter.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns>Result message</returns>
        public ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
        {
            // The response copies the request's message id and endpoint so the client can match it
            // to its request.
            AssociatedId l_response = new AssociatedIdFactory(p_version).Create(ADCIMessage.MessageIntent.Response);
            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;
            l_response.MachineID = p_request.MachineID;
            l_response.MachineName = p_request.MachineName;

            return l_response;
        }

        /// <summary>
        /// Processes authentication request from client.
        /// </summary>
        /// <param name="p_request">Authenticate message</param>
        /// <param name="p_settings">DCI client settings</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns>Status response authenticated</returns>
        public ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
        {
            // The status starts as Failure and only a successful login below changes it, so any
            // early exit leaves the client unauthenticated.
            var l_status = StatusResponse.MessageResponseStatus.Failure;
            var l_factory = new StatusResponseAuthenticateFactory(p_version);
            // A result equal to the raw key is treated as "not decrypted", and the status then
            // stays Failure without a login attempt.
            string l_password = SecurityHelper.TryDecrypt(p_request.Key);
            

            if (l_password != p_request.Key)
            {
                // The decrypted text is expected as "user#password". Anything other than exactly
                // two parts fails, including a password that itself contains '#', which splits
                // into three.
                string[] l_arrCreds = l_password.Split(new string[] { "#" }, StringSplitOptions.None);
                if (l_arrCreds.Length == 2)
                {
                    string userName = l_arrCreds[0];
                    // The password is encrypted again before it goes into the login request; only
                    // the user name travels as plain text.
                    string pwd = SecurityHelper.Encrypt(l_arrCreds[1]);

                    var l_loginRequest = new LoginRequest
                    {
                        AppUserName = userName,
                        AppPassword = pwd
                    };

                    var twLogin = m_dxProxy.Login(l_loginRequest);
                    // A login with no Error counts as success; the content of the returned login
                    // is not otherwise checked.
                    if (twLogin.Error == null)
                    {
                        l_status = StatusResponse.MessageResponseStatus.Success;
                    }
                }
            }
            // This is written on every attempt, so a failed attempt replaces an Authenticated
            // state left by an earlier success for the same settings.
            p_settings.AuthenticationStatus = toDciClientAuthenticated(l_status);

            StatusResponseAuthenticate l_response = l_factory.Create(true, p_request.MachineID, p_request.MachineName);
            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;
            l_response.Result = l_status;
            return l_response;
        }

        /// <summary>
        /// Processes CNC program number message.
        /// </summary>
        /// <param name="p_request">CNCProgramNumber messagre received from client.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns>CNCProgrammNumberResponse message.</returns>
        public ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes CNC program code message
        /// </summary>
        /// <param name="p_request">Program code request message.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes data subscription stop message.
        /// </summary>
        /// <param name="p_request">Data subscriptions stop request received from client.</param>
        /// <param name="p_settings">DCI client settings.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns>Data subscriptions response</returns>
        public ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            var l_statusResponse = StatusResponse.MessageResponseStatus.Failure;

            var l_factory = new DataSubscriptionsStopResponseFactory(p_version);
            try
            {
                // This may create and register a new entry when none exists; it is then removed
                // again below.
                DCIClientMachineSubscription l_subscription = getSubscription(p_request);
                // Fields are cleared on the shared object before it is removed, so any holder of
                // this reference sees it as unsubscribed.
                l_subscription.Paths = p_request.Paths;
                l_subscription.StreamedDataSubscriptions = null;
                l_subscription.MacroVariables = null;
                l_subscription.Parameters = null;
                l_subscription.SystemVariables = null;
                l_subscription.ToolOffsetList = null;
                l_subscription.WorkOffsetList = null;
                l_subscription.Variables = null;
                l_subscription.IsSubscribed = false;
                l_subscription.ProtocolVersion = Version.Parse(p_version);

                // Removal is keyed by endpoint, but only when the entry for that endpoint belongs
                // to this request's machine.
                removeSubscription(p_request);

                l_statusResponse = StatusResponse.MessageResponseStatus.Success;
            }
            catch (Exception)
            {
                l_statusResponse = StatusResponse.MessageResponseStatus.Failure;
            }
            
            // The response echoes the requested paths whatever the outcome; only Result tells
            // success from failure.
            DataSubscriptionsStopResponse l_response = l_factory.Create(p_request.MachineID, p_request.MachineName,
                p_request.Paths, "", "");
            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;
            l_response.Result = l_statusResponse;

            return l_response;
        }

        /// <summary>
        /// Processes data subscription update message.
        /// </summary>
        /// <param name="p_request">Data subscription update message.</param>
        /// <param name="p_settings">DCI client settings.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns>Status response with data subscriptions</returns>
        public ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
            var l_statusResponse = StatusResponse.MessageResponseStatus.Failure;
            var l_factory = new StatusResponseDataSubscriptionsFactory(p_version);

            try
            {
                // Subscriptions are keyed by remote endpoint, so one endpoint holds at most one
                // machine subscription at a time.
                DCIClientMachineSubscription l_subscription = getSubscription(p_request);
                l_subscription.Paths = p_request.Paths;
                // Each discrete name must match a DCIStreamedDataSubscription member exactly; an
                // unknown name throws and the whole update is reported as Failure. A null Discrete
                // list leaves the subscription list null.
                l_subscription.StreamedDataSubscriptions = p_request.Discrete?.Select(x => (DCIStreamedDataSubscription)Enum.Parse(typeof(DCIStreamedDataSubscription), x)).ToList() ?? null;
                l_subscription.MacroVariables = p_request.MacroVariables;
                l_subscription.Parameters = p_request.Parameters;
                l_subscription.SystemVariables = p_request.SystemVariables;
                // The "as" casts yield null when the request is not of that version's type, so
                // older clients get these lists cleared.
                l_subscription.ToolOffsetList = (p_request as DataSubscriptionsUpdate_v1_3)?.ToolOffsetList;
                l_subscription.WorkOffsetList = (p_request as DataSubscriptionsUpdate_v1_3)?.WorkOffsetList;
                l_subscription.Variables = (p_request as DataSubscriptionsUpdate_v1_1)?.Variables;
                // Marked subscribed only after every field above has been set; an exception
                // earlier leaves IsSubscribed as it was.
                l_subscription.IsSubscribed = true;
                // Version.Parse throws on a malformed version string, which also ends as Failure.
                l_subscription.ProtocolVersion = Version.Parse(p_version);

                l_statusResponse = StatusResponse.MessageResponseStatus.Success;
            }
            catch (Exception)
            {
                l_statusResponse = StatusResponse.MessageResponseStatus.Failure;
            }

            StatusResponseDataSubscriptions l_response = l_factory.Create(p_request.MachineID, p_request.MachineName,
                p_request.Paths, "", "");
            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;
            l_response.Result = l_statusResponse;
            return l_response;
        }

        /// <summary>
        /// Builds an error response for any request, keeping its machine, message id and endpoint
        /// so the client can correlate it.
        /// </summary>
        public ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
        {
            Error l_response = new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request.MachineID
                , p_request.MachineName, p_message);

            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;

            return l_response;
        }

        public ADCIMessage ProcessKeyEventList(KeyEventListRequest p_request, string p_version)
        {
            KeyEventListResponseFactory l_factory = new KeyEventListResponseFactory(p_version);
            ErrorFactory l_errorFactory = new ErrorFactory(p_version);

            // FirstOrDefault on a key/value pair returns a default pair with a null Value, so the
            // "?." keeps a missing filter key from throwing. Keys are matched case-sensitively
            // here.
            string l_sDateTime = p_request.Filter.FirstOrDefault(x => x.Key == "StartDateTime").Value?.FirstOrDefault();
            string l_sStopDateTime = p_request.Filter.FirstOrDefault(x => x.Key == "StopDateTime").Value?.FirstOrDefault();
            string l_sMainProgramNumber = p_request.Filter.FirstOrDefault(x => x.Key == "MainProgramNumber").Value?.FirstOrDefault();

            DCIDataFilter l_filter = new DCIDataFilter() { EquipmentId = p_request.MachineID };
            DateTimeOffset l_dtStart;
            // A start value that fails to parse is ignored, so the query runs without a lower
            // bound rather than failing.
            if ( !string.IsNullOrEmpty(l_sDateTime) && DateTimeOffset.TryParse(l_sDateTime, out l_dtStart) )
            {
                l_filter.StartDateTime = l_dtStart;
            }
            DateTimeOffset l_dtStop;
            // Same rule for the stop value: unparsable means no upper bound.
            if ( !string.IsNullOrEmpty(l_sStopDateTime) && DateTimeOffset.TryParse(l_sStopDateTime, out l_dtStop) )
            {
                l_filter.StopDateTime = l_dtStop;
            }
            if ( !string.IsNullOrEmpty(l_sMainProgramNumber) )
            {
                l_filter.MainProgramNumber = l_sMainProgramNumber;
            }

            ADCIMessage l_response;
            try
            {
                // Any exception from the key event query, including from the remote call, becomes
                // an Error response carrying the exception message.
                IEnumerable<DCIKeyEvent> l_keyEvents = RestClient.Current.GetKeyEventList(l_filter);

                l_response = l_factory.Create(p_request.MachineID, p_request.MachineName
                    , l_keyEvents, p_request.AssociatedId, p_request.ClientId);
            }
            catch ( Exception eX )
            {
                l_response = l_errorFactory.Create(ADCIMessage.MessageIntent.Response, p_request.MachineID
                    , p_request.MachineName, eX.Message);
            }
            
            // Set after the try/catch so both the normal and the error response carry the origin
            // id and endpoint.
            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;

            return l_response;
        }

        /// <summary>
        /// Processes parameter file request message.
        /// </summary>
        /// <param name="p_request">Parameter request.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes parameter request message.
        /// </summary>
        /// <param name="p_request">Parameter request.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Process ping request and resolve appropriate response.
        /// </summary>
        /// <param name="p_request"></param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessPing(Ping p_request, string p_version)
        {
            // The ping response is built fresh and carries neither OriginMessageId nor
            // RemoteEndpoint of the request.
            return new PingFactory(p_version).Create(ADCIMessage.MessageIntent.Response);
        }

        /// <summary>
        /// Processes playback message
        /// </summary>
        /// <param name="p_request">Playback message received from the client.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns>Response message create.</returns>
        public ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
        {
            // This registers a new playback for the endpoint when none exists, before the filter
            // is validated.
            DCIClientMachinePlayback l_machPlayback = getPlayback(p_request);
            MessageResultFactory l_messageResultFactory = new MessageResultFactory(p_version);
            MessageResult l_messageResult;
            ADCIMessage.MessageResponseStatus l_messageResultStatus = ADCIMessage.MessageResponseStatus.Failure;
            string l_sErrorCode = string.Empty;

            try
            {
                if (l_machPlayback != null)
                {
                    // Keys are matched case-insensitively here, unlike the key event filter. A
                    // missing key gives a null Value and a NullReferenceException, reported as
                    // UnknownError.
                    string l_starDateTime =
                        p_request.Filter.FirstOrDefault(
                            x => x.Key.Equals("StartDateTime", StringComparison.CurrentCultureIgnoreCase)).Value.FirstOrDefault();
                    string l_stopDateTime =
                        p_request.Filter.FirstOrDefault(
                            x => x.Key.Equals("StopDateTime", StringComparison.CurrentCultureIgnoreCase)).Value.FirstOrDefault();
                    // A malformed date throws FormatException and maps to InvalidDateTimeFormat; a
                    // missing value throws ArgumentNullException and maps to UnknownError.
                    l_machPlayback.StartDateTime = DateTimeOffset.Parse(l_starDateTime);
                    l_machPlayback.StopDateTime = DateTimeOffset.Parse(l_stopDateTime);
                    l_machPlayback.ProtocolVersion = Version.Parse(p_version);
                    // Resetting IsInitialized makes the playback start again from the new time
                    // range.
                    l_machPlayback.IsInitialized = false;
                    // Unbuffered playback; ProcessPlaybackBuffered differs from this method only
                    // in setting true here.
                    l_machPlayback.IsBuffered = false;

                    l_messageResultStatus = ADCIMessage.MessageResponseStatus.Success;
                }
                else
                {
                    l_sErrorCode = "UnknownError";
                }
            }
            catch (FormatException fEX)
            {
                l_sErrorCode = "InvalidDateTimeFormat";
            }
            catch (Exception eX)
            {
                l_sErrorCode = "UnknownError";
            }

            // An empty error code goes with Success; any set code goes with Failure.
            l_messageResult = l_messageResultFactory.Create(l_messageResultStatus, l_sErrorCode);
            Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback l_response = new PlaybackFactory(p_version).Create(p_request.MachineID, p_request.MachineName, l_messageResult
                , p_request.AssociatedId, p_request.ClientId);

            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;
            return l_response;
        }

        /// <summary>
        /// Processes playback buffered message
        /// </summary>
        /// <param name="p_request">Playback buffered message received from the client.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns>Response message create.</returns>
        public ADCIMessage ProcessPlaybackBuffered(PlaybackBuffered p_request, string p_version)
        {
            // Registers a playback for the endpoint if none exists, as in ProcessPlayback.
            DCIClientMachinePlayback l_machPlayback = getPlayback(p_request);
            MessageResultFactory l_messageResultFactory = new MessageResultFactory(p_version);
            MessageResult l_messageResult;
            ADCIMessage.MessageResponseStatus l_messageResultStatus = ADCIMessage.MessageResponseStatus.Failure;
            string l_sErrorCode = string.Empty;

            try
            {
                if (l_machPlayback != null)
                {
                    // Same filter handling as ProcessPlayback: case-insensitive keys, missing key
                    // reported as UnknownError.
                    string l_starDateTime =
                        p_request.Filter.FirstOrDefault(
                            x => x.Key.Equals("StartDateTime", StringComparison.CurrentCultureIgnoreCase)).Value.FirstOrDefault();
                    string l_stopDateTime =
                        p_request.Filter.FirstOrDefault(
                            x => x.Key.Equals("StopDateTime", StringComparison.CurrentCultureIgnoreCase)).Value.FirstOrDefault();
                    // Malformed dates map to InvalidDateTimeFormat; missing ones to UnknownError.
                    l_machPlayback.StartDateTime = DateTimeOffset.Parse(l_starDateTime);
                    l_machPlayback.StopDateTime = DateTimeOffset.Parse(l_stopDateTime);
                    l_machPlayback.ProtocolVersion = Version.Parse(p_version);
                    l_machPlayback.IsInitialized = false;
                    // Buffered mode is the only state that differs from ProcessPlayback.
                    l_machPlayback.IsBuffered = true;

                    l_messageResultStatus = ADCIMessage.MessageResponseStatus.Success;
                }
                else
                {
                    l_sErrorCode = "UnknownError";
                }
            }
            catch (FormatException fEX)
            {
                l_sErrorCode = "InvalidDateTimeFormat";
            }
            catch (Exception eX)
            {
                l_sErrorCode = "UnknownError";
            }

            l_messageResult = l_messageResultFactory.Create(l_messageResultStatus, l_sErrorCode);
            PlaybackBuffered l_response = new PlaybackBufferedFactory(p_version).Create(p_request.MachineID, p_request.MachineName, l_messageResult
                , p_request.AssociatedId, p_request.ClientId);

            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;
            return l_response;
        }

        /// <summary>
        /// Processes playback messages.
        /// </summary>
        /// <param name="p_request">Playback request.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessPlaybackStop(PlaybackStopRequest p_request, string p_version)
        {
            // getPlayback creates an entry when none exists, so a stop for an unknown endpoint
            // registers one and removes it again here.
            DCIClientMachinePlayback l_machPlayback = getPlayback(p_request);
            if (l_machPlayback != null)
            {
                // The playback is cancelled before its entry is removed, so no running playback is
                // left without an entry that refers to it.
                l_machPlayback.Cancel();
                // Removal is by endpoint alone, without checking the machine id.
                DCIPlaybackManager.Playbacks.Remove(p_request.RemoteEndpoint);
                l_machPlayback = null;
            }

            // The request itself is returned as the reply.
            return p_request;
        }

        /// <summary>
        /// Processes poll rate request message.
        /// </summary>
        /// <param name="p_request">Poll rate request</param>
        /// <param name="p_settings">DCI client settings.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            var l_statusResponse = StatusResponse.MessageResponseStatus.Failure;
            var l_factory = new StatusResponsePollRateFactory(p_version);
            try
            {
                // Sets the rate on the endpoint's subscription, creating one with the default rate
                // if none exists.
                DCIClientMachineSubscription l_subscription = getSubscription(p_request);
                // The value is stored as received; no range is checked here.
                l_subscription.PollRate = p_request.PollRate;

                l_statusResponse = StatusResponse.MessageResponseStatus.Success;
            }
            catch (Exception)
            {
                l_statusResponse = StatusResponse.MessageResponseStatus.Failure;
            }

            StatusResponsePollRate l_response = l_factory.Create(p_request.MachineID, p_request.MachineName);
            l_response.OriginMessageId = p_request.MessageId;
            l_response.RemoteEndpoint = p_request.RemoteEndpoint;
            l_response.Result = l_statusResponse;

            return l_response;
        }

        /// <summary>
        /// Processes positions request message.
        /// </summary>
        /// <param name="p_request">Positions request</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Returns supported protocol versions
        /// </summary>
        /// <param name="p_request"></param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
        {
            // The response lists versions from the factory for the requested version; nothing from
            // the request is copied into it.
            return new ProtocolVersionsFactory(p_version).Create(ADCIMessage.MessageIntent.Response);
        }

        /// <summary>
        /// Processes result message from client.
        /// </summary>
        /// <param name="p_request"></param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessResult(Result p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes client supported machines request.
        /// </summary>
        /// <param name="p_request">Supported machines request</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
        {
            // Each machine is listed with its licensed features; equipment without licenses is
            // still listed.
            var l_equipmentFactory = new EquipmentFactory(p_version);
            var l_factory = new SupportedMachinesFactory(p_version);
            SupportedMachines l_response = l_factory.Create(ADCIMessage.MessageIntent.Response);

            EquipmentDB l_db = new EquipmentDB();
            List<Elleza.IXRORIO.Service.DXDB.Entities.Equipment> l_lstEquipment = l_db.GetAllEquipment();
            // The null-conditional comparison is false for a null list, so null and empty both
            // give an empty machine list.
            if (l_lstEquipment?.Count > 0)
            {
                foreach (Elleza.IXRORIO.Service.DXDB.Entities.Equipment l_equipment in l_lstEquipment)
                {
                    // License features are looked up per machine by its id as text, one broker
                    // call per machine.
                    List<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.License> l_licenses = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.License.FromLicenseFeatures(SLicenseBroker.GetEquipmentLicenseFeatures(l_equipment.equipmentID.ToString()));
                    l_response.Machines.Add(l_equipmentFactory.Create(l_equipment.equipmentID, l_equipment.equipmentName, l_licenses));
                }
            }

            return l_response;
        }

        /// <summary>
        /// Processes system information request from the clients.
        /// </summary>
        /// <param name="p_request">System information</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes system variables request from client.
        /// </summary>
        /// <param name="p_request">System variables request.</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes work offset request received from client.
        /// </summary>
        /// <param name="p_request">Work offsets</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes tool offset requests received from client.
        /// </summary>
        /// <param name="p_request"></param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Processes variables from the client.
        /// </summary>
        /// <param name="p_request">Variable request</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public ADCIMessage ProcessVariables(VariableRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Returns data subscriptions notification based on subscriptions state.
        /// </summary>
        /// <param name="p_subscription">Client subscription</param>
        /// <param name="p_endpoint">Client endpoint</param>
        /// <param name="p_version">DCI protocol version</param>
        /// <returns></returns>
        public DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
        {
            return null;
        }

        /// <summary>
        /// Returns subscribed discrete data for specified paths and subscription.
        /// </summary>
        /// <param name="p_subscription">Client subscription state</param>
        /// <param name="p_paths">Machine work paths.</param>
        /// <param name="p_version">Dci protocol version.</param>
        /// <returns></returns>
        public Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription
            , List<string> p_paths, string p_version)
        {
            return new Dictionary<string, DiscreteData>();
        }

        /// <summary>
        /// Returns active macro variables for specified subscriptions and machine paths.
        /// </summary>
        /// <param name="p_subscription">Client subscription state.</param>
        /// <param name="p_paths">Machine paths to query</param>
        /// <param name="p_version">'DCI protocol version</param>
        /// <returns>E.g. Dictionary<Path, Dictionary<VariableName, VariableValue>></returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription
            , List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Returns active parameters for specified subscriptions and machine paths.
        /// </summary>
        /// <param name="p_subscription">Client subscription state.</param>
        /// <param name="p_paths">Machine paths to query</param>
        /// <param name="p_version">'DCI protocol version</param>
        /// <returns>E.g. Dictionary<Path, Dictionary<VariableName, VariableValue>></returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription
            , List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Returns active system variables for specified subscriptions and machine paths.
        /// </summary>
        /// <param name="p_subscription">Client subscription state.</param>
        /// <param name="p_paths">Machine paths to query</param>
        /// <param name="p_version">'DCI protocol version</param>
        /// <returns>E.g. Dictionary<Path, Dictionary<VariableName, VariableValue>></returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription
            , List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Returns variables data Dictionary of key value pairs, based on subscription, client paths and protocol version.
        /// Returned Dictionary will contain key value pairs of VariableType, VariableName, VariableValue.
        /// </summary>
        /// <param name="p_subscription">Client machine subscription.</param>
        /// <param name="p_paths">Machine paths that need to be queried; e.g. Main!1</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Returns currently active alarms for machine paths and tool objects.
        /// </summary>
        /// <param name="p_lstTools">List of tools.</param>
        /// <param name="p_lstPaths">List of machine paths.</param>
        /// <param name="p_version">DCI Protocol version.</param>
        /// <returns>List of active alarms.</returns>
        public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        /// <summary>
        /// Returns current feedrates for axis based specified list of machine paths and tools.
        /// </summary>
        /// <param name="p_lstTools">List of tools.</param>
        /// <param name="p_lstPaths">List of machine paths.</param>
        /// <param name="p_version">DCI Protocol version.</param>
        /// <returns>List of axis feedrates for each machine path/tool.</returns>
        public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        /// <summary>
        /// Returns current feedrates for paths based on specified list machine paths and tools.
        /// </summary>
        /// <param name="p_lstTools">List of tools.</param>
        /// <param name="p_lstPaths">List of machine paths.</param>
        /// <param name="p_version">DCI Protocol version.</param>
        /// <returns>Feedrate values for machine paths/tools.</returns>
        public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        /// <summary>
        /// Returns axis positions for specified list of machine paths and tools.
        /// </summary>
        /// <param name="p_lstTools">List of tools.</param>
        /// <param name="p_lstPaths">List of machine paths.</param>
        /// <param name="p_version">DCI Protocol version.</param>
        /// <returns>List of axis positions for each of the machine path/tool combination.</returns>
        public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }
        
        /// <summary>
        /// Returns axis feed types for specified list of machine paths and tools.
        /// </summary>
        /// <param name="p_lstTools">List of tools.</param>
        /// <param name="p_lstPaths">List of machine paths.</param>
        /// <param name="p_version">DCI Protocol version.</param>
        /// <returns>List of axis feed type strings for each of the machine path/tool combination.</returns>
        public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }

        public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return null;
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Returns the playback for this endpoint and machine, creating and registering one when
        /// absent, so the result is never null.
        /// </summary>
        private DCIClientMachinePlayback getPlayback(ADCIMessage p_request)
        {
            // The match needs both endpoint and machine id; FirstOrDefault gives a default pair
            // with a null Value when nothing matches.
            DCIClientMachinePlayback l_machinePlayback = DCIPlaybackManager.Playbacks.FirstOrDefault(
                x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value;

            if (l_machinePlayback == null)
            {
                l_machinePlayback = new DCIClientMachinePlayback(p_request, null); 
                // Dictionary.Add throws when the endpoint already has an entry for a different
                // machine, since the key is the endpoint alone.
                DCIPlaybackManager.Playbacks.Add(p_request.RemoteEndpoint, l_machinePlayback);
            }

            return l_machinePlayback;
        }

        /// <summary>
        /// Removes the endpoint's playback only when it belongs to this request's machine; a null
        /// request does nothing.
        /// </summary>
        private void removePlayback(ADCIMessage p_request)
        {
            if (p_request != null)
            {
                var l_keyValueMatch = DCIPlaybackManager.Playbacks.FirstOrDefault(
                    x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID);
                // A null Value means the default pair, so nothing matched.
                if (l_keyValueMatch.Value != null)
                {
                    DCIPlaybackManager.Playbacks.Remove(p_request.RemoteEndpoint);
                }
            }
        }

        /// <summary>
        /// Returns the subscription for this endpoint and machine, creating one when absent.
        /// </summary>
        private DCIClientMachineSubscription getSubscription(ADCIMessage p_request)
        {
            DCIClientMachineSubscription l_mohSubscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(
                x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value;

            if (l_mohSubscription == null)
            {
                // New subscriptions start with a poll rate of 1000 until a PollRateRequest changes
                // it.
                l_mohSubscription = new DCIClientMachineSubscription(p_request, null, 1000);
                // Add throws when the endpoint already holds a subscription for another machine;
                // callers catch this and answer Failure.
                DCISubscriptionManager.Subscriptions.Add(p_request.RemoteEndpoint, l_mohSubscription);
            }

            return l_mohSubscription;
        }

        /// <summary>
        /// Removes the endpoint's subscription only when it belongs to this request's machine; a
        /// null request does nothing.
        /// </summary>
        private void removeSubscription(ADCIMessage p_request)
        {
            if (p_request != null)
            {
                var l_keyValueMatch = DCISubscriptionManager.Subscriptions.FirstOrDefault(
                    x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID);
                // A null Value means no entry matched both endpoint and machine.
                if (l_keyValueMatch.Value != null)
                {
                    DCISubscriptionManager.Subscriptions.Remove(p_request.RemoteEndpoint);
                }
            }
        }

        /// <summary>
        /// Return DCIClientAuthenticated from StatusResponse.MessageResponseStatus status
        /// </summary>
        /// <param name="p_status"></param>
        /// <returns></returns>
        private DCIClientAuthenticated toDciClientAuthenticated(StatusResponse.MessageResponseStatus p_status)
        {
            // Any status other than Failure or Success maps to Pending rather than to either
            // side.
            switch (p_status)
            {
                case StatusResponse.MessageResponseStatus.Failure:
                    return DCIClientAuthenticated.Failure;
                case StatusResponse.MessageResponseStatus.Success:
                    return DCIClientAuthenticated.Success;
                default:
                    return DCIClientAuthenticated.Pending;
            }
        }
        #endregion private methods
    }
}
