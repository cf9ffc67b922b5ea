using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.Heidenhain;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Heidenhain.Strategies;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using DiscreteData = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DiscreteData;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using KeyEventListRequest = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest;
using PlaybackBuffered = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered;
using PlaybackStopRequest = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using VariableRequest = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Heidenhain.Strategies
{
    public class HeidenhainDCIStrategy : IDCIMessageProcess
    {
        #region Fields
        /// <summary>
        /// List of command type maps to handle from DCIServices.xml (the one to apply in this case is 'Heidenhain').
        /// </summary>
        private IEnumerable<CStringDictionaryWDC> m_maps;

        /// <summary>
        /// IP address of Heidenhain TNC.
        /// </summary>
        private string m_sHost;

        /// <summary>
        /// Port on which Heidenhain TNC is listening for TNCremo connections.
        /// </summary>
        private ushort m_ushPort;

        /// <summary>
        /// Selected CNC type.
        /// </summary>
        private string m_sCNCType;

        /// <summary>
        /// Selected protocol.
        /// </summary>
        private string m_sProtocol;

        /// <summary>
        /// Name of the machine being queried.
        /// </summary>
        private string m_sParentName;

        /// <summary>
        /// Internal GUID of the machine being queried.
        /// </summary>
        private string m_sParentGuid;

        /// <summary>
        /// The timeout for machine query requests in milliseconds.
        /// </summary>
        private int m_iTimeoutMilliseconds;

        /// <summary>
        /// The connection timeout value in milliseconds.
        /// </summary>
        private int m_iConnectionTimeout;

        /// <summary>
        /// Whether connected.
        /// </summary>
        private bool m_bIsConnected;

        /// <summary>
        /// Number of spindles supported by CNC machine.
        /// </summary>
        private short m_iNumberOfSpindles;

        /// <summary>
        /// Flag set on whether there is a connection failure during discrete subscription.
        /// </summary>
        protected bool m_bConnectionFail;

        /// <summary>
        /// Holds the connection state.
        /// </summary>
        protected VPLCCommunicationState m_enumConnectionState;

        /// <summary>
        /// Instance of wrapper class for communicating with Heidenhain CNC's via the dotnet Dll
        /// </summary> 
        protected IHeidenhainWrapper m_oHeidenhainWrapper;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the ConnectionState.
        /// </summary>
        public VPLCCommunicationState ConnectionState
        {
            get
            {
                return m_enumConnectionState;
            }

            set
            {
                m_enumConnectionState = value;
            }
        }

        /// <summary>
        /// Simulation database contains columns containing empty data.
        /// This function returns an empty active alarm list for simulation purposes.
        /// </summary>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Empty alarm list.</returns>
        protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
        {
            // A one-element list with unknown code and text, rather than an empty list, tells the
            // client that alarms could not be read.
            return new List<Alarm>
                   {
                       new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE)
                   };
        }

        /// <summary>
        /// Simulation database contains columns containing empty data.
        /// This function returns empty axis feedrates for simulation purposes.
        /// </summary>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Empty axis feedrate list.</returns>
        protected IEnumerable<AxisFeedrate> EmptyAxisFeedrates(string p_version)
        {
            Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.AxisFeedrate eAxisFeedrate = new AxisFeedrateFactory(p_version).Create(
                Constants.UNKNOWN_VALUE,
                Constants.UNKNOWN_VALUE);
            return new List<AxisFeedrate> { eAxisFeedrate };
        }

        /// <summary>
        /// Simulation database contains columns containing empty data.
        /// This function returns empty axis positions for simulation purposes.
        /// </summary>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>List of axis positions.</returns>
        protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
        {
            // Builds one axis with one unknown position so the client still receives the expected
            // structure.
            Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.AxisPositions eAxisPositions = new AxisPositionsFactory(p_version).Create();
            eAxisPositions.Axis = Constants.UNKNOWN_VALUE;
            eAxisPositions.PositionsData = new List<PositionData>
                                           {
                                               new Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PositionData
                                               {
                                                   Name = Constants.UNKNOWN_VALUE,
                                                   Unit = Constants.UNKNOWN_VALUE,
                                                   Value = Constants.UNKNOWN_VALUE
                                               }
                                           };
            return new List<AxisPositions> { eAxisPositions };
        }

        /// <summary>
        /// Simulation database contains columns containing empty data.
        /// This function returns an empty list for simulation purposes.
        /// </summary>
        public static IEnumerable<string> EmptyList
        {
            get
            {
                // A new list is returned on each access, so callers can change it freely.
                return new List<string> { Constants.UNKNOWN_VALUE };
            }
        }

        public short NumberOfSpindles 
        {
            get
            {
                return m_iNumberOfSpindles;
            }
            set
            {
                m_iNumberOfSpindles = value;
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_maps">List of command type maps from DCIServices.xml.</param>
        /// <param name="p_sHost">IP address of Heidenhain TNC.</param>
        /// <param name="p_ushPort">Port on which Heidenhain TNC is listening for TNCremo connections.</param>
        /// <param name="p_sCNCType">Selected CNC type.</param>
        /// <param name="p_sProtocol">Selected protocol.</param>
        /// <param name="p_sParentName">Name of the machine being queried.</param>
        /// <param name="p_sParentGuid">Internal GUID of the machine being queried.</param>
        /// <param name="p_iTimeoutMilliseconds">The timeout for machine query requests in milliseconds.</param>
        /// <param name="p_iConnectionTimeout">The connection timeout value in milliseconds.</param>
        /// <param name="p_oHeidenhainWrapper">The HeidenhainWrapper instance being used.</param>
        public HeidenhainDCIStrategy(IEnumerable<CStringDictionaryWDC> p_maps, string p_sHost, ushort p_ushPort, string p_sCNCType, string p_sProtocol, string p_sParentName, string p_sParentGuid, int p_iTimeoutMilliseconds, int p_iConnectionTimeout, IHeidenhainWrapper p_oHeidenhainWrapper = null)
        {
            m_maps = p_maps;
            m_sHost = p_sHost;
            m_ushPort = p_ushPort;
            m_sCNCType = p_sCNCType;
            m_sProtocol = p_sProtocol;
            m_sParentName = p_sParentName;
            m_sParentGuid = p_sParentGuid;
            m_iTimeoutMilliseconds = p_iTimeoutMilliseconds;
            m_iConnectionTimeout = p_iConnectionTimeout;
            // A test double can be injected. Otherwise a real wrapper is built from the machine
            // name and GUID, which the wrapper uses for its own logging.
            m_oHeidenhainWrapper = p_oHeidenhainWrapper ?? new HeidenhainWrapper(m_sParentName, m_sParentGuid);
        }

        /// <summary>
        /// Determines if a strategy handles an incoming message.
        /// In this case check if the message if of the correct type.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <returns>Whether the message can be handled.</returns>
        public bool HandlesRequest(ADCIMessage p_request)
        {
            // Two checks must both pass: the message type must be one this strategy implements,
            // and the configured maps must contain the request's category. Dropping either check
            // would send requests here that the strategy cannot handle or is not configured for.
            return (p_request is CNCProgramRequest ||
                    p_request is CNCProgramNumberRequest ||
                    p_request is ParameterFileRequest ||
                    p_request is ParameterRequest ||
                    p_request is PositionsRequest ||
                    p_request is SystemInfoRequest ||
                    p_request is SystemVariableRequest ||
                    p_request is ToolOffsetsRequest ||
                    p_request is VariableRequest ||
                    p_request is WorkOffsetsRequest)
                    && m_maps.Any(x => x.Key.Equals(p_request.MsgCategory.GetDescription())); //Ensures that the strategy can handle the request via the relevant maps defined in DCIServices.CommandTypeMap
        }

        /// <summary>
        /// Gets a list of path names for a DCI machine.
        /// For Heidenhain machines on DCI path is always based on channel.
        /// </summary>
        /// <param name="p_params">A list of optional parameters (not currently being used).</param>
        /// <returns>A list of path names.</returns>
        public List<string> GetPathNames(List<object> p_params)
        {
            List<string> lstpaths = new List<string>();

            try
            {
                DXLogger.Equipment("Defect 8842--GetPathNames()->Going to call GetChannelIds()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                
                // Channel ids from the controller are zero-based. Callers that build responses add
                // 1 before exposing them as path names.
                List<int> p_iChannels = this.m_oHeidenhainWrapper.GetChannelIds();
                
                DXLogger.Equipment("Defect 8842--GetPathNames()->Finished calling GetChannelIds()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                // A null or empty channel list, or any exception, gives an empty list. Every
                // per-path loop that uses it then produces no path entries at all.
                if (p_iChannels != null && p_iChannels.Count > 0)
                {
                    lstpaths = (p_iChannels.ConvertAll(x => x.ToString()));
                }
            }
            catch (Exception ex)
            {
                DXLogger.Equipment("Error returning Path Names: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return lstpaths;
        }

        /// <summary>
        /// Opens a connection to a Heidenhain TNC.
        /// </summary>
        public void Open()
        {
            if (this.m_oHeidenhainWrapper != null)
            {
                DXLogger.Equipment("Defect 8842--Open()->Going to call Connect()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                // Connect's result alone decides the state. With no wrapper, the flag keeps its
                // previous value, so the state is derived from the last known connection.
                m_bIsConnected = this.m_oHeidenhainWrapper.Connect(m_sCNCType, m_sProtocol, m_sHost, m_ushPort);
                DXLogger.Equipment("Defect 8842--Open()->Finished calling Connect()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            if (m_bIsConnected)
            {
                ConnectionState = VPLCCommunicationState.Opened;
            }
            else
            {
                ConnectionState = VPLCCommunicationState.Closed;
            }
        }

        /// <summary>
        /// Closes a connection to a Heidenhain TNC.
        /// </summary>
        /// <param name="p_bKeepOpen">Whether the connection is to be kept open.</param>
        public void Close(bool p_bKeepOpen = false)
        {
            try
            {
                // With p_bKeepOpen set, nothing happens and the connection state is left as it is.
                if (!p_bKeepOpen && m_oHeidenhainWrapper != null)
                {
                    DXLogger.Equipment("Defect 8842--Close()->Going to call Disconnect()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    this.m_oHeidenhainWrapper.Disconnect();
                    DXLogger.Equipment("Defect 8842--Close()->Finished calling Disconnect()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    // The state becomes Disconnected only after Disconnect returns. If Disconnect
                    // throws, the exception is only logged and the previous state remains.
                    ConnectionState = VPLCCommunicationState.Closed;
                }
            }
            catch (Exception ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
        }
        #region Messages

        #region Client to Server
        /// <summary>
        /// Handles an incoming message of type AssociatedId.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
        {
            // Protocol-level messages are echoed back unchanged, and this strategy adds no
            // handling for them.
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type Authenticate.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_settings">The DCI Service configuration settings for the machine that was sent the request.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type CNCProgramRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
        {
            List<CNCProgramPath> lstPaths = new List<CNCProgramPath>();
            IDCIMessageProperties eDCIMessageProperties = p_request as IDCIMessageProperties;
            ADCIMessage eResponse = null;
            CNCProgramPathFactory eCNCProgramPathFactory = null;

            try
            {
                DXLogger.Equipment("Defect 8842--ProcessCncProgram()->Going to call GetCNCProgramPath()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                // The program path is resolved once. Its file contents are then fetched again for
                // each channel, so every path carries the same program.
                string sCNCProgram = this.m_oHeidenhainWrapper.GetCNCProgramPath(p_request.ProgramIdentifier);
                DXLogger.Equipment("Defect 8842--ProcessCncProgram()->Finished calling GetCNCProgramPath()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                eResponse = new CNCProgramResponseFactory(p_version).Create(p_request.MachineID,
                                                                            p_request.MachineName,
                                                                            p_request.Paths,
                                                                            (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null,
                                                                            (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
                (eResponse as CNCProgramResponse).Paths = lstPaths;
                (eResponse as CNCProgramResponse).OriginMessageId = p_request.MessageId;
                (eResponse as CNCProgramResponse).RemoteEndpoint = p_request.RemoteEndpoint;
                eCNCProgramPathFactory = new CNCProgramPathFactory(p_version);
                foreach (string sPathName in this.GetPathNames(null))
                {
                    DXLogger.Equipment("Defect 8842--ProcessCncProgram()->Going to call GetCNCProgramFileContents()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    string sCNCProgramFileContent = this.m_oHeidenhainWrapper.GetCNCProgramFileContents(sCNCProgram);
                    DXLogger.Equipment("Defect 8842--ProcessCncProgram()->Finished calling GetCNCProgramFileContents()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    // The path name is shifted to one-based here, for example channel 0 becomes
                    // "1". A non-numeric channel name would throw and send the method to the
                    // catch.
                    lstPaths.Add(eCNCProgramPathFactory.Create((int.Parse(sPathName) + 1).ToString(), sCNCProgram, Encoding.UTF8.GetBytes(sCNCProgramFileContent)));
                }
            }
            catch (Exception exc)
            {
                //Connection to Heidenhain TNC is lost [ConnectionError]
            	ADCIMessage exErrorMessage = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);
            	// A null from the handler means the error was not a lost connection. In that case
            	// the response built so far is kept and padded with the client's own path names.
            	if(exErrorMessage == null)
            	{
            		// The fallback reuses the client's path names unshifted and the requested
            		// program identifier, with no file contents. If the failure happened before
            		// the factory or the response was created, they are created here.
            		eCNCProgramPathFactory = eCNCProgramPathFactory ?? new CNCProgramPathFactory(p_version);
            		if (eResponse == null)
            		{
            		    eResponse = new CNCProgramResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths, (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null, (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
            		    (eResponse as CNCProgramResponse).Paths = lstPaths;
            		    (eResponse as CNCProgramResponse).OriginMessageId = p_request.MessageId;
            		    (eResponse as CNCProgramResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            		}
            		foreach(string sPathName in p_request?.Paths ?? Enumerable.Empty<string>())
            	    {
            	        lstPaths.Add(eCNCProgramPathFactory.Create(sPathName, p_request.ProgramIdentifier, null));
            	    }
            	}
                else
			    {
				  // On a lost connection the built response is discarded and the handler's error
				  // message is returned instead.
				  eResponse = exErrorMessage;
			    } 
                DXLogger.Equipment("Error returning CNC program: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eResponse;
        }

        /// <summary>
        /// Handles an incoming message of type CNCProgramNumberRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
        {
            List<CNCProgramPath> lstPaths = new List<CNCProgramPath>();
            IDCIMessageProperties eDCIMessageProperties = p_request as IDCIMessageProperties;
            ADCIMessage eResponse = null;
            CNCProgramPathFactory eCNCProgramPathFactory = null;

            try
            {
                // Only the outermost execution layer's name is used, and it is repeated for every
                // channel. Path names here stay zero-based, unlike ProcessCncProgram.
                List<HeidenhainProgramInfo> lstExecutionPoints = this.GetExecutionPointData();
                eResponse = new CNCProgramResponseFactory(p_version).Create(p_request.MachineID,
                                                                            p_request.MachineName,
                                                                            p_request.Paths,
                                                                            (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null,
                                                                            (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
                (eResponse as CNCProgramResponse).Paths = lstPaths;
                (eResponse as CNCProgramResponse).OriginMessageId = p_request.MessageId;
                (eResponse as CNCProgramResponse).RemoteEndpoint = p_request.RemoteEndpoint;
                eCNCProgramPathFactory = new CNCProgramPathFactory(p_version);
                foreach (string sPathName in this.GetPathNames(null))
                {
                    lstPaths.Add(eCNCProgramPathFactory.Create(sPathName, lstExecutionPoints != null ? lstExecutionPoints.FirstOrDefault()?.ProgramName : null, Encoding.UTF8.GetBytes("")));
                }
            }
            catch (Exception exc)
            {
                //Connection to Heidenhain TNC is lost [ConnectionError]
            	ADCIMessage exErrorMessage = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);
            	if(exErrorMessage == null)
            	{
            		eCNCProgramPathFactory = eCNCProgramPathFactory ?? new CNCProgramPathFactory(p_version);
            		if (eResponse == null)
            		{
            		    eResponse = new CNCProgramResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, p_request.Paths, (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null, (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
            		    (eResponse as CNCProgramResponse).Paths = lstPaths;
            		    (eResponse as CNCProgramResponse).OriginMessageId = p_request.MessageId;
            		    (eResponse as CNCProgramResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            		}
            		foreach(string sPathName in p_request?.Paths ?? Enumerable.Empty<string>())
            	    {
            	        // The fallback uses the client's path names with an empty program name.
            	        lstPaths.Add(eCNCProgramPathFactory.Create(sPathName, "", null));
            	    }
            	}
                else
			    {
				  eResponse = exErrorMessage;
			    }
                DXLogger.Equipment("Error returning CNC program number: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eResponse;
        }

        /// <summary>
        /// Handles an incoming message of type DataSubscriptionsStopRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_settings">The DCI Service configuration settings for the machine that was sent the request.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type DataSubscriptionsUpdate.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_settings">The DCI Service configuration settings for the machine that was sent the request.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type ErrorMessage.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_message">Error message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type KeyEventListRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessKeyEventList(KeyEventListRequest p_request, string p_version)
        {
            return p_request;
        }
        
        /// <summary>
        /// Handles an incoming message of type ParameterFileRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
        {
            // Parameter files are not supported on this controller. The request type goes into the
            // error text.
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles an incoming message of type ParameterRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
        {
            // Parameters are not read from this controller, so an explicit not-supported error is
            // returned.
            return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
        }

        /// <summary>
        /// Handles an incoming message of type Ping.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessPing(Ping p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type Playback.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type PlaybackBuffered.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessPlaybackBuffered(PlaybackBuffered p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type PlaybackStopRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessPlaybackStop(PlaybackStopRequest p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type PollRateRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_settings">The DCI Service configuration settings for the machine that was sent the request.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type PositionsRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
        {
            ADCIMessage eResponse;
            AxisPositionsFactory eAxisPositionsFactory = new AxisPositionsFactory(p_version);
            PositionDataFactory ePositionDataFactory = new PositionDataFactory(p_version);
            PositionsPathFactory ePositionsPathFactory = new PositionsPathFactory(p_version);
            PositionsResponseFactory ePositionsResponseFactory = new PositionsResponseFactory(p_version);

            try
            {
                // processPositionsForWrapper catches its own exceptions and returns a response
                // with one unknown path. This catch therefore runs mainly if the cast or the
                // response factory throws.
                eResponse = processPositionsForWrapper(p_request, p_version) as PositionsResponse;
            }
            catch (Exception exc)
            {
                //Connection to Heidenhain TNC is lost [ConnectionError]
            	ADCIMessage exErrorMessage = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);
            	if(exErrorMessage == null)
            	{
            		List<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PositionData> lstPositionData = new List<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PositionData>
                                                                  {
                                                                      ePositionDataFactory.Create(
                                                                          Constants.UNKNOWN_VALUE,
                                                                          Constants.UNKNOWN_VALUE,
                                                                          Constants.UNKNOWN_VALUE)
                                                                  };
                    Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.AxisPositions eAxisPositions = eAxisPositionsFactory.Create(
	                    Constants.UNKNOWN_VALUE,
	                    lstPositionData);
                    List<AxisPositions> lstAxisData = new List<AxisPositions>
                                                      {
                                                          eAxisPositions
                                                      };
                    IDCIMessageProperties eDCIMessageProperties = p_request as IDCIMessageProperties;
                    eResponse = ePositionsResponseFactory.Create(p_request.MachineID,
                                                             p_request.MachineName,
                                                             p_request.Paths,
                                                             (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null,
                                                             (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
                    (eResponse as PositionsResponse).Paths = new List<PositionsPath> { ePositionsPathFactory.Create(lstAxisData, Constants.UNKNOWN_VALUE) };
                    (eResponse as PositionsResponse).OriginMessageId = p_request.MessageId;
                    (eResponse as PositionsResponse).RemoteEndpoint = p_request.RemoteEndpoint;
            	}
            	else
			    {
				  eResponse = exErrorMessage;
			    }
               

                DXLogger.Equipment("Error returning axis positions: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eResponse;
        }

        /// <summary>
        /// Handles an incoming message of type ProtocolVersions.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type Result.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessResult(Result p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type SupportedMachines.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
        {
            return p_request;
        }

        /// <summary>
        /// Handles an incoming message of type SystemInfoRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
        {
            List<PathInfo> lstPathInfos = new List<PathInfo>();
            PathInfoFactory ePathInfoFactory = new PathInfoFactory(p_version);
            SystemInfoResponseFactory eSystemInfoResponseFactory = new SystemInfoResponseFactory(p_version);
            short iSpindleCount = 0;
            ADCIMessage eResponse = null;
            SystemInfoResponse eSystemInfoResponse = null;

            try
            {
                DXLogger.Equipment("Defect 8842--ProcessSystemInfo()->Going to call GetNcSoftwareInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                List<HeidenhainNcSoftwareInfo> ePcuSoftwareInfo = this.m_oHeidenhainWrapper.GetNcSoftwareInfo();
                DXLogger.Equipment("Defect 8842--ProcessSystemInfo()->Finished calling GetNcSoftwareInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                // If the controller's software list is empty or has no "MCU software" entry, the
                // method returns null with no response and no error.
                if (ePcuSoftwareInfo != null && ePcuSoftwareInfo.Count > 0)
                {
                    HeidenhainNcSoftwareInfo eMCUSoftware = ePcuSoftwareInfo.FirstOrDefault(x => x.SoftwareComponentType == "MCU software");
                    if (eMCUSoftware != null && !string.IsNullOrEmpty(eMCUSoftware.SoftwareDescription))
                    {
                        string sVersion = eMCUSoftware.SoftwareDescription;
                        eResponse = eSystemInfoResponseFactory.Create(p_request.MachineID,
                                                                                        p_request.MachineName,
                                                                                        HeidenhainHelper.CNCTypes[m_sCNCType],
                                                                                        sVersion,
                                                                                        "Heidenhain");

                        eSystemInfoResponse = eResponse as SystemInfoResponse;
                        eSystemInfoResponse.OriginMessageId = p_request.MessageId;
                        eSystemInfoResponse.RemoteEndpoint = p_request.RemoteEndpoint;
                        eSystemInfoResponse.PathInfo = lstPathInfos;

                        DXLogger.Equipment("Defect 8842--ProcessSystemInfo()->Going to call GetAxes()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        List<HeidenhainAxisInfo> eRealAxes = this.m_oHeidenhainWrapper.GetAxes();
                        DXLogger.Equipment("Defect 8842--ProcessSystemInfo()->Finished calling GetAxes()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        if (eRealAxes != null && eRealAxes.Count > 0)
                        {
                            foreach (string sPathName in GetPathNames(null))
                            {
                                List<string> lstAxisNames = new List<string>();

                                // Spindles and other axes are split by type. For example, channel
                                // 0 with X, Y, Z and S reports 1 spindle and the axis names X, Y,
                                // Z under path "1".
                                iSpindleCount = short.Parse(eRealAxes.Where(x => x.ChannelId.ToString() == sPathName && x.AxisType == "Spindle").Count().ToString());
                                lstAxisNames = eRealAxes.Where(x => x.ChannelId.ToString() == sPathName && x.AxisType != "Spindle").Select(x => x.AxisName).ToList();
                                lstPathInfos.Add(ePathInfoFactory.Create((int.Parse(sPathName) + 1).ToString(), iSpindleCount, lstAxisNames));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                DXLogger.Equipment("Error returning system info: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                //Connection to Heidenhain TNC is lost [ConnectionError]
            	ADCIMessage exErrorMessage = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);
            	if(exErrorMessage == null)
            	{
            		// A response already built before the failure is reused, so a partly filled
            		// PathInfo list gets one unknown entry appended after it.
            		eResponse = eResponse ?? new SystemInfoResponse(p_request.MachineID, p_request.MachineName);
                    eSystemInfoResponse = eResponse as SystemInfoResponse;
                    eSystemInfoResponse.PathInfo = lstPathInfos;
                    eSystemInfoResponse.OriginMessageId = p_request.MessageId;
                    eSystemInfoResponse.RemoteEndpoint = p_request.RemoteEndpoint;
                    lstPathInfos.Add(ePathInfoFactory.Create(Constants.UNKNOWN_VALUE, 0, new List<string> { Constants.UNKNOWN_VALUE }));
                    eSystemInfoResponse.MachineType = Constants.UNKNOWN_VALUE;
                    eSystemInfoResponse.Model = Constants.UNKNOWN_VALUE;
            	}
                else
			    {
			     eResponse = exErrorMessage;
			    }

                DXLogger.Equipment("Error returning system info: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eResponse;
        }

        /// <summary>
        /// Handles an incoming message of type SystemVariableRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
        {
            // Always answers with an empty program response; no variables are read.
            return new CNCProgramResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, new List<string>(), "", "");
        }

        /// <summary>
        /// Handles an incoming message of type WorkOffsetsRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
        {
            List<WorkOffsetPath> lstPaths = new List<WorkOffsetPath>();
            OffsetMeasurementFactory eOffsetMeasurementFactory = new OffsetMeasurementFactory(p_version);
            WorkOffsetFactory eWorkOffsetFactory = new WorkOffsetFactory(p_version);
            WorkOffsetPathFactory eWorkOffsetPathFactory = new WorkOffsetPathFactory(p_version);
            WorkOffsetsResponseFactory eWorkOffsetsResponseFactory = new WorkOffsetsResponseFactory(p_version);
            IDCIMessageProperties eDCIMessageProperties = p_request as IDCIMessageProperties;
            ADCIMessage eResponse = eWorkOffsetsResponseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null, (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
            (eResponse as WorkOffsetsResponse).Paths = lstPaths;
            (eResponse as WorkOffsetsResponse).OriginMessageId = p_request.MessageId;
            (eResponse as WorkOffsetsResponse).RemoteEndpoint = p_request.RemoteEndpoint;

            //Create a list of one empty work offset so that if any errors occur this is what will be returned in the response.
            List<WorkOffset> workOffsets = new List<WorkOffset> { eWorkOffsetFactory.Create(Constants.UNKNOWN_VALUE, new List<OffsetMeasurement> { eOffsetMeasurementFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0) }) };

            try
            {
                foreach (string sPathName in this.GetPathNames(null))
                {
                    List<WorkOffset> lstOffsets = new List<WorkOffset>();

                    DXLogger.Equipment("Defect 8842--ProcessWorkOffsets()->Going to call GetPresets()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    List<HeidenhainBasisTransInfo> eTransInfo = m_oHeidenhainWrapper.GetPresets();
                    DXLogger.Equipment("Defect 8842--ProcessWorkOffsets()->Finished calling GetPresets()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    // GetPresets is called once per channel, and no channel is passed to it. A
                    // null result throws here and ends in the catch.
                    if (eTransInfo.Count > 0)
                    {
                        foreach (HeidenhainBasisTransInfo eTrans in eTransInfo.OrderBy(x => x.id))
                        {
                            // Presets whose X, Y and Z are all zero are treated as unset and left
                            // out of the response.
                            if (eTrans.X != 0 || eTrans.Y != 0 || eTrans.Z != 0) //Only add rows with non-default coordinates to the stream.
                            {
                                // The preset id becomes the offset name. An id outside the short
                                // range fails to parse and aborts the whole request.
                                short axis = short.Parse(eTrans.id.ToString());
                                string offsetName = axis.ToString();
                                List<OffsetMeasurement> lstOffsetMeasurements;
                                List<HeidenhainAxisInfo> eAxes;
                                WorkOffset eOffset = lstOffsets.FirstOrDefault(x => x.Offset.Equals(offsetName));

                                if (eOffset != null) //If the WorkOffset already exists in the response list, retrieve the Measurement list and add any additional measurements
                                {
                                    lstOffsetMeasurements = eOffset.Measurements.ToList();
                                }
                                else
                                {
                                    lstOffsetMeasurements = new List<OffsetMeasurement>();
                                    string sOffsetName = offsetName; //The basename of the offset in a single layer of the response not including the layer (i.e. header and subheader values etc.)
                                    eOffset = eWorkOffsetFactory.Create(sOffsetName, lstOffsetMeasurements);
                                    lstOffsets.Add(eOffset);
                                }

                                // This compares the measurement name, a string, with a short, so
                                // no match is ever found. The measurements are therefore always
                                // rebuilt from the axes below.
                                OffsetMeasurement eOffsetMeasurement = lstOffsetMeasurements.FirstOrDefault(x => x.Name.Equals(axis)); //Look for an existing OffsetMeasurement

                                DXLogger.Equipment("Defect 8842--ProcessWorkOffsets()->Going to call GetAxes()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                eAxes = this.m_oHeidenhainWrapper.GetAxes();
                                DXLogger.Equipment("Defect 8842--ProcessWorkOffsets()->Finished calling GetAxes()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                if (eOffsetMeasurement == null) //If measurement does not exist...
                                {
                                    foreach (HeidenhainAxisInfo eAxis in eAxes) //for each machine axis...
                                    {
                                        if (eAxis.ChannelId.ToString() == sPathName && eAxis.AxisType !=
                                        "Spindle") //...if it is in the current path (skip Spindles)...
                                        {
                                            switch (eAxis.AxisName) //...add the measurement to the offset
                                            {
                                                case "X":
                                                    lstOffsetMeasurements.Add(eOffsetMeasurementFactory.Create(eAxis.AxisName, "mm", decimal.Parse(eTrans.X.ToString())));
                                                    break;

                                                case "Y":
                                                    lstOffsetMeasurements.Add(eOffsetMeasurementFactory.Create(eAxis.AxisName, "mm", decimal.Parse(eTrans.Y.ToString())));
                                                    break;

                                                case "Z":
                                                    lstOffsetMeasurements.Add(eOffsetMeasurementFactory.Create(eAxis.AxisName, "mm", decimal.Parse(eTrans.Z.ToString())));
                                                    break;

                                                default:
                                                    // Axes other than X, Y and Z reuse the preset's X
                                                    // value.
                                                    lstOffsetMeasurements.Add(eOffsetMeasurementFactory.Create(eAxis.AxisName, "mm", decimal.Parse(eTrans.X.ToString())));
                                                    break;
                                            }
                                        }
                                    }
                                }
                                eOffset.Measurements = lstOffsetMeasurements;
                            }
                        }
                    }
                    // Work offset paths are one-based, for example channel 1 becomes "2". A
                    // non-numeric channel name would throw.
                    lstPaths.Add(eWorkOffsetPathFactory.Create((int.Parse(sPathName) + 1).ToString(), lstOffsets));
                }
            }
            catch (Exception exc)
            {
                //Connection to Heidenhain TNC is lost [ConnectionError]
            	ADCIMessage exErrorMessage = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);
            	if(exErrorMessage == null)
            	{
            		// The placeholder path is appended after any paths already built, so a failure
            		// part-way keeps the earlier paths.
            		lstPaths.Add(eWorkOffsetPathFactory.Create(Constants.UNKNOWN_VALUE, workOffsets));
            	}
                else
    			{
    				eResponse = exErrorMessage;
    			}
                DXLogger.Equipment("Error returning work offsets: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            
            return eResponse;
        }

        /// <summary>
        /// Handles an incoming message of type ToolOffsetsRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
        {
            List<ToolOffsetPath> lstPaths = new List<ToolOffsetPath>();
            OffsetMeasurementFactory eOffsetMeasurementFactory = new OffsetMeasurementFactory(p_version);
            OffsetTypeFactory eOffsetTypeFactory = new OffsetTypeFactory(p_version);
            ToolOffsetFactory eToolOffsetFactory = new ToolOffsetFactory(p_version);
            ToolOffsetPathFactory eToolOffsetPathFactory = new ToolOffsetPathFactory(p_version);
            ToolOffsetsResponseFactory eToolOffsetsResponseFactory = new ToolOffsetsResponseFactory(p_version);
            IDCIMessageProperties eDCIMessageProperties = p_request as IDCIMessageProperties;
            ADCIMessage eResponse = eToolOffsetsResponseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null, (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
            (eResponse as ToolOffsetsResponse).Paths = lstPaths;
            (eResponse as ToolOffsetsResponse).OriginMessageId = p_request.MessageId;
            (eResponse as ToolOffsetsResponse).RemoteEndpoint = p_request.RemoteEndpoint;

            //Create a list of one empty tool offset so that if any errors occur this is what will be returned in the response.
            List<OffsetMeasurement> eOffsetMeasurements = new List<OffsetMeasurement> { eOffsetMeasurementFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0) };
            List<OffsetType> eOffsetAttributes = new List<OffsetType> { eOffsetTypeFactory.Create(eOffsetMeasurements, Constants.UNKNOWN_VALUE) };
            List<ToolOffset> eListOfTools = new List<ToolOffset> { eToolOffsetFactory.Create(0, eOffsetAttributes) };
            
            try
            {
                foreach (string sPathName in this.GetPathNames(null))
                {
                    List<ToolOffset> eToolOffsets = new List<ToolOffset>();

                    DXLogger.Equipment("Defect 8842--ProcessToolOffsets()->Going to call GetTools()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    var eTools = this.m_oHeidenhainWrapper.GetTools();
                    DXLogger.Equipment("Defect 8842--ProcessToolOffsets()->Finished calling GetTools()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    if (eTools != null && eTools.Count > 0)
                    {
                        // Tools are sorted by id, and each one is reported with three offset
                        // types, each holding a geometry and a wear value in millimetres.
                        foreach (HeidenhainToolInfo eTool in eTools.OrderBy(x => x.id))
                        {
                            eOffsetAttributes = new List<OffsetType>();

                            eOffsetAttributes.Add(eOffsetTypeFactory.Create(new List<OffsetMeasurement>
                                                                            {
                                                                                eOffsetMeasurementFactory.Create("Geometry", "mm", decimal.Parse(eTool.Length.ToString())),
                                                                                eOffsetMeasurementFactory.Create("Wear", "mm", decimal.Parse(eTool.LengthDelta.ToString()))
                                                                            }, "Tool Length"));

                            eOffsetAttributes.Add(eOffsetTypeFactory.Create(new List<OffsetMeasurement>
                                                                            {
                                                                                eOffsetMeasurementFactory.Create("Geometry", "mm", decimal.Parse(eTool.Radius.ToString())),
                                                                                eOffsetMeasurementFactory.Create("Wear", "mm", decimal.Parse(eTool.RadiusDelta.ToString()))
                                                                            }, "Nose radius"));

                            eOffsetAttributes.Add(eOffsetTypeFactory.Create(new List<OffsetMeasurement>
                                                                            {
                                                                                eOffsetMeasurementFactory.Create("Geometry", "mm", decimal.Parse(eTool.RadiusToroidCutter.ToString())),
                                                                                eOffsetMeasurementFactory.Create("Wear", "mm", decimal.Parse(eTool.RadiusToroidCutterDelta.ToString()))
                                                                            }, "Cutter radius"));

                            eToolOffsets.Add(eToolOffsetFactory.Create(eTool.id, eOffsetAttributes));
                        }
                    }
                    // The tool table is not channel-specific, so every path repeats the same tools
                    // under its one-based name.
                    lstPaths.Add(eToolOffsetPathFactory.Create(incrementPath(sPathName), eToolOffsets));
                }
            }
            catch (Exception exc)
            {
                //Connection to Heidenhain TNC is lost [ConnectionError]
            	ADCIMessage exErrorMessage = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, exc);
            	if(exErrorMessage == null)
            	{
            		// The placeholder tool has id 0 and a single unknown measurement, so clients
            		// see a record instead of an empty path list.
            		lstPaths.Add(eToolOffsetPathFactory.Create(Constants.UNKNOWN_VALUE, eListOfTools));
            	}
                else
			    {
				  eResponse = exErrorMessage;
			    }
                
                DXLogger.Equipment("Error returning tool offsets: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eResponse;
        }

        /// <summary>
        /// Handles an incoming message of type VariableRequest.
        /// </summary>
        /// <param name="p_request">Incoming message.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public ADCIMessage ProcessVariables(VariableRequest p_request, string p_version)
        {
            // Same empty response as system variables; variables are not read from this
            // controller.
            return new CNCProgramResponseFactory(p_version).Create(p_request.MachineID, p_request.MachineName, new List<string>(), "", "");
        }
        #endregion

        #region Server to Client
        /// <summary>
        /// Gets a DataSubscriptionsNotification.
        /// </summary>
        /// <param name="p_subscription">The machine subscription. Contains the list of data subscriptions.</param>
        /// <param name="p_endpoint">The machine endpoint.</param>
        /// <param name="p_version">DCI protocol version.</param>
        /// <returns>Response message.</returns>
        public DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
        {
            // Returns null, so notifications for this controller come only from
            // GetSubscribedDiscreteData.
            return null;
        }

        /// <summary>
        /// Creates a dictionary collection of path (key) and list of discrete data (value) subscription data.
        /// </summary>
        /// <param name="p_subscription">Machine subscription.</param>
        /// <param name="p_paths">A list of paths to get discrete data for.</param>
        /// <param name="p_version">DCI version.</param>
        /// <returns>Dictionary collection of discrete data by incremented path name.</returns>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public Dictionary<string, DiscreteData> GetSubscribedDiscreteData(
            DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            Dictionary<string, DiscreteData> dcoolDiscreteData = new Dictionary<string, DiscreteData>();
            DiscreteDataFactory eDiscreteDataFactory = new DiscreteDataFactory(p_version);

            try
            {
                // The connection is reopened on every subscription poll. Open sets ConnectionState
                // from the wrapper's Connect result, and an exception from Connect goes straight
                // to the outer catch, which fills placeholders.
                Open();
                List<DCIStreamedDataSubscription> lstStreamedSubscription = p_subscription.StreamedDataSubscriptions;
                // Only subscriptions whose description matches a configured command type map are
                // processed. Subscriptions that are requested but not mapped are skipped without
                // any entry or error.
                IEnumerable<DCIStreamedDataSubscription> lstValidSubscriptions = lstStreamedSubscription?.Where
                    (x => m_maps.Any(y => y.Key.Equals(x.GetDescription())));

                if (lstValidSubscriptions != null && lstValidSubscriptions.Count() > 0)
                {

                    Dictionary<short, string> diCoolantOnOffs = null;


                    // A missing or empty path list falls back to the controller's channel ids.
                    // These are zero-based, so they match the keys the helpers return before the
                    // final shift.
                    if (p_paths == null || !p_paths.Any())
                    {
                        p_paths = this.GetPathNames(null);
                    }

                    // Pre-seeding every path makes sure a path the helpers skip still appears in
                    // the result with a blank DiscreteData. Duplicate names in p_paths throw here
                    // and end in the outer catch.
                    foreach (string p_sPath in p_paths)
                    {
                        dcoolDiscreteData.Add(p_sPath, eDiscreteDataFactory.Create());
                    }
                    // This list holds the subscription object itself. The coolant and program-stop
                    // helpers receive it but never read it.
                    List<object> lstCoolantOnOffs = new List<object> { p_subscription };
                    if (p_subscription != null && lstStreamedSubscription != null)
                    {
                        // The dictionary is created only when Line or LineNumber is subscribed.
                        // Those helpers read execution points from the wrapper directly and ignore
                        // its contents.
                        if (lstValidSubscriptions.Contains<DCIStreamedDataSubscription>(DCIStreamedDataSubscription.Line) ||
                            lstValidSubscriptions.Contains<DCIStreamedDataSubscription>(DCIStreamedDataSubscription.LineNumber))
                        {
                            diCoolantOnOffs = new Dictionary<short, string>();
                        }
                    }

                    if (p_subscription != null && p_subscription.StreamedDataSubscriptions?.Count > 0)
                    {
                        // These two stay null. The status and signal helpers therefore find no
                        // cached dictionary in the list they receive, and each one queries the
                        // wrapper per path.
                        Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>> diStatusInfo = null;
                        Dictionary<short, Dictionary<HeidenhainWrapper.Signals, string>> diSignals = null;
                    

                        DXLogger.Equipment("Defect 8842--GetSubscribedDiscreteData()->Going to call ReadNumberOfSpindles()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // This must run before the loop: GetSpindleSpeedsForPaths and
                        // GetSpindleLoadPercentsForPaths use NumberOfSpindles as their loop bound.
                        // The value is read from spindle index 0 and applied to every path.
                        m_iNumberOfSpindles = this.m_oHeidenhainWrapper.ReadNumberOfSpindles(0);
                        DXLogger.Equipment("Defect 8842--GetSubscribedDiscreteData()->Finished calling ReadNumberOfSpindles()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                        
                        foreach (DCIStreamedDataSubscription eSubscription in lstValidSubscriptions)
                        {
                            string sSubscriptionName = eSubscription.ToString();

                            try
                            {
                                switch (eSubscription)
                                {
                                    case DCIStreamedDataSubscription.ActiveAlarms:
                                        GetActiveAlarmsForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].ActiveAlarms = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.AxisPositions:
                                        List<KeyValuePair<string, List<AxisPositions>>> lstAxisPositions = GetAxisPositionsForPaths(new List<object> { p_subscription }, p_paths, p_version).ToList();
                                        lstAxisPositions.ForEach(x => dcoolDiscreteData[x.Key].AxisPositions = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.ControllerMode:
                                        List<KeyValuePair<string, string>> controllerModes = GetControllerModesForPaths(new List<object> { diStatusInfo }, p_paths, p_version).ToList();
                                        controllerModes.ForEach(x => dcoolDiscreteData[x.Key].ControllerMode = x.Value);
                                        break;
                                    
                                    case DCIStreamedDataSubscription.CoolantOnOff:
                                        GetCoolantOnOffsForPaths(lstCoolantOnOffs, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].CoolantOnOff = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.CycleStatus:
                                        GetCycleStatusesForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].CycleStatus = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.EstopState:
                                        List<KeyValuePair<string, string>> estopStates = GetEstopStatesForPaths(new List<object> { diStatusInfo }, p_paths, p_version).ToList();
                                        estopStates.ForEach(x => dcoolDiscreteData[x.Key].EstopState = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.FeedRateOverrides:
                                        GetFeedrateOverridesForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].FeedRateOverride = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.Line:
                                        List<KeyValuePair<string, string>> lines = GetLinesForPaths(new List<object> { diCoolantOnOffs }, p_paths, p_version).ToList();
                                        lines.ForEach(x => dcoolDiscreteData[x.Key].Line = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.LineNumber:
                                        List<KeyValuePair<string, string>> lineNumbers = GetLineNumbersForPaths(new List<object> { diCoolantOnOffs }, p_paths, p_version).ToList();
                                        lineNumbers.ForEach(x => dcoolDiscreteData[x.Key].LineNumber = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.MainProgram:
                                        GetMainProgramsForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].MainProgram = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.PathFeedRates:
                                        GetPathFeedRatesForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].PathFeedRate = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.ProgramName:
                                        GetProgramNamesForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].ProgramName = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.ProgramStop:
                                        GetProgramStopsForPaths(lstCoolantOnOffs, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].ProgramStop = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.RapidOverride:
                                        GetRapidOverridesForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].RapidOverride = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.RunningState:
                                        List<KeyValuePair<string, string>> runningStates = GetRunningStatesForPaths(new List<object> {diStatusInfo}, p_paths, p_version).ToList();
                                        runningStates.ForEach(x => dcoolDiscreteData[x.Key].RunningState = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.SingleBlock:
                                        List<KeyValuePair<string, string>> singleBlocks = GetSingleBlocksForPaths(new List<object> { diSignals }, p_paths, p_version).ToList();
                                        singleBlocks.ForEach(x => dcoolDiscreteData[x.Key].SingleBlock = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.SpindleDirections:
                                        GetSpindleDirectionsForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].SpindleDirections = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.SpindleLoadPercents:
                                        GetSpindleLoadPercentsForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => (dcoolDiscreteData[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).SpindleLoadPercents = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.SpindleOverrides:
                                        GetSpindleOverridesForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].SpindleOverrides = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.SpindleSpeeds:
                                        GetSpindleSpeedsForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].SpindleSpeeds = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.SubProgram:
                                        GetSubProgramsForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].SubProgram = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.ToolId:
                                        GetToolIdsForPaths(null, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].ToolId = x.Value);
                                        break;

                                    case DCIStreamedDataSubscription.ToolOffsets:
                                        DXLogger.Equipment("Defect 8842--GetSubscribedDiscreteData()->Going to call GetActiveTool()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                        int iActiveTool = this.m_oHeidenhainWrapper.GetActiveTool();
                                        string sActiveTool = iActiveTool.ToString();
                                        DXLogger.Equipment("Defect 8842--GetSubscribedDiscreteData()->Finished calling GetActiveTool()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                        DXLogger.Equipment("Defect 8842--GetSubscribedDiscreteData()->Going to call GetTableRowData()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                        // The key has the form TOOL\T\'<n>' using the active tool
                                        // number, for example TOOL\T\'5' for tool 5. The row comes
                                        // back as a flat list of columns that the offset helpers
                                        // read by position.
                                        var oRowData = this.m_oHeidenhainWrapper.GetTableRowData("TOOL\\T\\'" + sActiveTool + "'").ToList<object>();
                                        DXLogger.Equipment("Defect 8842--GetSubscribedDiscreteData()->Finished calling GetTableRowData()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                        // Both offsets come from the same tool row. A
                                        // ToolDiameterOffset subscription therefore fills
                                        // ToolLengthOffset too, and there is no separate case for
                                        // the length offset.
                                        GetToolDiameterOffsetsForPaths(oRowData, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].ToolDiameterOffset = x.Value);
                                        GetToolLengthOffsetsForPaths(oRowData, p_paths, p_version)
                                            .ToList()
                                            .ForEach(x => dcoolDiscreteData[x.Key].ToolLengthOffset = x.Value);
                                        break;
                                }
                            }
                            catch (Exception exc)
                            {
                                DXLogger.Equipment(
                                    new Exception("ERROR: Discrete \"" + sSubscriptionName + "\": " + exc.Message), m_sParentName,
                                    LogHelper.EquipmentAppenderType.DCI,
                                    m_sParentGuid);                               
                                // Rethrowing here ends the whole loop. The outer catch then
                                // replaces every path's data with placeholders, so one failing
                                // field also discards the fields already read on this poll.
                                throw exc;
                            }
                        }
                    }                  
                }
            }
            catch (Exception exc)
            {
                // p_paths can still be null or empty here if the exception happened before the
                // fallback to GetPathNames. A single placeholder path keeps the response from
                // being empty.
                if (p_paths == null)
                {
                    p_paths = new List<string>();
                }
                if (p_paths.Count == 0)
                {
                    p_paths.Add(Constants.UNKNOWN_VALUE);
                }

                foreach (string sPath in p_paths)
                {
                    // The indexer overwrites the blank entries seeded earlier, so paths that
                    // already have partial data lose it too. Only fields the client subscribed to
                    // are filled; all others stay null.
                    dcoolDiscreteData[sPath] = getEmptyDiscrete(p_subscription, p_version);
                }

                // The stack trace goes into the log because this catch can hide exceptions
                // rethrown from any field case above.
                DXLogger.Equipment("Error occurred getting subscribed discrete data: " + exc.Message + Environment.NewLine +
                                   exc.StackTrace, m_sParentName, LogHelper.EquipmentAppenderType.DCI,
                                   m_sParentGuid);
            }

            // The shift is done once, on the finished dictionary, so the per-field helpers above
            // all work with the controller's zero-based channel ids. The lambdas that index
            // dcoolDiscreteData by x.Key depend on those raw ids.
            Dictionary<string, DiscreteData> dcoolDiscreteDataIncremented = new Dictionary<string, DiscreteData>();
            foreach (KeyValuePair<string, DiscreteData> deData in dcoolDiscreteData)
            {
                // Every key is shifted here, including keys from the failure branch. Numeric path
                // "0" becomes "1", and a non-numeric key such as the unknown placeholder passes
                // through unchanged. Callers must look up results by the shifted name.
                dcoolDiscreteDataIncremented.Add(incrementPath(deData.Key), deData.Value);
            }
           
            return dcoolDiscreteDataIncremented;          
        }

        /// <summary>
        /// Gets dictionary collection of active alarms for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of active alarm lists by path name.</returns>
        public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<Alarm>> lstAlarms;

            try
            {
                lstAlarms = new Dictionary<string, List<Alarm>>();
                foreach (string sPathName in p_lstPaths)
                {
                    List<Alarm> lstCurrentAlarms = new List<Alarm>();
                    try
                    {                 
                        DXLogger.Equipment("Defect 8842--GetActiveAlarmsForPaths()->Going to call GetErrors()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // The error list is controller-wide, so each path repeats the same query
                        // and gets the same alarms.
                        var oErrors = this.m_oHeidenhainWrapper.GetErrors();
                        DXLogger.Equipment("Defect 8842--GetActiveAlarmsForPaths()->Finished calling GetErrors()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        if (oErrors != null && oErrors.Count > 0)
                        {
                            lstCurrentAlarms = (oErrors
                                                .Where(x => !string.IsNullOrEmpty(x.NumberAsText)) //Only return errors that have a NumberAsText value....
                                                .Select(x => new Alarm
                                                {
                                                    Code = x.NumberAsText, //...which will be the code in the response.
                                                    Description = x.Text
                                                }).ToList());
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failed read gives this path one alarm with unknown code and text, so
                        // clients can tell "could not read" apart from "no alarms".
                        Alarm eAlarm = new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
                        lstCurrentAlarms = new List<Alarm> { eAlarm };

                        DXLogger.Equipment("Error returning active alarm for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                    }
                    lstAlarms.Add(sPathName, lstCurrentAlarms);
                }
            }
            catch (Exception exc)
            {
                AlarmFactory eAlarmFactory = new AlarmFactory(p_version);
                lstAlarms = new Dictionary<string, List<Alarm>>();
                foreach (string sPathName in p_lstPaths)
                {
                    // The outer fallback uses the code "UNAVAILABLE" instead of the unknown value,
                    // so its placeholder differs from the per-path one above.
                    lstAlarms.Add(sPathName, new List<Alarm> { eAlarmFactory.Create("UNAVAILABLE", Constants.UNKNOWN_VALUE) });
                }

                DXLogger.Equipment("Error returning active alarms: " + exc.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return lstAlarms;
        }

        /// <summary>
        /// Gets dictionary collection of axis feedrates for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of axis feedrate lists by path name.</returns>
        public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            // Axis feed rates are not read for this controller. The empty result leaves the
            // pre-seeded value unchanged.
            return new Dictionary<string, List<AxisFeedrate>>();
        }

        /// <summary>
        /// Gets dictionary collection of path feedrates for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of path feedrates by path name.</returns>
        public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eFeeds;

            try
            {
                eFeeds = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    string sFeed;
                    try
                    {                       
                        DXLogger.Equipment("Defect 8842--GetPathFeedRatesForPaths()->Going to call GetPathFeedRate()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // A path name that does not parse as a short throws here and becomes the
                        // unknown placeholder for that path only.
                        sFeed = this.m_oHeidenhainWrapper.GetPathFeedRate(short.Parse(sPathName));
                        DXLogger.Equipment("Defect 8842--GetPathFeedRatesForPaths()->Finished calling GetPathFeedRate()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    catch (Exception exc)
                    {
                        sFeed = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning path feed rate for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                    }
                    eFeeds.Add(sPathName, sFeed);
                }
            }
            catch (Exception exc)
            {
                eFeeds = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eFeeds.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning path feed rate: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eFeeds;
        }

        /// <summary>
        /// Gets dictionary collection of axis feedrate types for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of axis feedrate type dictionary by path name.</returns>
        public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of axis positions for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of axis positions by path name.</returns>
        public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<AxisPositions>> eAxisPositions = new Dictionary<string, List<AxisPositions>>();
            AxisPositionsFactory eAxisPositionsFactory = new AxisPositionsFactory(p_version);
            AxisPositions eEmptyAxisPositions = eAxisPositionsFactory.Create();
            eEmptyAxisPositions.Axis = Constants.UNKNOWN_VALUE;
            List<AxisPositions> lstEmptyAxisPositions = new List<AxisPositions> { eEmptyAxisPositions }; //Create a list of one empty axis position so that if any errors occur this is what will be returned in the response.
            
            try
            {
                try
                {
                    foreach (string sPathName in p_lstPaths)
                    {
                        DXLogger.Equipment("Defect 8842--GetAxisPositionsForPaths()->Going to call GetCutterLocation()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // Positions are fetched per channel with the raw zero-based id. The
                        // indexer means a repeated path name simply overwrites the earlier entry.
                        eAxisPositions[sPathName] = this.m_oHeidenhainWrapper.GetCutterLocation(int.Parse(sPathName));
                        DXLogger.Equipment("Defect 8842--GetAxisPositionsForPaths()->Finished calling GetCutterLocation()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                }
                catch (Exception exc)
                {
                    // A failure on any path resets all requested paths to the shared empty list,
                    // including paths that were already read. The same list instance is shared by
                    // all of them.
                    foreach (string sPathName in p_lstPaths)
                    {
                        eAxisPositions[sPathName] = lstEmptyAxisPositions;

                        DXLogger.Equipment("Error returning axis positions for path: \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                    }
                }
            }
            catch (Exception exc)
            {
                eAxisPositions = new Dictionary<string, List<AxisPositions>>();
                foreach (string sPathName in p_lstPaths)
                {
                    eAxisPositions.Add(sPathName, lstEmptyAxisPositions);
                }

                DXLogger.Equipment("Error returning axis feed type: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eAxisPositions;
        }

        /// <summary>
        /// Gets dictionary collection of block numbers for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of block numbers by path name.</returns>
        public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of block skips for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of block skips by path name.</returns>
        public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of controller modes for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of controller modes by path name.</returns>
        public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eControllerModes = new Dictionary<string, string>();

            try
            {
                // A null or empty list skips everything and returns an empty dictionary. It does
                // not query the controller and does not fill placeholders.
                if (p_lstTools != null && p_lstTools.Count > 0)
                {
                    // A status dictionary passed in by the caller is reused, so each path needs
                    // only one controller query. When the list holds no such dictionary, each path
                    // queries the wrapper for the controller mode only.
                    Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>> diStatusInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>) as Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>;

                    if (diStatusInfo == null) //Perform query if no existing data was supplied.
                    {
                        diStatusInfo = new Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>();
                        foreach (string sPathName in p_lstPaths)
                        {
                            short axisID = 0;
                            Dictionary<HeidenhainWrapper.StatusInfoMembers, string> StatusInfoValue;
                            try
                            {
                                axisID = short.Parse(sPathName);
                                DXLogger.Equipment("Defect 8842--GetControllerModesForPaths()->Going to call GetStatusInfoValues()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                StatusInfoValue = this.m_oHeidenhainWrapper.GetStatusInfoValues(true, false, false);//{ "ControllerMode", "EStopState", "RunningState" }
                                DXLogger.Equipment("Defect 8842--GetControllerModesForPaths()->Finished calling GetStatusInfoValues()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            }
                            catch (Exception exc)
                            {
                                // The fallback fills all three members so that the ToDictionary
                                // lookup below never hits a missing key for a path that failed.
                                StatusInfoValue = new Dictionary<HeidenhainWrapper.StatusInfoMembers, string>
                                                {{HeidenhainWrapper.StatusInfoMembers.ControllerMode, Constants.UNKNOWN_VALUE}, {HeidenhainWrapper.StatusInfoMembers.EstopState, Constants.UNKNOWN_VALUE}, {HeidenhainWrapper.StatusInfoMembers.RunState, Constants.UNKNOWN_VALUE}};

                                DXLogger.Equipment(
                                    "Error returning controller mode for path \"" + sPathName + "\": " + exc.Message + ".",
                                    m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            }
                            // Keys are the parsed channel numbers. A path that does not parse is
                            // stored under 0, and a second such path throws on Add, which sends
                            // the method to its outer catch.
                            diStatusInfo.Add(axisID, StatusInfoValue);
                        }
                    }

                    // This method returns keys from short.ToString, so path "01" comes back as
                    // "1".
                    eControllerModes = diStatusInfo.ToDictionary(x => x.Key.ToString(), y => y.Value[HeidenhainWrapper.StatusInfoMembers.ControllerMode]);
                }
            }
            catch (Exception exc)
            {
                eControllerModes = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eControllerModes.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning controller mode: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eControllerModes;
        }

        /// <summary>
        /// Gets dictionary collection of coolant on/off for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of coolant on/off by path name.</returns>
        public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eCoolantOnOffs;

            try
            {
                eCoolantOnOffs = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    string sCoolantStatus;
                    try
                    {
                        DXLogger.Equipment("Defect 8842--GetCoolantOnOffsForPaths()->Going to call GetCoolantOnOffStatus()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        string bCoolantStatus = this.m_oHeidenhainWrapper.GetCoolantOnOffStatus();
                        DXLogger.Equipment("Defect 8842--GetCoolantOnOffsForPaths()->Finished calling GetCoolantOnOffStatus()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        bool bIsRunning = false;
                        // Boolean replies are mapped to "1" or "0". Any other reply text is
                        // forwarded as-is, and a null reply is stored as null.
                        if (bool.TryParse(bCoolantStatus, out bIsRunning))
                            sCoolantStatus = bIsRunning ? "1" : "0";
                        else
                            sCoolantStatus = bCoolantStatus;
                    }
                    catch (Exception exc)
                    {
                        sCoolantStatus = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning coolant on/offs for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    eCoolantOnOffs.Add(sPathName, sCoolantStatus);
                }
            }
            catch (Exception exc)
            {
                eCoolantOnOffs = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eCoolantOnOffs.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning coolant on/off: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eCoolantOnOffs;
        }

        /// <summary>
        /// Gets dictionary collection of cycle statuses for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of cycle statuses by path name.</returns>
        public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eCycleStatuses;

            try
            {
                eCycleStatuses = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    string sCycleStatus;
                    try
                    {
                        DXLogger.Equipment("Defect 8842--GetCycleStatusesForPaths()->Going to call GetProgramStatus()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        string eStatus = this.m_oHeidenhainWrapper.GetProgramStatus();
                        DXLogger.Equipment("Defect 8842--GetCycleStatusesForPaths()->Finished calling GetProgramStatus()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // Cycle status is "1" only when the program status is exactly "Start".
                        // Every other status, including null, gives "0".
                        sCycleStatus = eStatus == "Start" ? "1" : "0";                        
                    }
                    catch (Exception exc)
                    {
                        sCycleStatus = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning cycle status for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    eCycleStatuses.Add(sPathName, sCycleStatus);
                }
            }
            catch (Exception exc)
            {
                eCycleStatuses = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eCycleStatuses.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning cycle status: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eCycleStatuses;
        }

        /// <summary>
        /// Gets dictionary collection of dry runs by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of dry runs by path name.</returns>
        public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of estop states for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of estop states by path name.</returns>
        public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eEstopStates = new Dictionary<string, string>();

            try
            {
                // Same as the controller mode: a null or empty list returns an empty dictionary
                // without querying.
                if (p_lstTools != null && p_lstTools.Count > 0)
                {
                    Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>> diStatusInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>) as Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>;

                    if (diStatusInfo == null) //Perform query if no existing data was supplied.
                    {
                        diStatusInfo = new Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>();
                        foreach (string sPathName in p_lstPaths)
                        {
                            short axisID = 0;
                            Dictionary<HeidenhainWrapper.StatusInfoMembers, string> StatusInfoValue;
                            try
                            {
                                axisID = short.Parse(sPathName);
                                DXLogger.Equipment("Defect 8842--GetEstopStatesForPaths()->Going to call GetStatusInfoValues()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                // Only the estop flag is requested. The lookup below reads the
                                // EstopState member, which the wrapper is expected to fill when
                                // that flag is set.
                                StatusInfoValue = this.m_oHeidenhainWrapper.GetStatusInfoValues(false, true, false);//{ "ControllerMode", "EStopState", "RunningState" }
                                DXLogger.Equipment("Defect 8842--GetEstopStatesForPaths()->Finished calling GetStatusInfoValues()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            }
                            catch (Exception exc)
                            {
                                StatusInfoValue = new Dictionary<HeidenhainWrapper.StatusInfoMembers, string>
                                                {{HeidenhainWrapper.StatusInfoMembers.ControllerMode, Constants.UNKNOWN_VALUE}, {HeidenhainWrapper.StatusInfoMembers.EstopState, Constants.UNKNOWN_VALUE}, {HeidenhainWrapper.StatusInfoMembers.RunState, Constants.UNKNOWN_VALUE}};

                                DXLogger.Equipment(
                                    "Error returning estop state for path \"" + sPathName + "\": " + exc.Message + ".",
                                    m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            }
                            diStatusInfo.Add(axisID, StatusInfoValue);
                        }
                    }

                    eEstopStates = diStatusInfo.ToDictionary(x => x.Key.ToString(), y => y.Value[HeidenhainWrapper.StatusInfoMembers.EstopState]);
                }
            }
            catch (Exception exc)
            {
                eEstopStates = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eEstopStates.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning estop state: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eEstopStates;
        }

        /// <summary>
        /// Gets dictionary collection of feedrate overrides for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of feedrate overrides by path name.</returns>
        public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eFeedOverrides;

            try
            {
                eFeedOverrides = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    string sFeedOverride;
                    try
                    {
                        DXLogger.Equipment("Defect 8842--GetFeedrateOverridesForPaths()->Going to call GetOverrideInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        Dictionary<string, string> eOverrides = this.m_oHeidenhainWrapper.GetOverrideInfo();
                        DXLogger.Equipment("Defect 8842--GetFeedrateOverridesForPaths()->Finished calling GetOverrideInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // The override table is keyed by name. If the "Feed" key is missing, a
                        // KeyNotFoundException turns just this path into the unknown placeholder.
                        sFeedOverride = eOverrides["Feed"];
                    }
                    catch (Exception exc)
                    {
                        sFeedOverride = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning feedrate override for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                    }
                    eFeedOverrides.Add(sPathName, sFeedOverride);
                }
            }
            catch (Exception exc)
            {
                eFeedOverrides = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eFeedOverrides.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning feedrate override: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eFeedOverrides;
        }

        /// <summary>
        /// Gets dictionary collection of lines for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of lines by path name.</returns>
        public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eLines;

            try
            {
                eLines = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    // The execution point is read once per path, but the wrapper call takes no
                    // channel, so every path receives the same controller-wide value.
                    List<HeidenhainProgramInfo> lstExecutionPoint = GetExecutionPointData();
                    // Line is reported only when the wrapper returns more than one execution
                    // layer. In that case the last, innermost layer is used. With a single layer
                    // the path gets no entry here, and the pre-seeded blank value is kept.
                    if (lstExecutionPoint != null && lstExecutionPoint.Count > 1)
                    {
                        eLines.Add(sPathName,
                                   lstExecutionPoint
                                   .LastOrDefault()
                                   .Line);
                    }
                }

            }
            catch (Exception exc)
            {
                eLines = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eLines.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning lines: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eLines;
        }

        /// <summary>
        /// Gets dictionary collection of line numbers for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of line numbers by path name.</returns>
        public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eLineNumbers;

            try
            {
                eLineNumbers = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    List<HeidenhainProgramInfo> lstExecutionPoint = GetExecutionPointData();
                    // The same more-than-one-layer rule as Line. LineNumber comes from the
                    // innermost layer.
                    if (lstExecutionPoint != null && lstExecutionPoint.Count > 1)
                    {
                        eLineNumbers.Add(sPathName,
                                         lstExecutionPoint
                                         .LastOrDefault()
                                         .LineNumber.ToString());
                    }
                }

            }
            catch (Exception exc)
            {
                eLineNumbers = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eLineNumbers.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning line number: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eLineNumbers;

        }

        /// <summary>
        /// Gets dictionary collection of main programs for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of main programs by path name.</returns>
        public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eMainPrograms;

            try
            {
                eMainPrograms = new Dictionary<string, string>();
                if (p_lstPaths != null && p_lstPaths.Count > 0)
                {
                    foreach (string sPathName in p_lstPaths)
                    {
                        List<HeidenhainProgramInfo> lstExecutionPoint = GetExecutionPointData();
                        // The main program is the first (outermost) execution layer. A single
                        // layer is enough.
                        if (lstExecutionPoint != null && lstExecutionPoint.Count > 0)
                        {
                            eMainPrograms.Add(sPathName,
                                              lstExecutionPoint
                                              .FirstOrDefault()
                                              .ProgramName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                eMainPrograms = new Dictionary<string, string>();
                foreach (string variable in p_lstPaths)
                {
                    eMainPrograms.Add(variable, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning main program: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

            }

            return eMainPrograms;
        }

        /// <summary>
        /// Gets dictionary collection of optional stops for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of optional stops by path name.</returns>
        public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of optional stop button engageds for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of optional stop button engageds by path name.</returns>
        public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of optional stop statuses for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of optional stop states by path name.</returns>
        public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of rapid overrides for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of rapid overrides by path name.</returns>
        public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eRapidOverrides;

            try
            {
                eRapidOverrides = new Dictionary<string, string>();

                foreach (string sPathName in p_lstPaths)
                {
                    string iRapidOverride;
                    try
                    {
                        DXLogger.Equipment("Defect 8842--GetRapidOverridesForPaths()->Going to call GetOverrideInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        Dictionary<string, string> eOverrides = this.m_oHeidenhainWrapper.GetOverrideInfo();
                        DXLogger.Equipment("Defect 8842--GetRapidOverridesForPaths()->Finished calling GetOverrideInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // Reads the "Rapid" entry from the same override table. A missing key
                        // gives the unknown placeholder for this path only.
                        iRapidOverride = eOverrides["Rapid"];
                    }
                    catch (Exception exc)
                    {
                        iRapidOverride = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning rapid override for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }

                    eRapidOverrides.Add(sPathName, iRapidOverride);
                }
            }
            catch (Exception exc)
            {
                eRapidOverrides = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eRapidOverrides.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning rapid override: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eRapidOverrides;
        }

        /// <summary>
        /// Gets dictionary collection of program names for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of program names by path name.</returns>
        public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eProgramNames;

            try
            {
                eProgramNames = new Dictionary<string, string>();
                if (p_lstPaths != null && p_lstPaths.Count > 0)
                {
                    foreach (string sPathName in p_lstPaths)
                    {
                        List<HeidenhainProgramInfo> lstExecutionPoints = GetExecutionPointData();
                        if (lstExecutionPoints != null && lstExecutionPoints.Count > 0)
                        {
                            // The program name comes from the last (innermost) layer. Names
                            // starting with "<" are kept whole. All other names lose their
                            // directory and extension; for example, a path ending in "PART1.H"
                            // gives "PART1".
                            string sProgName = lstExecutionPoints.LastOrDefault().ProgramName;
                            if (!sProgName.StartsWith("<"))
                                sProgName = Path.GetFileNameWithoutExtension(sProgName);
                            eProgramNames.Add(sPathName, sProgName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                eProgramNames = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eProgramNames.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning program name: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eProgramNames;
        }

        /// <summary>
        /// Gets dictionary collection of program stops for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of program stops by path name.</returns>
        public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eProgramStops;

            try
            {
                eProgramStops = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    string eStop;
                    try
                    {
                        DXLogger.Equipment("Defect 8842--GetProgramStopsForPaths()->Going to call GetProgramStatus()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        string programstop = this.m_oHeidenhainWrapper.GetProgramStatus();
                        DXLogger.Equipment("Defect 8842--GetProgramStopsForPaths()->Finished calling GetProgramStatus()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // Program stop is "1" only for an exact "Stop". Paused or idle states give
                        // "0", so this is not the reverse of cycle status.
                        eStop = (programstop == "Stop") ? "1" : "0";
                    }
                    catch (Exception exc)
                    {
                        eStop = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning program stops for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                    }
                    eProgramStops.Add(sPathName, eStop);
                }
            }
            catch (Exception exc)
            {
                eProgramStops = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eProgramStops.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning program stop: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eProgramStops;
        }

        /// <summary>
        /// Gets dictionary collection of running states for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of running states by path name.</returns>
        public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            try
            {
                // This method does not check p_lstTools for null. A null list throws here, and
                // every path is reported as unknown.
                Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>> diStatusInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>) as Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>;
                Dictionary<string, string> eRunningStates = new Dictionary<string, string>();

                if (diStatusInfo == null) //Perform query if no existing data was supplied.
                {
                    diStatusInfo = new Dictionary<short, Dictionary<HeidenhainWrapper.StatusInfoMembers, string>>();
                    foreach (string sPathName in p_lstPaths)
                    {
                        short axisID = 0;
                        Dictionary<HeidenhainWrapper.StatusInfoMembers, string> StatusInfoValue;
                        try
                        {
                            axisID = short.Parse(sPathName);
                            DXLogger.Equipment("Defect 8842--GetRunningStatesForPaths()->Going to call GetStatusInfoValues()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            // Only the running state is requested. The fallback dictionary below
                            // has all three keys, so the lookup cannot fail for a path whose query
                            // threw.
                            StatusInfoValue = this.m_oHeidenhainWrapper.GetStatusInfoValues(false, false, true);//{ "ControllerMode", "EStopState", "RunningState" }
                            DXLogger.Equipment("Defect 8842--GetRunningStatesForPaths()->Finished calling GetStatusInfoValues()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        }
                        catch (Exception exc)
                        {
                            StatusInfoValue = new Dictionary<HeidenhainWrapper.StatusInfoMembers, string>
                                            {{HeidenhainWrapper.StatusInfoMembers.ControllerMode, Constants.UNKNOWN_VALUE}, {HeidenhainWrapper.StatusInfoMembers.EstopState, Constants.UNKNOWN_VALUE}, {HeidenhainWrapper.StatusInfoMembers.RunState, Constants.UNKNOWN_VALUE}};

                            DXLogger.Equipment(
                                "Error returning running state for path \"" + sPathName + "\": " + exc.Message + ".",
                                m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        }
                        diStatusInfo.Add(axisID, StatusInfoValue);
                    }
                }

                eRunningStates = diStatusInfo.ToDictionary(x => x.Key.ToString(), y => y.Value[HeidenhainWrapper.StatusInfoMembers.RunState]);

                return eRunningStates;
            }
            catch (Exception exc)
            {
                Dictionary<string, string> empty = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    empty.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning running state: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                return empty;
            }
        }

        /// <summary>
        /// Gets dictionary collection of single block for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of single block by path name.</returns>
        public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eSingleBlocks = new Dictionary<string, string>();

            try
            {
                // A null or empty list returns an empty dictionary. The discrete poll always
                // passes a one-element list, so the query path is the one used there.
                if (p_lstTools != null && p_lstTools.Count > 0)
                {

                    Dictionary<short, Dictionary<HeidenhainWrapper.Signals, string>> diStatusInfo = p_lstTools.FirstOrDefault(x => x is Dictionary<short, Dictionary<HeidenhainWrapper.Signals, string>>) as Dictionary<short, Dictionary<HeidenhainWrapper.Signals, string>>;

                    if (diStatusInfo == null) //Perform query if no existing data was supplied.
                    {

                        diStatusInfo = new Dictionary<short, Dictionary<HeidenhainWrapper.Signals, string>>();
                        foreach (string sPathName in p_lstPaths)
                        {
                            short axisID = 0;
                            Dictionary<HeidenhainWrapper.Signals, string> StatusInfoValue;
                            try
                            {
                                axisID = short.Parse(sPathName);
                                DXLogger.Equipment("Defect 8842--GetSingleBlocksForPaths()->Going to call GetSignals()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                StatusInfoValue = this.m_oHeidenhainWrapper.GetSignals();
                                DXLogger.Equipment("Defect 8842--GetSingleBlocksForPaths()->Finished calling GetSignals()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            }
                            catch (Exception exc)
                            {
                                // All three signal keys are seeded so the SingleBlock lookup cannot
                                // throw for a path whose read failed.
                                StatusInfoValue = new Dictionary<HeidenhainWrapper.Signals, string>
                                                {
                                                    {HeidenhainWrapper.Signals.Mode, Constants.UNKNOWN_VALUE},
                                                    {HeidenhainWrapper.Signals.OptionalBlockSkip, Constants.UNKNOWN_VALUE},
                                                    {HeidenhainWrapper.Signals.SingleBlock, Constants.UNKNOWN_VALUE}
                                                };

                                DXLogger.Equipment(
                                    "Error returning single block for path \"" + sPathName + "\": " + exc.Message + ".",
                                    m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            }
                            diStatusInfo.Add(axisID, StatusInfoValue);
                        }
                    }

                    // Single block is read from the SingleBlock signal value and passed through
                    // unconverted.
                    eSingleBlocks = diStatusInfo.ToDictionary(x => x.Key.ToString(), y => y.Value[HeidenhainWrapper.Signals.SingleBlock]);
                }
            }
            catch (Exception exc)
            {
                eSingleBlocks = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eSingleBlocks.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning single block: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eSingleBlocks;
        }

        /// <summary>
        /// Gets dictionary collection of spindle directions for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of spindle directions by path name.</returns>
        public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> eSpindleDirections;

            try
            {
                eSpindleDirections = new Dictionary<string, List<string>>();
                foreach (string sPathName in p_lstPaths)
                {
                    short axisID = 0;
                    List<string> lstSpindleDirections;
                    try
                    {
                        axisID = short.Parse(sPathName);
                        DXLogger.Equipment("Defect 8842--GetSpindleDirectionsForPaths()->Going to call GetSpindleDirections()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        // Directions are read per channel, and an empty list from the wrapper is
                        // passed through.
                        lstSpindleDirections = this.m_oHeidenhainWrapper.GetSpindleDirections(axisID);
                        DXLogger.Equipment("Defect 8842--GetSpindleDirectionsForPaths()->Finished calling GetSpindleDirections()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    catch (Exception exc)
                    {
                        lstSpindleDirections = new List<string> { Constants.UNKNOWN_VALUE };

                        DXLogger.Equipment("Error returning spindle directions for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    // The dictionary key comes from the parsed path. The lambda in the caller
                    // indexes by this key, so it must match a seeded path name.
                    eSpindleDirections.Add(axisID.ToString(), lstSpindleDirections);
                }
            }
            catch (Exception exc)
            {
                eSpindleDirections = new Dictionary<string, List<string>>();
                foreach (string variable in p_lstPaths)
                {
                    eSpindleDirections.Add(variable, new List<string> { Constants.UNKNOWN_VALUE });
                }

                DXLogger.Equipment("Error returning spindle directions: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eSpindleDirections;
        }

        /// <summary>
        /// Gets dictionary collection of spindle loads for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of spindle loads by path name.</returns>
        public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Gets dictionary collection of load meter percents for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of load meter percents by path name.</returns>
        public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> eLoadMeterPercents;

            try
            {
                eLoadMeterPercents = new Dictionary<string, List<string>>();
                foreach (string sPathName in p_lstPaths)
                {
                    short axisID = 0;
                    List<string> lstPercents = new List<string>();
                    try
                    {                        
                        // Same spindle count rule as speeds. The path is parsed so that each
                        // path is stored under its own key.
                        axisID = short.Parse(sPathName);
                        for (short iSpindleCount = 0; iSpindleCount < NumberOfSpindles; iSpindleCount++)
                        {
                            lstPercents.Add(this.m_oHeidenhainWrapper.GetSpindleLoadMeterPercent(iSpindleCount));
                        }
                    }
                    catch (Exception exc)
                    {
                        lstPercents = new List<string> { Constants.UNKNOWN_VALUE };

                        DXLogger.Equipment("Error returning spindle load meter percents for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    eLoadMeterPercents.Add(axisID.ToString(), lstPercents);
                }
            }
            catch (Exception exc)
            {
                eLoadMeterPercents = new Dictionary<string, List<string>>();
                foreach (string variable in p_lstPaths)
                {
                    eLoadMeterPercents.Add(variable, new List<string> { Constants.UNKNOWN_VALUE });
                }

                DXLogger.Equipment("Error returning spindle load meter percents: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eLoadMeterPercents;
        }

        /// <summary>
        /// Gets dictionary collection of spindle overrides for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of spindle overrides by path name.</returns>
        public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> eSpindleOverrides;

            try
            {
                eSpindleOverrides = new Dictionary<string, List<string>>();
                foreach (string sPathName in p_lstPaths)
                {
                    List<string> lstSpindleSpeedOverride = new List<string>();
                    try
                    {
                        DXLogger.Equipment("Defect 8842--GetSpindleOverridesForPaths()->Going to call GetAxes()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        var eRealAxes = this.m_oHeidenhainWrapper.GetAxes();
                        DXLogger.Equipment("Defect 8842--GetSpindleOverridesForPaths()->Finished calling GetAxes()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        if (eRealAxes != null && eRealAxes.Count > 0)
                        {
                            //If eRealAxes is null don't try to loop through it
                            foreach (string sName in p_lstPaths)
                            {
                                // Every requested path is scanned again inside the per-path loop.
                                // With paths "0" and "1", having 1 and 2 spindles, each path's
                                // list gets 3 "Speed" values, all from the same controller-wide
                                // override.
                                short axisCount = short.Parse(eRealAxes.Where(x => x.ChannelId.ToString() == sName && x.AxisType == "Spindle").Count().ToString());
                                for (short i = 0; i < axisCount; i++)
                                {
                                    DXLogger.Equipment("Defect 8842--GetSpindleOverridesForPaths()->Going to call GetOverrideInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                    // The override call takes no spindle index, so every entry in
                                    // the list is the same speed override.
                                    lstSpindleSpeedOverride.Add(this.m_oHeidenhainWrapper.GetOverrideInfo()["Speed"]);
                                    DXLogger.Equipment("Defect 8842--GetSpindleOverridesForPaths()->Finished calling GetOverrideInfo()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                                }                                
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        lstSpindleSpeedOverride = new List<string> { Constants.UNKNOWN_VALUE };

                        DXLogger.Equipment("Error returning spindle overrides for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    eSpindleOverrides.Add(sPathName, lstSpindleSpeedOverride);
                }
            }
            catch (Exception exc)
            {
                eSpindleOverrides = new Dictionary<string, List<string>>();
                foreach (string variable in p_lstPaths)
                {
                    eSpindleOverrides.Add(variable, new List<string> { Constants.UNKNOWN_VALUE });
                }

                DXLogger.Equipment("Error returning spindle overrides: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eSpindleOverrides;
        }

        /// <summary>
        /// Gets dictionary collection of spindle speeds for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of spindle speeds by path name.</returns>
        public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, List<string>> eSpindleSpeeds;

            try
            {
                eSpindleSpeeds = new Dictionary<string, List<string>>();
                foreach (string sPathName in p_lstPaths)
                {
                    short axisID = 0;
                    List<string> lstSpindleSpeeds = new List<string>();
                    try
                    {
                        axisID = short.Parse(sPathName);
                        // The loop runs NumberOfSpindles times, and that value is set only by the
                        // subscription poll. If GetSubscribedDiscreteData has not run, the count
                        // is 0 and the list is empty.
                        for (short iSpindleCount = 0; iSpindleCount < NumberOfSpindles; iSpindleCount++)
                        {
                            DXLogger.Equipment("Defect 8842--GetSpindleSpeedsForPaths()->Going to call GetSpindleSpeed()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                            lstSpindleSpeeds.Add(this.m_oHeidenhainWrapper.GetSpindleSpeed(iSpindleCount));
                            DXLogger.Equipment("Defect 8842--GetSpindleSpeedsForPaths()->Finished calling GetSpindleSpeed()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        }
                    }
                    catch (Exception exc)
                    {
                        lstSpindleSpeeds = new List<string> { Constants.UNKNOWN_VALUE };

                        DXLogger.Equipment("Error returning spindle speeds for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    eSpindleSpeeds.Add(axisID.ToString(), lstSpindleSpeeds);
                }
            }
            catch (Exception exc)
            {
                eSpindleSpeeds = new Dictionary<string, List<string>>();
                foreach (string variable in p_lstPaths)
                {
                    eSpindleSpeeds.Add(variable, new List<string> { Constants.UNKNOWN_VALUE });
                }

                DXLogger.Equipment("Error returning spindle speeds: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eSpindleSpeeds;
        }

        /// <summary>
        /// Gets dictionary collection of sub programs for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of sub programs by path name.</returns>
        public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eSubPrograms;

            try
            {
                eSubPrograms = new Dictionary<string, string>();
                if (p_lstPaths != null && p_lstPaths.Count > 0)
                {
                    foreach (string sPathName in p_lstPaths)
                    {
                        List<HeidenhainProgramInfo> lstExecutionPoint = GetExecutionPointData();
                        if (lstExecutionPoint != null && lstExecutionPoint.Count > 0)
                        {
                            string sMainProg = lstExecutionPoint
                                               .FirstOrDefault()
                                               .ProgramName;

                            string sSubProg = lstExecutionPoint
                                              .LastOrDefault()
                                              .ProgramName;

                            // A sub-program is reported only when the innermost layer's name
                            // differs from the main one, ignoring case. When they are equal the
                            // path gets no entry.
                            if (sMainProg.ToUpper() != sSubProg.ToUpper())
                            {
                                eSubPrograms.Add(sPathName, sSubProg);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                eSubPrograms = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eSubPrograms.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning sub program: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return eSubPrograms;
        }

        /// <summary>
        /// Gets dictionary collection of tool ids for a list of paths by path name.
        /// For Heidenhain machines wrapper methods are used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of tool ids by path name.</returns>
        public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eToolIds;

            try
            {
                eToolIds = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    string sToolID;
                    try
                    {
                        DXLogger.Equipment("Defect 8842--GetToolIdsForPaths()->Going to call GetActiveTool()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        int eTool = this.m_oHeidenhainWrapper.GetActiveTool();
                        DXLogger.Equipment("Defect 8842--GetToolIdsForPaths()->Finished calling GetActiveTool()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                        sToolID = eTool.ToString();
                    }
                    catch (Exception exc)
                    {
                        sToolID = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning tool id for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    eToolIds.Add(sPathName, sToolID);
                }
            }
            catch (Exception exc)
            {
                eToolIds = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eToolIds.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning tool id: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eToolIds;
        }

        /// <summary>
        /// Gets dictionary collection of tool diameter offsets for a list of paths by path name.
        /// For Heidenhain machines the supplied tool table row data is used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of tool diameter offsets by path name.</returns>
        public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eDiameterOffsets;

            try
            {
                eDiameterOffsets = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    var sDOffset = "";
                    try
                    {
                        double iOffset = 0;
                        // The tool row is read by fixed column position. Column 25 holds the
                        // radius-type value, and doubling it gives the diameter. For example, 3.5
                        // becomes 7. A missing row or a short row yields the unknown placeholder.
                        if (p_lstTools.Count >= 25)
                        {
                            if ((p_lstTools[25] != null))
                            {
                                // If the column does not parse, iOffset stays 0, so the reported
                                // offset is "0" rather than the placeholder.
                                double.TryParse(p_lstTools[25].ToString(), out iOffset);
                                iOffset = iOffset * 2;
                            }
                            // This uses double.ToString with the current culture, so the decimal
                            // separator follows the service's locale.
                            sDOffset = iOffset.ToString();
                        }
                        else
                        {
                            sDOffset = Constants.UNKNOWN_VALUE;
                        }
                    }
                    catch (Exception exc)
                    {
                        sDOffset = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning tool diameter offset for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    eDiameterOffsets.Add(sPathName, sDOffset);
                }
            }
            catch (Exception exc)
            {
                eDiameterOffsets = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eDiameterOffsets.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning tool diameter offset: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eDiameterOffsets;
        }

        /// <summary>
        /// Gets dictionary collection of tool length offsets for a list of paths by path name.
        /// For Heidenhain machines the supplied tool table row data is used.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of tool length offsets by path name.</returns>
        public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            Dictionary<string, string> eLengthOffsets;

            try
            {
                eLengthOffsets = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    var sLOffset = "";
                    try
                    {
                        double iOffset = 0;
                        // Column 26 of the same tool row is read as the length offset, with no
                        // scaling. A value that does not parse gives "0".
                        if (p_lstTools.Count >= 26)
                        {
                            if ((p_lstTools[26] != null))
                            {
                                double.TryParse(p_lstTools[26].ToString(), out iOffset);
                            }
                            sLOffset = iOffset.ToString();
                        }
                        else
                        {
                            sLOffset = Constants.UNKNOWN_VALUE;
                        }
                    }
                    catch (Exception exc)
                    {
                        sLOffset = Constants.UNKNOWN_VALUE;

                        DXLogger.Equipment("Error returning tool length offset for path \"" + sPathName + "\": " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                    }
                    eLengthOffsets.Add(sPathName, sLOffset);
                }
            }
            catch (Exception exc)
            {
                eLengthOffsets = new Dictionary<string, string>();
                foreach (string sPathName in p_lstPaths)
                {
                    eLengthOffsets.Add(sPathName, Constants.UNKNOWN_VALUE);
                }

                DXLogger.Equipment("Error returning tool length offset: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }

            return eLengthOffsets;
        }

        /// <summary>
        /// Gets dictionary collection of work offsets for a list of paths by path name.
        /// In case of subscription list of tools is the parameter which is passed, in case of individual discrete data request p_lstTools value will be null.
        /// </summary>
        /// <param name="p_lstTools">Data collection of tool data returned from querying the machine (used in case of subscription).</param>
        /// <param name="p_lstPaths">List of path names.</param>
        /// <param name="p_version">DCI version.</param>        
        /// <returns>Dictionary collection of work offsets by path name.</returns>
        public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets dictionary collection of macro variable lists by path name.
        /// </summary>
        /// <param name="p_subscription">Machine subscription.</param>
        /// <param name="p_paths">A list of paths to get discrete data for.</param>
        /// <param name="p_version">DCI version.</param>
        /// <returns>Dictionary collection of macro variable lists by path name.</returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string,string>>();
        }

        /// <summary>
        /// Gets dictionary collection of parameter lists by path name.
        /// </summary>
        /// <param name="p_subscription">Machine subscription.</param>
        /// <param name="p_paths">A list of paths to get discrete data for.</param>
        /// <param name="p_version">DCI version.</param>
        /// <returns>Dictionary collection of parameter lists by path name.</returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();

        }

        /// <summary>
        /// Gets dictionary collection of system variable lists by path name.
        /// </summary>
        /// <param name="p_subscription">Machine subscription.</param>
        /// <param name="p_paths">A list of paths to get discrete data for.</param>
        /// <param name="p_version">DCI version.</param>
        /// <returns>Dictionary collection of system variable lists by path name.</returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Gets dictionary collection of variable lists by path name.
        /// </summary>
        /// <param name="p_subscription">Machine subscription.</param>
        /// <param name="p_paths">A list of paths to get discrete data for.</param>
        /// <param name="p_version">DCI version.</param>
        /// <returns>Dictionary collection of variable lists by path name.</returns>
        public Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Gets execution point data for the main and sublevel programs for Heidenhain machines.
        /// </summary>
        /// <returns>A sorted list containing the exection point data for the 2 layers.</returns>
        public List<HeidenhainProgramInfo> GetExecutionPointData()
        {
            DXLogger.Equipment("Defect 8842--GetExecutionPointData()->Going to call GetExecutionPoint()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            // The returned list is ordered outermost first. Callers take FirstOrDefault as the
            // main program and LastOrDefault as the active (innermost) program. The wrapper's
            // result, which may be null, is passed through unchanged.
            List<HeidenhainProgramInfo> eProgramInfo = m_oHeidenhainWrapper.GetExecutionPoint();
            DXLogger.Equipment("Defect 8842--GetExecutionPointData()->Finished calling GetExecutionPoint()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            return eProgramInfo;
        }

        /// <summary>
        /// Helper function to reduce duplicated code because this operation happens in two places.
        /// </summary>
        /// <param name="p_request">The positions request.</param>
        /// <param name="p_version">The DCI version.</param>
        /// <returns>The positions response.</returns>
        private ADCIMessage processPositionsForWrapper(PositionsRequest p_request, string p_version)
        {
            List<PositionsPath> lstPaths = new List<PositionsPath>();
            AxisPositionsFactory eAxisPositionsFactory = new AxisPositionsFactory(p_version);
            PositionDataFactory ePositionDataFactory = new PositionDataFactory(p_version);
            PositionsResponseFactory ePositionsResponseFactory = new PositionsResponseFactory(p_version);
            PositionsPathFactory ePositionsPathFactory = new PositionsPathFactory(p_version);
            IDCIMessageProperties eDCIMessageProperties = p_request as IDCIMessageProperties;
            PositionsResponse eResponse = ePositionsResponseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, (eDCIMessageProperties != null) ? eDCIMessageProperties.AssociatedId : null, (eDCIMessageProperties != null) ? eDCIMessageProperties.ClientId : null);
            eResponse.Paths = lstPaths;
            eResponse.OriginMessageId = p_request.MessageId;
            eResponse.RemoteEndpoint = p_request.RemoteEndpoint;
            PositionData ePositionData = ePositionDataFactory.Create();
            ePositionData.Name = Constants.UNKNOWN_VALUE;
            ePositionData.Unit = Constants.UNKNOWN_VALUE;
            ePositionData.Value = Constants.UNKNOWN_VALUE;
            AxisPositions eAxisPositions = eAxisPositionsFactory.Create(Constants.UNKNOWN_VALUE, new List<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PositionData> { ePositionData });
            List<AxisPositions> lstEmptyAxisData = new List<AxisPositions>
                    {
                        eAxisPositions
                    };

            try
            {
                // Paths come from the controller, not from the request. Every channel is reported
                // and named in one-based form.
                foreach (string sPathName in this.GetPathNames(null))
                {
                    DXLogger.Equipment("Defect 8842--processPositionsForWrapper()->Going to call GetCutterLocation()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    List<AxisPositions> lstPositions = this.m_oHeidenhainWrapper.GetCutterLocation(int.Parse(sPathName));
                    DXLogger.Equipment("Defect 8842--processPositionsForWrapper()->Finished calling GetCutterLocation()", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    lstPaths.Add(ePositionsPathFactory.Create(lstPositions, incrementPath(sPathName)));
                }
            }
            catch (Exception exc)
            {
                // One failure discards nothing already added: the paths read so far stay, and one
                // unknown path is appended after them.
                lstPaths.Add(ePositionsPathFactory.Create(lstEmptyAxisData, Constants.UNKNOWN_VALUE));

                DXLogger.Equipment("Error returning axis positions: " + exc.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            
            return eResponse;
        }

        /// <summary>
        /// Builds a placeholder DiscreteData in which only the subscribed fields are set, to
        /// unknown or to one-item lists, and all other fields are null. p_subscription must not be
        /// null, or this throws inside the catch of the caller.
        /// </summary>
        private DiscreteData getEmptyDiscrete(DCIClientMachineSubscription p_subscription, string p_version)
        {
            DiscreteData eDiscreteData = new DiscreteDataFactory(p_version).Create();
            eDiscreteData.ActiveAlarms = p_subscription.StreamedDataSubscriptions != null &&
                                         p_subscription.StreamedDataSubscriptions.Contains(
                                             DCIStreamedDataSubscription.ActiveAlarms)
                                             ? EmptyActiveAlarms(p_version)
                                             : null;
            eDiscreteData.AxisFeedRates = p_subscription.StreamedDataSubscriptions != null &&
                                          p_subscription.StreamedDataSubscriptions.Contains(
                                              DCIStreamedDataSubscription.AxisFeedRates)
                                              ? EmptyAxisFeedrates(p_version)
                                              : null;
            eDiscreteData.AxisFeedType = p_subscription.StreamedDataSubscriptions != null &&
                                         p_subscription.StreamedDataSubscriptions.Contains(
                                             DCIStreamedDataSubscription.AxisFeedType)
                                             ? Constants.UNKNOWN_VALUE
                                             : null;
            eDiscreteData.AxisPositions = p_subscription.StreamedDataSubscriptions != null &&
                                          p_subscription.StreamedDataSubscriptions.Contains(
                                              DCIStreamedDataSubscription.AxisPositions)
                                              ? EmptyAxisPositions(p_version)
                                              : null;
            eDiscreteData.BlockSkip = p_subscription.StreamedDataSubscriptions != null &&
                                      p_subscription.StreamedDataSubscriptions.Contains(
                                          DCIStreamedDataSubscription.BlockSkip)
                                          ? Constants.UNKNOWN_VALUE
                                          : null;
            eDiscreteData.ControllerMode = p_subscription.StreamedDataSubscriptions != null &&
                                           p_subscription.StreamedDataSubscriptions.Contains(
                                               DCIStreamedDataSubscription.ControllerMode)
                                               ? Constants.UNKNOWN_VALUE
                                               : null;
            eDiscreteData.CoolantOnOff = p_subscription.StreamedDataSubscriptions != null &&
                                         p_subscription.StreamedDataSubscriptions.Contains(
                                             DCIStreamedDataSubscription.CoolantOnOff)
                                             ? Constants.UNKNOWN_VALUE
                                             : null;
            eDiscreteData.CycleStatus = p_subscription.StreamedDataSubscriptions != null &&
                                        p_subscription.StreamedDataSubscriptions.Contains(
                                            DCIStreamedDataSubscription.CycleStatus)
                                            ? Constants.UNKNOWN_VALUE
                                            : null;
            eDiscreteData.DryRun = p_subscription.StreamedDataSubscriptions != null &&
                                   p_subscription.StreamedDataSubscriptions.Contains(
                                       DCIStreamedDataSubscription.DryRun)
                                       ? Constants.UNKNOWN_VALUE
                                       : null;
            eDiscreteData.EstopState = p_subscription.StreamedDataSubscriptions != null &&
                                       p_subscription.StreamedDataSubscriptions.Contains(
                                           DCIStreamedDataSubscription.EstopState)
                                           ? Constants.UNKNOWN_VALUE
                                           : null;
            eDiscreteData.FeedRateOverride = p_subscription.StreamedDataSubscriptions != null &&
                                             p_subscription.StreamedDataSubscriptions.Contains(
                                                 DCIStreamedDataSubscription.FeedRateOverrides)
                                                 ? Constants.UNKNOWN_VALUE
                                                 : null;
            eDiscreteData.Line = p_subscription.StreamedDataSubscriptions != null &&
                                 p_subscription.StreamedDataSubscriptions.Contains(
                                     DCIStreamedDataSubscription.Line)
                                     ? Constants.UNKNOWN_VALUE
                                     : null;
            eDiscreteData.LineNumber = p_subscription.StreamedDataSubscriptions != null &&
                                       p_subscription.StreamedDataSubscriptions.Contains(
                                           DCIStreamedDataSubscription.LineNumber)
                                           ? Constants.UNKNOWN_VALUE
                                           : null;
            eDiscreteData.MainProgram = p_subscription.StreamedDataSubscriptions != null &&
                                        p_subscription.StreamedDataSubscriptions.Contains(
                                            DCIStreamedDataSubscription.MainProgram)
                                            ? Constants.UNKNOWN_VALUE
                                            : null;
            eDiscreteData.OptionalStop = p_subscription.StreamedDataSubscriptions != null &&
                                         p_subscription.StreamedDataSubscriptions.Contains(
                                             DCIStreamedDataSubscription.OptionalStopState)
                                             ? Constants.UNKNOWN_VALUE
                                             : null;
            eDiscreteData.PathFeedRate = p_subscription.StreamedDataSubscriptions != null &&
                                         p_subscription.StreamedDataSubscriptions.Contains(
                                             DCIStreamedDataSubscription.PathFeedRates)
                                             ? Constants.UNKNOWN_VALUE
                                             : null;
            eDiscreteData.ProgramName = p_subscription.StreamedDataSubscriptions != null &&
                                        p_subscription.StreamedDataSubscriptions.Contains(
                                            DCIStreamedDataSubscription.ProgramName)
                                            ? Constants.UNKNOWN_VALUE
                                            : null;
            eDiscreteData.ProgramStop = p_subscription.StreamedDataSubscriptions != null &&
                                        p_subscription.StreamedDataSubscriptions.Contains(
                                            DCIStreamedDataSubscription.ProgramStop)
                                            ? Constants.UNKNOWN_VALUE
                                            : null;
            eDiscreteData.RapidOverride = p_subscription.StreamedDataSubscriptions != null &&
                                          p_subscription.StreamedDataSubscriptions.Contains(
                                              DCIStreamedDataSubscription.RapidOverride)
                                              ? Constants.UNKNOWN_VALUE
                                              : null;
            eDiscreteData.RunningState = p_subscription.StreamedDataSubscriptions != null &&
                                         p_subscription.StreamedDataSubscriptions.Contains(
                                             DCIStreamedDataSubscription.RunningState)
                                             ? Constants.UNKNOWN_VALUE
                                             : null;
            eDiscreteData.SingleBlock = p_subscription.StreamedDataSubscriptions != null &&
                                        p_subscription.StreamedDataSubscriptions.Contains(
                                            DCIStreamedDataSubscription.SingleBlock)
                                            ? Constants.UNKNOWN_VALUE
                                            : null;
            eDiscreteData.SpindleDirections = p_subscription.StreamedDataSubscriptions != null &&
                                              p_subscription.StreamedDataSubscriptions.Contains(
                                                  DCIStreamedDataSubscription.SpindleDirections)
                                                  ? EmptyList
                                                  : null;
            eDiscreteData.SpindleLoads = p_subscription.StreamedDataSubscriptions != null &&
                                         p_subscription.StreamedDataSubscriptions.Contains(
                                             DCIStreamedDataSubscription.SpindleLoads)
                                             ? EmptyList
                                             : null;
            eDiscreteData.SpindleOverrides = p_subscription.StreamedDataSubscriptions != null &&
                                             p_subscription.StreamedDataSubscriptions.Contains(
                                                 DCIStreamedDataSubscription.SpindleOverrides)
                                                 ? EmptyList
                                                 : null;
            eDiscreteData.SpindleSpeeds = p_subscription.StreamedDataSubscriptions != null &&
                                          p_subscription.StreamedDataSubscriptions.Contains(
                                              DCIStreamedDataSubscription.SpindleSpeeds)
                                              ? EmptyList
                                              : null;
            eDiscreteData.SubProgram = p_subscription.StreamedDataSubscriptions != null &&
                                       p_subscription.StreamedDataSubscriptions.Contains(
                                           DCIStreamedDataSubscription.SubProgram)
                                           ? Constants.UNKNOWN_VALUE
                                           : null;
            eDiscreteData.ToolDiameterOffset = p_subscription.StreamedDataSubscriptions != null &&
                                               p_subscription.StreamedDataSubscriptions.Contains(
                                                   DCIStreamedDataSubscription.ToolOffsets)
                                                   ? Constants.UNKNOWN_VALUE
                                                   : null;
            eDiscreteData.ToolId = p_subscription.StreamedDataSubscriptions != null &&
                                   p_subscription.StreamedDataSubscriptions.Contains(
                                       DCIStreamedDataSubscription.ToolId)
                                       ? Constants.UNKNOWN_VALUE
                                       : null;
            // The length offset is keyed on the diameter-offset subscription, matching the poll
            // loop, where both are filled together.
            eDiscreteData.ToolLengthOffset = p_subscription.StreamedDataSubscriptions != null &&
                                             p_subscription.StreamedDataSubscriptions.Contains(
                                                 DCIStreamedDataSubscription.ToolOffsets)
                                                 ? Constants.UNKNOWN_VALUE
                                                 : null;
            eDiscreteData.WorkOffset = p_subscription.StreamedDataSubscriptions != null &&
                                       p_subscription.StreamedDataSubscriptions.Contains(
                                           DCIStreamedDataSubscription.WorkOffsets)
                                           ? Constants.UNKNOWN_VALUE
                                           : null;
            return eDiscreteData;
        }

        /// <summary>
        /// Helper method to return a dictionary of one empty helper string.
        /// </summary>
        /// <param name="p_vars">List of variables which need an empty value.</param>
        /// <returns>A Dictionary of string string values for the variables with empty values.</returns>
        private Dictionary<string, string> getEmptyVars(IEnumerable<string> p_vars)
        {
            Dictionary<string, string> dcoolEmptyVars = new Dictionary<string, string>();

            // Null or empty input gives an empty dictionary. A duplicate name throws on Add.
            if (p_vars != null && p_vars.Count() > 0)
            {
                foreach (string sVariable in p_vars)
                {
                    dcoolEmptyVars.Add(sVariable, Constants.UNKNOWN_VALUE);
                }
            }
            return dcoolEmptyVars;
        }

        //Increments the path by 1 in the DCI response, so it looks nicer in the GUI: "Online Status" -> DCI Path Name
        private string incrementPath(string p_sPathName)
        {
            int iPath = 0;
            // Only integer names are shifted, for example "0" to "1" and "2" to "3". Anything
            // else, including the unknown placeholder, is returned as given, so this never throws.
            if (int.TryParse(p_sPathName, out iPath))
            {
                return (iPath + 1).ToString();
            }

            return p_sPathName;
        }
        #endregion
        #endregion
    }
}
